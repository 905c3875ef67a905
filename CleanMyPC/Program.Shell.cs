using System;
using System.Windows;
using Alvario.Infrastructure.WindowsHelper;
using CleanMyPC.OperationWindows;
using CleanMyPC.View;

namespace CleanMyPC
{
    /// <summary>
    /// The start's part that needs the shell's classes: ShellModule registers every screen, and
    /// the container builds the main window. The debug panel's window buttons reach the shell
    /// here: "clean windows" opens the Trash clean-up window (as "-o Trash" does) and a device's
    /// (the id given, or a stand-in id), "dialog windows" shows every message type in turn.
    /// </summary>
    public static partial class Program
    {
        /// <summary>
        /// The device id of the debug panel's device clean-up window when it names none.
        /// </summary>
        private const string DebugDeviceId = @"USBSTOR\DEBUG\";

        static partial void RegisterShellModule(IUnityContainer container)
        {
            new ShellModule().Register(container);
        }

        static partial void CreateShell(IUnityContainer container, ref Window shell)
        {
            shell = container.Resolve<ShellView>();
            FakeCallWindows.Current.CleanWindowsCalled += parameter =>
            {
                App.CurrentApp.ShowAutomaticCleanUp(nameof(AutomaticCleanUp.AutomaticCleanUpType.Trash), false);
                App.CurrentApp.ShowAutomaticCleanUp(parameter as string ?? DebugDeviceId, false);
            };
            FakeCallWindows.Current.DialogWindowsCalled += parameter =>
            {
                // MessageBox is modal, so each message shows once the one before is closed.
                foreach (Alvario.Infrastructure.MessageManager.MessageTypes messageType in Enum.GetValues(typeof(Alvario.Infrastructure.MessageManager.MessageTypes)))
                    MessageManager.ShowMessage(messageType, App.CurrentApp.MainWindow);
                foreach (CleanMyPC.Common.MessageTypes messageType in Enum.GetValues(typeof(CleanMyPC.Common.MessageTypes)))
                    MessageManager.ShowMessage(messageType, App.CurrentApp.MainWindow);
            };
        }
    }
}
