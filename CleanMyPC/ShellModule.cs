/*
 * Registers the application's view models, views and services in a Unity container so the shell
 * and its screens can be resolved by interface. A registration with
 * ContainerControlledLifetimeManager keeps one shared instance for the container's lifetime. The
 * others create a new instance on every resolve. Register must run before anything resolves these
 * interfaces, and the later mapping wins where an interface is mapped twice.
 */
using CleanMyPC.View;
using CleanMyPC.View.HelpControls;
using CleanMyPC.ViewModel;
using CleanMyPC.ViewModel.HelpControls;
using CleanMyPC.ViewModel.MainControls;
using Microsoft.Practices.Unity;
using Alvario.Common.SpecialOffer.Service;
using Alvario.Common.SpecialOffer.ViewModel;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Model;
using Alvario.Infrastructure.SpecialOffer;
using CleanMyPC.ViewModel.Shell;
using CleanMyPC.Service;
using CleanMyPC.Common.Interfaces;
using CleanMyPC.Common;
using AutorunViewModel = CleanMyPC.ViewModel.AutorunViewModel;
using CleanMyPC.Interfaces;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.Explorer;
using Alvario.Modules.Uninstall.AvailablePrograms;

namespace CleanMyPC
{
  public class ShellModule : IModule
  {
    /// <summary>
    /// Only records mappings in the given container, so no view model or view is built during this
    /// call.
    /// </summary>
    public void Register(IUnityContainer container)
    {
      // Screen view models are singletons, so every resolve returns the same instance and its
      // state lasts between resolves.
      container.RegisterType<IMyComputerViewModel, MyComputerViewModel>(new ContainerControlledLifetimeManager());
      container.RegisterType<IRegistryViewModel, RegistryViewModel>(new ContainerControlledLifetimeManager());
      container.RegisterType<IShredderViewModel, ShredderViewModel>(new ContainerControlledLifetimeManager());
      container.RegisterType<IPrivacyGuardViewModel, PrivacyGuardViewModel>(new ContainerControlledLifetimeManager());
      container.RegisterType<IHibernationViewModel, HibernationViewModel>(new ContainerControlledLifetimeManager());
      container.RegisterType<IExtensionViewModel, ExtensionViewModel>(new ContainerControlledLifetimeManager());
      container.RegisterType<IAutorunViewModel, AutorunViewModel>(new ContainerControlledLifetimeManager());
      container.RegisterType<ICompleteUninstallViewModel, CompleteUninstallViewModel>(new ContainerControlledLifetimeManager());
      // Has no lifetime manager, so each resolve builds a fresh preferences view model.
      container.RegisterType<IPreferencesViewModel, PreferencesViewModel>();
      container.RegisterType<IShellViewModel, ShellViewModelModel>(new ContainerControlledLifetimeManager());
      // The concrete shell view is also held as one instance, so every resolve gets the same
      // window.
      container.RegisterType<CleanMyPC.View.ShellView>("", (new ContainerControlledLifetimeManager()));
      container.RegisterType<IHelpViewModel, HelpViewModel>(new ContainerControlledLifetimeManager());
      container.RegisterType<ISettingsService, SettingsService>();
      container.RegisterType<ISpecialOfferForJackService, SpecialOfferForJackService>();
      container.RegisterType<ISpecialOfferForJackViewModel, SpecialOfferForJackViewModel>();
     
      // These containers and the message manager are transient, so each consumer gets its own
      // instance.
      container.RegisterType<ILoggingContainer, LoggingContainer>();
      container.RegisterType<ILanguageContainer, LanguageContainer>();
      container.RegisterType<IDebugModeContainer, DebugModeContainer>();
      container.RegisterType<IAnalyticsContainer, AnalyticsContainer>();
      container.RegisterType<IMessageManager, MessageManager>();
      container.RegisterType<IBlockMultipleUninstallerView, BlockMultipleUninstallerView>();
      // The uninstall screen and the light explorer resolve the installed-programs explorer.
      container.RegisterType<IInstalledProgramsExplorer, InstalledProgramsExplorer>();
      // This second mapping to the same class is separate, so the two interfaces never share one
      // object.
      container.RegisterType<ICommonInstalledProgramsExplorer, InstalledProgramsExplorer>();
      container.RegisterType<IAvailableProgramsViewModel, AvailableProgramsViewModel>();
      // This uses the same interface and default name as the earlier settings mapping, so it
      // replaces that mapping and settings become one shared instance.
      container.RegisterType<ISettingsService, SettingsService>(new ContainerControlledLifetimeManager());
    }
  }
}
