using System;
using System.ComponentModel;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using CleanMyPC.Common;
using DevMateKit.DMActivation.API;

namespace CleanMyPC
{
    /// <summary>
    /// The program's licence state, over the activation SDK: the copy is activated only when the
    /// SDK's activation check says so, and a key is activated only by the SDK's licence server.
    /// Nothing here grants a licence by itself.
    /// </summary>
    public static partial class ActivationApp
    {
        /// <summary>
        /// The cleaner asks the licence how much it may remove: all of it once activated, else
        /// what is left of the trial quota.
        /// </summary>
        static ActivationApp()
        {
            CleanedSizeHelper.Allowance = () => IsActivated ? -1 : UnlockWindowsHelper.Current.CleanAllowance();
        }

        public static class ActivationResources
        {
            /// <summary>
            /// Keys are often pasted with spaces between their groups.
            /// </summary>
            public const string SpaceActivationSeparator = " ";
        }

        public static readonly ActivationState IsActivatedContainer = new ActivationState();

        public static bool IsActivated
        {
            get { return IsActivatedContainer.IsActivated; }
        }

        public static bool IsTrial()
        {
            return !IsActivated;
        }

        /// <summary>
        /// The activation window plays its first-start animation once per run.
        /// </summary>
        public static bool RunFirstStartAnimationDone { get; set; }

        /// <summary>
        /// Told the result of each key sent with ActivateCore (on the thread that sent it).
        /// </summary>
        public static Action<ActivationEventArgs> ActivationCompleted { get; set; }

        public static void ActivateCore(ScreensAnalytics screen, string eventLabel, string key, string firstName,
            string lastName, string email, bool isUks)
        {
            AnalyticsTracker.Current.SendEvent(screen, CategoryAnalytics.Activations, ActionAnalytics.Activation, eventLabel);
            ActivateCore(key, firstName, lastName, email, isUks);
        }

        /// <summary>
        /// Sends the key to the SDK's licence server (an upgrade key with its owner's name and
        /// e-mail) and tells ActivationCompleted the answer. The copy counts as activated only when
        /// the server accepted the key and the SDK's activation check then passes.
        /// </summary>
        public static void ActivateCore(string key, string firstName, string lastName, string email, bool isUks)
        {
            ActivationEventArgs result;
            try
            {
                ActivationResult answer = isUks
                    ? ActivationFramework.Current.Activate(key, firstName, lastName, email)
                    : ActivationFramework.Current.Activate(key, null, null, null);
                result = new ActivationEventArgs(answer.Activated && IsActivatedContainer.Refresh(), answer.Message)
                {
                    ActivationError = (int)answer.Error
                };
            }
            catch (Exception e)
            {
                result = new ActivationEventArgs(false, e.Message);
            }

            var completed = ActivationCompleted;
            if (completed != null)
                completed(result);
        }

        /// <summary>
        /// Gives this computer's licence back to the SDK's licence server. Nothing to do (false)
        /// on a copy that is not activated; otherwise true when the server took the licence back.
        /// </summary>
        public static bool DeActivate()
        {
            if (!IsActivated)
                return false;

            bool deactivated = ActivationFramework.Current.Deactivate();
            IsActivatedContainer.Refresh();
            return deactivated;
        }

        /// <summary>
        /// At the shell's start: a licence the SDK keeps from a key entered earlier shows in the
        /// bound state.
        /// </summary>
        public static void CheckOldKey()
        {
            IsActivatedContainer.Refresh();
        }

        /// <summary>
        /// True for an upgrade key of the older format, whose last group is a 'u' and two more
        /// letters ("…-uky").
        /// </summary>
        public static bool ChechEndsWithUKey(string key)
        {
            if (key == null)
                return false;
            key = key.Trim().ToLowerInvariant();
            return key.Length > 4 && key[key.Length - 4] == '-' && key[key.Length - 3] == 'u';
        }

        /// <summary>
        /// After the interface language changed: the licence state is asked again for the texts
        /// that follow it.
        /// </summary>
        public static void RefreshUI()
        {
            IsActivatedContainer.Refresh();
        }
    }

    /// <summary>
    /// The licence state for bindings: IsActivated asks the SDK, Value is the last answer.
    /// </summary>
    public class ActivationState : INotifyPropertyChanged
    {
        /// <summary>
        /// The SDK's activation check: the delegate it hands out under this id returns 1 for an
        /// activated copy (the modules ask it the same way).
        /// </summary>
        private const int ActivationCheckId = 14027587;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Value { get; private set; }

        public bool IsActivated
        {
            get { return Refresh(); }
        }

        /// <summary>
        /// Asks the SDK's activation check (only a delegate that returns 1 means activated) and
        /// tells the bindings when the answer changed.
        /// </summary>
        public bool Refresh()
        {
            bool activated = false;
            try
            {
                var check = ActivationFramework.Current.FindDelegate(ActivationCheckId) as Func<int>;
                activated = check != null && check() == 1;
            }
            catch (Exception)
            {
            }

            if (Value != activated)
            {
                Value = activated;
                var changed = PropertyChanged;
                if (changed != null)
                    changed(this, new PropertyChangedEventArgs("Value"));
            }
            return activated;
        }
    }
}
