/*
 * Sets up the privacy guard view: the view model comes from the Unity container as data context,
 * receives a back reference to the view, and is told of clicks inside the data list.
 */
using Microsoft.Practices.Unity;
using Alvario.Infrastructure.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CleanMyPC.ViewModel;

namespace CleanMyPC.View
{
    public partial class PrivacyGuardView : UserControl, IMainView
    {
        private readonly IUnityContainer _container;

        public PrivacyGuardView(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            DataContext = _container.Resolve<IPrivacyGuardViewModel>();
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }

            // Checking or unchecking a record tells the view model, which enables Clean.
            var viewModel = DataContext as PrivacyGuardViewModel;
            if (viewModel != null)
            {
                // Click is a bubbling routed event, so this single handler on the list catches
                // clicks from any button or check box inside its rows.
                lvPrivacyData.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(viewModel.OnUserStateInteraction));
            }
        }
    }
}
