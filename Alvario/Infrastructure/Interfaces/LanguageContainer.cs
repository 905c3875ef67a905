using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Language;
using Alvario.Modules.Language;
using Alvario.Modules.Language.ViewModel;

namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The language module's registration.
    /// </summary>
    public interface ILanguageContainer : IModule
    {
    }
}

namespace Alvario.Infrastructure.Model
{
    /// <summary>
    /// The language module's registration: one shared LanguageViewModel serves ILanguage, unnamed
    /// (the screens) and under "LanguageViewModel" (the language controller); one shared
    /// Controller serves ILanguageOperation.
    /// </summary>
    public class LanguageContainer : ILanguageContainer
    {
        public void Register(IUnityContainer container)
        {
            container.RegisterType<ILanguage, LanguageViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterFactory<ILanguage>("LanguageViewModel", c => c.Resolve<ILanguage>());
            container.RegisterType<ILanguageOperation, Controller>(new ContainerControlledLifetimeManager());
        }
    }
}
