namespace CleanMyPC.View
{
    using Microsoft.Practices.Unity;
    using Alvario.Infrastructure.Interfaces;

    /// <summary>
    /// Interaction logic for CompleteUninstallView.xaml
    /// </summary>
    public partial class CompleteUninstallView : IMainView
    {
        /// <summary>
        /// The container
        /// </summary>
        private readonly IUnityContainer _container;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteUninstallView" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public CompleteUninstallView(IUnityContainer container)
        {
            // Must run first so the named XAML elements exist before the view model can reach this
            // view.
            InitializeComponent(); 
            
            _container = container;

            DataContext = _container.Resolve<ICompleteUninstallViewModel>();
            // A view model that does not implement IMainViewModel still binds but never receives
            // ViewCore.
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = (IMainView)this;
            }
            // The list's right-click on a row goes to the view model, which sets the row's menu.
            var viewModel = DataContext as CleanMyPC.ViewModel.MainControls.CompleteUninstallViewModel;
            if (viewModel != null)
            {
                View.OnMouseRightUpInvoked += viewModel.View_OnMouseRightUpInvoked;
            }
        }
    }
}
