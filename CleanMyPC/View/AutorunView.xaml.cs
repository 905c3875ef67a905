namespace CleanMyPC.View
{
    using System.Windows.Controls;
    using Microsoft.Practices.Unity;
    using Alvario.Infrastructure.Interfaces;

    public partial class AutorunView : IMainView
    {
        /// <summary>
        /// The container
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutorunView" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public AutorunView(IUnityContainer container)
        {
            // Resolving through Unity supplies the view model's dependencies; Resolve throws if it
            // cannot be built, so the view is never constructed.
            InitializeComponent();
            
            _container = container;

            DataContext = _container.Resolve<IAutorunViewModel>();
            // Only an IMainViewModel gets a back-reference to this view.
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel) DataContext).ViewCore = (IMainView) this;
            }
        }
    }
}
