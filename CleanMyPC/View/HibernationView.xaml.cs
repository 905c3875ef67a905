/*
 * Builds the hibernation view, takes its view model from the Unity container as data context, and
 * gives that model a reference back to this view.
 */
using Microsoft.Practices.Unity;
using Alvario.Infrastructure.Interfaces;
using System.Windows.Controls;

namespace CleanMyPC.View
{
    public partial class HibernationView : UserControl, IMainView
    {
        private readonly IUnityContainer _container;

        public HibernationView(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            DataContext = _container.Resolve<IHibernationViewModel>();
            // The back reference is set only when the model also implements IMainViewModel.
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }
        }
    }
}
