/*
 * Builds the registry view, resolves its view model from the Unity container as data context, and
 * passes that model a back reference to this view.
 */
using Microsoft.Practices.Unity;
using Alvario.Infrastructure.Interfaces;
using System.Windows.Controls;

namespace CleanMyPC.View
{
    public partial class RegistryView : UserControl, IMainView
    {
        private readonly IUnityContainer _container;

        public RegistryView(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            DataContext = _container.Resolve<IRegistryViewModel>();
            // Only a model that also implements IMainViewModel receives the back reference.
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }
        }
    }
}
