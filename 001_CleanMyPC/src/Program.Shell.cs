using System.Windows;
using CleanMyPC.View;

namespace CleanMyPC
{
    /// <summary>
    /// The start's part that needs the shell's classes: ShellModule registers every screen, and
    /// the container builds the main window.
    /// </summary>
    public static partial class Program
    {
        static partial void RegisterShellModule(IUnityContainer container)
        {
            new ShellModule().Register(container);
        }

        static partial void CreateShell(IUnityContainer container, ref Window shell)
        {
            shell = container.Resolve<ShellView>();
        }
    }
}
