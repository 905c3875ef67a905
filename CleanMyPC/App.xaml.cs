using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using CleanMyPC.Common;
using CleanMyPC.Interfaces;
using CleanMyPC.OperationWindows;

namespace CleanMyPC
{
    /// <summary>
    /// The WPF application. It gives the views the program's texts (Locale, and Strings for the
    /// bindings "Strings.X", and the indexer for "[Start New Scan]") and takes the arguments a
    /// later start hands over through the single-instance service. Program.Main creates and runs
    /// it; the licence state is ActivationApp's.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            CurrentApp = this;
            InitializeComponent();
        }

        public static App CurrentApp { get; private set; }

        /// <summary>
        /// The program's copyright line from its assembly, empty when it has none.
        /// </summary>
        public static string Copyright
        {
            get
            {
                var attribute = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(typeof(App).Assembly, typeof(AssemblyCopyrightAttribute));
                return attribute != null ? attribute.Copyright : string.Empty;
            }
        }

        /// <summary>
        /// The Hibernation screen's left-menu icon.
        /// </summary>
        public static string HibernationIconFile
        {
            get { return "Images/hibernation.png"; }
        }

        public Locale Locale
        {
            get { return Locale.Current; }
        }

        public Locale Strings
        {
            get { return Locale.Current; }
        }

        /// <summary>
        /// The text named by key, as Locale's indexer gives it.
        /// </summary>
        public string this[string key]
        {
            get { return Locale.Current[key]; }
        }

        /// <summary>
        /// The arguments of a later start, handed over by the single-instance service on this
        /// thread: "-o" with "Trash" or a device id opens that clean-up window or brings its open
        /// one forward; the jump-list verbs bring up the My Computer screen, ScanNow also starting
        /// its scan.
        /// </summary>
        public void SignalExternalCommandLineArgs(List<string> args)
        {
            Program.InternalLog("SignalExternalCommandLineArgs " + string.Join(" ", args));
            int open = args.IndexOf("-o");
            if (open >= 0 && open + 1 < args.Count)
            {
                ShowAutomaticCleanUp(args[open + 1], args.Contains(CommandLine.NewWindowArgument()));
                return;
            }

            IShellViewModel shell = MainWindow != null ? MainWindow.DataContext as IShellViewModel : null;
            if (shell == null)
            {
                return;
            }
            foreach (string arg in args)
            {
                switch (arg)
                {
                    case "ScanNow":
                        shell.LeftMenuSelectedMyComputerAndScan();
                        break;
                    case "Clean":
                    case "ContinueScan":
                    case "StopScan":
                    case "StopClean":
                        shell.LeftMenuSelectedView();
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the clean-up window for "Trash" or a device id, reusing the open one unless a
        /// new window is asked for.
        /// </summary>
        internal AutomaticCleanUp ShowAutomaticCleanUp(string target, bool newWindow)
        {
            var type = target == AutomaticCleanUp.AutomaticCleanUpType.Trash.ToString()
                ? AutomaticCleanUp.AutomaticCleanUpType.Trash
                : AutomaticCleanUp.AutomaticCleanUpType.Usb;
            string pnpId = type == AutomaticCleanUp.AutomaticCleanUpType.Usb ? target : null;
            AutomaticCleanUp window = newWindow
                ? null
                : Windows.OfType<AutomaticCleanUp>().FirstOrDefault(w => w.automaticCleanUpType == type && w.pnpID == pnpId);
            if (window == null)
            {
                window = new AutomaticCleanUp(type, pnpId);
                window.Show();
            }
            window.Activate();
            return window;
        }
    }
}
