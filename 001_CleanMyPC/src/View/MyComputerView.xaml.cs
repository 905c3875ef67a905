using Microsoft.Practices.Unity;
using Alvario.Infrastructure.Interfaces;
using System.Windows.Controls;

namespace CleanMyPC.View
{
    public partial class MyComputerView : UserControl, IMainView
    {
        private readonly IUnityContainer _container;

        public MyComputerView(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            DataContext = _container.Resolve<IMyComputerViewModel>();
            // A view model without IMainViewModel still becomes the DataContext but never gets a
            // reference back to this view.
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }
        }
    }
}
