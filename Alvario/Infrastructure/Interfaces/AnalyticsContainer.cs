using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.Analytics;

namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The analytics module's registration.
    /// </summary>
    public interface IAnalyticsContainer : IModule
    {
    }
}

namespace Alvario.Infrastructure.Model
{
    /// <summary>
    /// The analytics module's registration: one shared AnalyticsController serves
    /// IAnalyticsOperation. Of the module's two controllers it is the fuller one: besides sending
    /// events it sends the installed-application list (Controller in Controller.box.cs does not).
    /// </summary>
    public class AnalyticsContainer : IAnalyticsContainer
    {
        public void Register(IUnityContainer container)
        {
            container.RegisterType<IAnalyticsOperation, AnalyticsController>(new ContainerControlledLifetimeManager());
        }
    }
}
