using System;
using DevMateKit.DMActivation.API;
using Microsoft.Win32;

namespace CleanMyPC.Common
{
    /// <summary>
    /// The trial quotas of a copy that is not activated, by the rule of the unlock window
    /// (UnlockWindowsViewModel): each tool's use is added to its trial counter, and the tool may
    /// run while the counter is below its limit. The junk cleaner counts the bytes it removed
    /// (counter "pb2", 500 MB); the shredder, Privacy Guard and Complete Uninstall count their
    /// runs. Past the limit the tool is blocked and the unlock prompt is shown.
    /// </summary>
    public class UnlockWindowsHelper
    {
        /// <summary>
        /// The junk cleaner's quota: the 524288000 bytes of the unlock window.
        /// </summary>
        public const long CleanLimit = 524288000;

        /// <summary>
        /// The runs each other tool may make on trial.
        /// </summary>
        public const long ToolLimit = 3;

        public const string CleanCounter = "pb2";
        public const string ShredderCounter = "pb2Shredder";
        public const string PrivacyGuardCounter = "pb2PrivacyGuard";
        public const string CompleteUninstallCounter = "pb2CompleteUninstall";

        /// <summary>
        /// The activation SDK's trial counter, as the unlock window asks for it.
        /// </summary>
        private const int TrialCounterId = 7790994;

        /// <summary>
        /// Where the counters are kept when the SDK keeps none: the key of the program's side of
        /// the SDK (DevMateCmpc).
        /// </summary>
        private const string KeyPath = "Software\\Alvario_Persona_Edition";

        private static readonly UnlockWindowsHelper _current = new UnlockWindowsHelper();

        private readonly object _lock = new object();

        private RegistryKey _counters;

        private object _unlockWindow;

        public static UnlockWindowsHelper Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Shows the unlock prompt: true before a clean, false after one. Unset, the unlock window
        /// (UnlockWindowsViewModel) shows.
        /// </summary>
        public Action<bool> Prompt { get; set; }

        /// <summary>
        /// The trial counter in the form of the SDK's "pb2" delegate: adds value to the counter
        /// named and returns it in Item2 (-1 when it can't be kept). The SDK's counter when the SDK
        /// has one, else the program's own in the registry.
        /// </summary>
        public Tuple<string, int> TrialCounter(string name, int value)
        {
            var sdkCounter = ActivationFramework.Current.FindDelegate(TrialCounterId) as Func<string, int, Tuple<string, int>>;
            if (sdkCounter != null)
                return sdkCounter(name, value);

            lock (_lock)
            {
                try
                {
                    // Kept open: the key is read and written on every chunk the cleaner removes.
                    if (_counters == null)
                        _counters = Registry.LocalMachine.CreateSubKey(KeyPath);
                    long total;
                    long.TryParse(Convert.ToString(_counters.GetValue(name)), out total);
                    total = Math.Max(0, Math.Min(int.MaxValue, total + value));
                    _counters.SetValue(name, total.ToString());
                    return Tuple.Create((string)null, (int)total);
                }
                catch (Exception)
                {
                    return Tuple.Create((string)null, -1);
                }
            }
        }

        /// <summary>
        /// What the junk cleaner may still remove, in bytes.
        /// </summary>
        public long CleanAllowance()
        {
            long used = Used(CleanCounter, 0);
            return used < 0 ? 0 : Math.Max(0, CleanLimit - used);
        }

        public bool CanClean()
        {
            return Below(CleanCounter, CleanLimit);
        }

        /// <summary>
        /// Counts bytes the junk cleaner removed.
        /// </summary>
        public void UpdateValue(long cleaned)
        {
            Used(CleanCounter, cleaned);
        }

        /// <summary>
        /// Before a clean: the unlock prompt when the quota is used up.
        /// </summary>
        public void ShowBeforeClean()
        {
            if (!CanClean())
                ShowPrompt(true);
        }

        /// <summary>
        /// After a clean: the unlock prompt when the clean used up the quota.
        /// </summary>
        public void ShowAfterClean()
        {
            if (!CanClean())
                ShowPrompt(false);
        }

        public bool CanCleanShredder()
        {
            return Below(ShredderCounter, ToolLimit);
        }

        /// <summary>
        /// Counts value runs of the shredder (0 only reads the counter).
        /// </summary>
        public void ShredderUpdateValue(long value)
        {
            Used(ShredderCounter, value);
        }

        public bool CanCleanPrivacyGuard()
        {
            return Below(PrivacyGuardCounter, ToolLimit);
        }

        public void PrivacyGuardUpdateValue(long value)
        {
            Used(PrivacyGuardCounter, value);
        }

        public bool CanCleanCompleteUninstall()
        {
            return Below(CompleteUninstallCounter, ToolLimit);
        }

        public void CompleteUninstallUpdateValue(long value)
        {
            Used(CompleteUninstallCounter, value);
        }

        /// <summary>
        /// A counter that can't be read (-1) counts as used up.
        /// </summary>
        private bool Below(string counter, long limit)
        {
            long used = Used(counter, 0);
            return used >= 0 && used < limit;
        }

        private long Used(string counter, long value)
        {
            // The counter takes an int, as the SDK's does; a larger value is counted in parts.
            Tuple<string, int> answer = null;
            do
            {
                int part = (int)Math.Min(value, int.MaxValue);
                answer = TrialCounter(counter, part);
                value -= part;
            }
            while (value > 0 && answer != null && answer.Item2 >= 0);
            return answer == null ? -1 : answer.Item2;
        }

        private void ShowPrompt(bool beforeClean)
        {
            var prompt = Prompt;
            if (prompt != null)
                prompt(beforeClean);
            else
                ShowUnlockWindow(beforeClean);
        }

        private void ShowUnlockWindow(bool beforeClean)
        {
            var unlockWindow = _unlockWindow as ViewModel.UnlockWindowsViewModel;
            if (unlockWindow == null)
                _unlockWindow = unlockWindow = new ViewModel.UnlockWindowsViewModel();
            if (beforeClean)
                unlockWindow.ShowBeforeClean();
            else
                unlockWindow.ShowAfterClean();
        }
    }
}
