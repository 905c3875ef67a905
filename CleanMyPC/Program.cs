using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Alvario.Common;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Model;
using CleanMyPC.Common;
using CleanMyPC.OperationWindows;
using CleanMyPC.Patching;
using CleanMyPC.WCFServices.SingleInstance;
using Common;

namespace CleanMyPC
{
    /// <summary>
    /// The program's start: the log, the single-instance decision, the settings (migrated first),
    /// the texts, the splash screen, the container with every module running, then the main
    /// window. A start in the Trash or Usb role ("-o Trash", "-o" and a device id) opens that
    /// clean-up window instead of the main one.
    /// </summary>
    public static partial class Program
    {
        /// <summary>
        /// The role of the main program, which runs as administrator.
        /// </summary>
        public const string AdminRole = "admin";

        /// <summary>
        /// The program's own log, in the working folder.
        /// </summary>
        public const string LogFileName = "callem.log";

        /// <summary>
        /// Whether other copies run as administrator, or in the Trash or Usb role; set before
        /// SingleInstanceHelper.InitializeAsFirstInstance, which decides by them.
        /// </summary>
        internal static bool existAdminInstance;
        internal static bool existsNonAdminTrashInstance;
        internal static bool existsNonAdminUsbInstance;

        /// <summary>
        /// The role this copy serves to the copies started later, set once its single-instance
        /// service runs.
        /// </summary>
        public static string CurrentID { get; set; }

        /// <summary>
        /// The translation file of the interface language, e.g. Locales\en.xml beside the program.
        /// </summary>
        public static string LocaleFile(string language)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Locales", language + ".xml");
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Logger.Open(LogFileName);
            try
            {
                List<string> commandLine = new List<string>(Environment.GetCommandLineArgs());
                if (!InitializeInstance(commandLine))
                {
                    // The arguments went to the copy already running.
                    return;
                }

                LanguageManager.Current = new LanguageManager();
                UserSettings settings = LoadSettings();
                var app = new App();
                Locale.Load(LocaleFile(settings.InterfaceLanguage));

                Action closeSplash = null;
                ShowSplash(ref closeSplash);

                var container = new UnityContainer();
                RegisterShellModule(container);
                RegisterModules(container);
                // The launch is counted once, before the modules (analytics reads the count).
                DevMateCmpc.Current.CheckDevMate();
                RunModules(container);
                settings.DebugModeOperation = container.Resolve<IDebugModeOperation>();

                Window mainWindow = null;
                string role = GetRole(commandLine);
                if (role == AdminRole)
                {
                    CreateShell(container, ref mainWindow);
                }
                else
                {
                    mainWindow = app.ShowAutomaticCleanUp(commandLine[commandLine.IndexOf("-o") + 1], false);
                }
                if (closeSplash != null)
                {
                    closeSplash();
                }
                if (mainWindow == null)
                {
                    InternalLog("No main window to show");
                    return;
                }
                app.MainWindow = mainWindow;
                app.Run(mainWindow);
            }
            finally
            {
                SingleInstanceHelper.Cleanup();
                Logger.Close();
            }
        }

        /// <summary>
        /// The role of a start with these arguments: "-o Trash" the trash clean-up, "-o" with a
        /// device id that device's clean-up, otherwise the main program.
        /// </summary>
        internal static string GetRole(IList<string> commandLine)
        {
            int open = commandLine.IndexOf("-o");
            if (open < 0 || open + 1 >= commandLine.Count)
            {
                return AdminRole;
            }
            return commandLine[open + 1] == nameof(AutomaticCleanUp.AutomaticCleanUpType.Trash)
                ? nameof(AutomaticCleanUp.AutomaticCleanUpType.Trash)
                : nameof(AutomaticCleanUp.AutomaticCleanUpType.Usb);
        }

        /// <summary>
        /// Looks for the other copies, then lets SingleInstanceHelper decide: true when this copy
        /// serves its role, false when it handed its arguments to the copy that does.
        /// </summary>
        internal static bool InitializeInstance(IList<string> commandLine)
        {
            existAdminInstance = SingleInstanceHelper.ExistsAdminInstance();
            existsNonAdminTrashInstance = SingleInstanceHelper.ExistsNonAdminTrashInstance();
            existsNonAdminUsbInstance = SingleInstanceHelper.ExistsNonAdminUsbInstance();
            return SingleInstanceHelper.InitializeAsFirstInstance(GetRole(commandLine));
        }

        /// <summary>
        /// Migrates the settings file to this version before anything reads the settings, then
        /// loads them.
        /// </summary>
        internal static UserSettings LoadSettings()
        {
            var patcher = new Patcher();
            if (patcher.EnsureNeedPatch())
            {
                patcher.DoPatch();
            }
            return UserSettings.Current;
        }

        /// <summary>
        /// Registers the four modules' classes in the container (the shell's come first, from
        /// ShellModule).
        /// </summary>
        internal static void RegisterModules(IUnityContainer container)
        {
            new LoggingContainer().Register(container);
            new DebugModeContainer().Register(container);
            new LanguageContainer().Register(container);
            new AnalyticsContainer().Register(container);
        }

        /// <summary>
        /// Starts the modules in the order they depend on each other: the log first, debug mode
        /// (whose codes analytics reads), the language, then analytics.
        /// </summary>
        internal static void RunModules(IUnityContainer container)
        {
            IController[] controllers =
            {
                container.Resolve<ILoggingOperation>(), container.Resolve<IDebugModeOperation>(),
                container.Resolve<ILanguageOperation>(), container.Resolve<IAnalyticsOperation>()
            };
            foreach (IController controller in controllers)
            {
                controller.Initialize();
                controller.Run();
            }
        }

        /// <summary>
        /// new ShellModule().Register(container) (Program.Shell.cs).
        /// </summary>
        static partial void RegisterShellModule(IUnityContainer container);

        /// <summary>
        /// The main window from the container (Program.Shell.cs).
        /// </summary>
        static partial void CreateShell(IUnityContainer container, ref Window shell);

        /// <summary>
        /// Shows the splash screen and hands back how to close it (Program.Splash.cs).
        /// </summary>
        static partial void ShowSplash(ref Action closeSplash);
    }
}
