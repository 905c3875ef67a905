/*
 * Code-behind for several WPF windows and controls, most of which only load their markup. The
 * shell resolves its view model from a Unity container and registers itself with a shared helper.
 * The activation window builds its own view model. The uninstaller-blocking dialog exposes
 * ShowDialog and DataContext through an interface and closes when Escape is pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CleanMyPC.Common;
using CleanMyPC.Interfaces;
using CleanMyPC.ViewModel;
using Microsoft.Practices.Unity;
using Alvario.Common.DispatherUtilities;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.View
{
    public partial class ShellView : MainWindow
    {
        /// <summary>
        /// Loads no markup and sets no data context; only the container overload builds the window.
        /// </summary>
        public ShellView()
        {
        }

        public ShellView(IUnityContainer container)
        {
            InitializeComponent();
            DataContext = container.Resolve<IShellViewModel>();
            // Registers this window on the shared MainWindowHelper instance, after its data
            // context has been assigned.
            MainWindowHelper.Current.MainShellView = this;
        }
    }
}

namespace CleanMyPC.View.Uninstall
{
    public partial class MultipleUninstallView : Window
    {
        public MultipleUninstallView()
        {
            InitializeComponent();
        }
    }
}

namespace CleanMyPC.View.Uninstall.MultipleUninstallerContentParts
{
    public partial class ApplicationsLeftoversTreeContentPart : UserControl
    {
        public ApplicationsLeftoversTreeContentPart()
        {
            InitializeComponent();
        }
    }

    public partial class ResultsViewContentPart : UserControl
    {
        public ResultsViewContentPart()
        {
            InitializeComponent();
        }
    }
}

namespace CleanMyPC.View.Activation
{
    public partial class UniversalActivationView : Window
    {
        public UniversalActivationView()
        {
            InitializeComponent();
            DataContext = new UniversalActivationViewModel();
        }
    }
}

namespace CleanMyPC.View.HelpControls
{
    public partial class BlockMultipleUninstallerView : Window, IBlockMultipleUninstallerView
    {
        public BlockMultipleUninstallerView()
        {
            InitializeComponent();
            KeyDown += OnWindowKeyDown;
        }

        /// <summary>
        /// The explicit interface member forwards to Window.ShowDialog, so callers of the interface
        /// get the modal result: true, false or null.
        /// </summary>
        bool? IBlockMultipleUninstallerView.ShowDialog()
        {
            return ShowDialog();
        }

        object IBlockMultipleUninstallerView.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        private void OnWindowKeyDown(object sender, KeyEventArgs args)
        {
            if (args.Key == Key.Escape)
            {
                // Close is queued on the dispatcher at Normal priority instead of being called
                // directly inside the key handler.
                DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, new Action(Close), true);
            }
        }
    }
}
