/*
 * Checks how ShellViewModelModel turns a left-menu selection into the shown view. Each test builds
 * a shell with an empty Unity container and two Screen items that record every SelectedMenuItem
 * call. Selecting through the LeftMenuSelectedItem property counts as a user action, while
 * LeftMenuSelectedView counts as a selection from code and raises a change for the selected item.
 * While the current screen shows its trial dialog, a new selection must not take effect.
 */
using System.Collections.Generic;
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Interfaces;
using CleanMyPC.ViewModel;
using CleanMyPC.ViewModel.Shell;
using Unity;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The main window's navigation: the left menu's selection becomes the shown view, unless a
    /// screen's licence dialog is open.
    /// </summary>
    public class ShellNavigationTests
    {
        private readonly ShellViewModelModel shell;
        private readonly Screen first = new Screen();
        private readonly Screen second = new Screen();

        public ShellNavigationTests()
        {
            // Only the container is given; the other two dependencies are null and the navigation
            // path must not need them.
            shell = new ShellViewModelModel(new UnityContainer(), null, null);
            shell.LeftMenuItems.Add(first);
            shell.LeftMenuItems.Add(second);
        }

        [Fact]
        public void SelectedScreenIsShownAndToldHowItWasChosen()
        {
            // Setting the property directly counts as a user choice.
            shell.LeftMenuSelectedItem = second;
            Assert.Same(second.ViewCore, shell.CurrentView);
            Assert.Equal(SelectedType.UserAction, Assert.Single(second.Selections));

            var changed = new List<string>();
            shell.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Selection from code: the screen is told Script instead of UserAction.
            shell.LeftMenuSelectedView(first);
            Assert.Same(first.ViewCore, shell.CurrentView);
            Assert.Equal(SelectedType.Script, Assert.Single(first.Selections));
            // The window's list, and the content that follows it, show a selection made in code.
            Assert.Contains(nameof(shell.LeftMenuSelectedItem), changed);
        }

        [Fact]
        public void NoSwitchWhileAScreensLicenceDialogIsOpen()
        {
            shell.LeftMenuSelectedItem = first;
            // Marks the current screen's licence dialog as open.
            first.IsShowTrialAction = true;

            shell.LeftMenuSelectedItem = second;

            Assert.Same(first.ViewCore, shell.CurrentView);
            // The blocked screen is never told it was selected.
            Assert.Empty(second.Selections);
        }

        /// <summary>
        /// A menu item that is also its own view model: it records each SelectedType it receives
        /// and owns one View instance.
        /// </summary>
        private sealed class Screen : MainMenuItem, IMainViewModel
        {
            public readonly List<SelectedType> Selections = new List<SelectedType>();

            public IMainView ViewCore { get; set; } = new View();
            public bool IsShowTrialAction { get; set; }
            public void Initialize() { }
            public void SelectedMenuItem(SelectedType selectedType) { Selections.Add(selectedType); }
        }

        /// <summary>
        /// An empty view whose only use is as an object the tests compare by reference.
        /// </summary>
        private sealed class View : IMainView
        {
        }
    }
}
