using System;
using CleanMyPC.Windows;

namespace CleanMyPC
{
    /// <summary>
    /// The start's splash screen (the Windows Forms one), with the version, update date,
    /// copyright and registration texts; it fades in while the modules start and closes when the
    /// main window is about to show.
    /// </summary>
    public static partial class Program
    {
        static partial void ShowSplash(ref Action closeSplash)
        {
            var splash = new SplashScreenWindowsForm();
            splash.Show();
            splash.ShowLoadedData(App.CurrentApp.Locale);
            System.Windows.Forms.Application.DoEvents();
            closeSplash = splash.Close;
        }
    }
}
