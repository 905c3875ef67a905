using Microsoft.Practices.Unity;
using Alvario.Infrastructure.Interfaces;
using System.Windows.Controls;

namespace CleanMyPC.View
{
    public partial class ShredderView : UserControl, IMainView
    {
        private readonly IUnityContainer _container;

        public ShredderView(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            // Any failure in resolving the view model propagates out of the constructor, so the
            // view is never constructed.
            DataContext = _container.Resolve<IShredderViewModel>();
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }

        }
    }
}
