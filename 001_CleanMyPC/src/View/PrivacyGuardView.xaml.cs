using Microsoft.Practices.Unity;
using Alvario.Infrastructure.Interfaces;
using System.Windows.Controls;

namespace CleanMyPC.View
{
    public partial class PrivacyGuardView : UserControl, IMainView
    {
        private readonly IUnityContainer _container;

        public PrivacyGuardView(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            // XAML bindings on this screen resolve against the view model assigned here, not
            // against the view itself.
            DataContext = _container.Resolve<IPrivacyGuardViewModel>();
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }
        }
    }
}
