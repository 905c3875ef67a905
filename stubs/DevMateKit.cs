// Stand-in of the outside activation, updates and feedback SDK (DevMateKit), which no package
// registry serves. Only what the program calls. It has no licence, update or feedback server
// behind it: FindDelegate finds no delegate, so nothing is ever activated and no trial counter is
// kept by it; a key sent to it is refused with the server's error; its update window finds no
// update; its feedback window writes what is sent to the program's log.
using System;

namespace DevMateKit.DMActivation
{
    /// <summary>
    /// The licence server's error codes. NorError carries the server's own message text.
    /// </summary>
    public enum ActivationServerError
    {
        NorError = 0,
        InvalidPartner
    }
}

namespace DevMateKit.DMActivation.API
{
    /// <summary>
    /// What the licence server answered to a key.
    /// </summary>
    public class ActivationResult
    {
        public ActivationResult(bool activated, DevMateKit.DMActivation.ActivationServerError error, string message)
        {
            Activated = activated;
            Error = error;
            Message = message;
        }

        public bool Activated { get; private set; }

        public DevMateKit.DMActivation.ActivationServerError Error { get; private set; }

        public string Message { get; private set; }
    }

    public class ActivationFramework
    {
        private static readonly ActivationFramework _current = new ActivationFramework();

        /// <summary>
        /// The stand-in has no licence server to ask; this is its answer to every key.
        /// </summary>
        private const string RefusedMessage = "The licence server refused this key: no licence can be activated here.";

        public static ActivationFramework Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The SDK hands out its checks as delegates by id; this stand-in has none.
        /// </summary>
        public Delegate FindDelegate(int id)
        {
            return null;
        }

        /// <summary>
        /// Sends a key (and for an upgrade key its owner's name and e-mail) to the licence server.
        /// The stand-in refuses every key with the server's error.
        /// </summary>
        public ActivationResult Activate(string key, string firstName, string lastName, string email)
        {
            return new ActivationResult(false, DevMateKit.DMActivation.ActivationServerError.NorError, RefusedMessage);
        }

        /// <summary>
        /// Gives this computer's licence back to the server; true when it took it back. The
        /// stand-in holds no licence, so it refuses.
        /// </summary>
        public bool Deactivate()
        {
            return false;
        }
    }
}

namespace DevMateKit.DMUpdates.API
{
    /// <summary>
    /// What the SDK's updater is told before it runs.
    /// </summary>
    public static class DMUpdatesFrameworkSettings
    {
        public static string UpdateArguments { get; set; }

        /// <summary>
        /// Run just before the updater starts the new version's installer.
        /// </summary>
        public static Action ActionBeforeStartUpdater { get; set; }

        /// <summary>
        /// The language of the updater's windows.
        /// </summary>
        public static string Localization { get; set; }
    }

    /// <summary>
    /// The SDK's update window. The stand-in has no update server to ask, so it says so and
    /// offers nothing to install.
    /// </summary>
    public class DMUpdatesWindow : System.Windows.Window
    {
        public DMUpdatesWindow(Action onCheck, Action onInstall, Action onCancel)
            : this(onCheck, onInstall, onCancel, Alvario.Infrastructure.ScreensAnalytics.None, false)
        {
        }

        public DMUpdatesWindow(Action onCheck, Action onInstall, Action onCancel, Alvario.Infrastructure.ScreensAnalytics screen, bool silent)
        {
            Title = "Updates";
            SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            var close = new System.Windows.Controls.Button { Content = "OK", IsDefault = true, IsCancel = true };
            close.Click += (sender, e) => Close();
            var panel = new System.Windows.Controls.StackPanel { Margin = new System.Windows.Thickness(20) };
            panel.Children.Add(new System.Windows.Controls.TextBlock { Text = "No update server is available: no update can be checked or installed." });
            panel.Children.Add(close);
            Content = panel;
            Closed += (sender, e) =>
            {
                if (onCancel != null)
                    onCancel();
            };
        }

        public System.Windows.Media.ImageSource BigIconSource { get; set; }
    }
}

namespace DevMateKit.DMFeedback.API
{
    public enum FeedbackTypes
    {
        FEEDBACK,
        Bug,
        ProblemReport
    }

    /// <summary>
    /// The SDK's feedback window. The stand-in has no feedback server: what is sent goes to the
    /// program's log.
    /// </summary>
    public class ReportWindow : System.Windows.Window
    {
        public ReportWindow(FeedbackTypes feedbackType, string attachedFile = null)
        {
            Title = feedbackType.ToString();
            SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            var text = new System.Windows.Controls.TextBox { AcceptsReturn = true, MinWidth = 400, MinHeight = 150, TextWrapping = System.Windows.TextWrapping.Wrap };
            var send = new System.Windows.Controls.Button { Content = "Send", IsDefault = true };
            send.Click += (sender, e) =>
            {
                global::Common.Logger.Log("Feedback (" + feedbackType + (attachedFile != null ? ", " + attachedFile : string.Empty) + "): " + text.Text);
                DialogResult = true;
            };
            var panel = new System.Windows.Controls.StackPanel { Margin = new System.Windows.Thickness(20) };
            panel.Children.Add(text);
            panel.Children.Add(send);
            Content = panel;
        }
    }
}
