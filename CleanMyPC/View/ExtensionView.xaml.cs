/*
 * Builds the extension view, resolves its view model from the Unity container as the data context,
 * and hands that model a back reference to this view.
 */
using Microsoft.Practices.Unity;
using Alvario.Infrastructure.Interfaces;
using System.Windows.Controls;

namespace CleanMyPC.View
{
    public partial class ExtensionView : UserControl, IMainView
    {
        private readonly IUnityContainer _container;

        public ExtensionView(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            DataContext = _container.Resolve<IExtensionViewModel>();
            // A model that does not implement IMainViewModel gets no back reference.
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }
        }
    }
}
