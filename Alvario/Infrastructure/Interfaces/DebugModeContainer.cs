using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.DebugMode;
using Alvario.Modules.DebugMode.Interfaces;
using Alvario.Modules.DebugMode.ViewModel;

namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The debug-mode module's registration.
    /// </summary>
    public interface IDebugModeContainer : IModule
    {
    }
}

namespace Alvario.Infrastructure.Model
{
    /// <summary>
    /// The debug-mode module's registration: one shared Controller serves IDebugModeOperation,
    /// unnamed and under "debugTag" (the analytics controller's name for it); one shared panel
    /// and one hide operation.
    /// </summary>
    public class DebugModeContainer : IDebugModeContainer
    {
        public void Register(IUnityContainer container)
        {
            container.RegisterType<IDebugModeOperation, Controller>(new ContainerControlledLifetimeManager());
            container.RegisterFactory<IDebugModeOperation>("debugTag", c => c.Resolve<IDebugModeOperation>());
            container.RegisterType<IDebugModeViewModel, DebugModeViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<IHideDebugModeOperation, HideDebugModeOperation>(new ContainerControlledLifetimeManager());
        }
    }
}
