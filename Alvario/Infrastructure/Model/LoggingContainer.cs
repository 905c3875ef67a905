using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.Logging;

namespace Alvario.Infrastructure.Model
{
    /// <summary>
    /// The logging module's registration: one shared LoggingController serves ILoggingOperation.
    /// </summary>
    public class LoggingContainer : ILoggingContainer
    {
        public void Register(IUnityContainer container)
        {
            container.RegisterType<ILoggingOperation, LoggingController>(new ContainerControlledLifetimeManager());
        }
    }
}
