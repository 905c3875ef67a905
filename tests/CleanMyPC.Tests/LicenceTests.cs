/*
 * Checks licence handling when the activation server refuses every key. Activation attempts report
 * failure, the copy stays on trial, and each tool's trial counter in the local-machine hive runs
 * down until the tool is blocked. The constructor and Dispose both delete the four counter values,
 * so a fact starts from zero and leaves nothing behind. Dispose also clears the static Prompt and
 * ActivationCompleted callbacks, because they live on shared objects that outlast the fact.
 */
using System;
using System.Collections.Generic;
using CleanMyPC.Common;
using Microsoft.Win32;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The licence checks with the activation SDK's stand-in, which refuses every licence: keys
    /// are refused, the copy stays on trial and each tool's trial quota runs out.
    /// </summary>
    public class LicenceTests : IDisposable
    {
        /// <summary>
        /// Key under the local-machine hive that holds the four per-tool counters.
        /// </summary>
        private const string CounterKey = "Software\\Alvario_Persona_Edition";

        public LicenceTests()
        {
            ResetCounters();
        }

        public void Dispose()
        {
            ResetCounters();
            UnlockWindowsHelper.Current.Prompt = null;
            ActivationApp.ActivationCompleted = null;
        }

        private static void ResetCounters()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(CounterKey))
                foreach (string name in new[] { UnlockWindowsHelper.CleanCounter, UnlockWindowsHelper.ShredderCounter,
                    UnlockWindowsHelper.PrivacyGuardCounter, UnlockWindowsHelper.CompleteUninstallCounter })
                    key.DeleteValue(name, false);
        }

        [Fact]
        public void KeysAreRefusedByTheLicenceServerAndNothingIsDeactivated()
        {
            var answers = new List<ActivationEventArgs>();
            // Every activation answer is collected in order through the static callback.
            ActivationApp.ActivationCompleted = answers.Add;

            // One call passes only a key, and the other also passes a window, source, names and
            // mail. Each must answer exactly once.
            ActivationApp.ActivateCore("190-0897-1234-5678-9012-3456", null, null, null, false);
            ActivationApp.ActivateCore(Alvario.Infrastructure.ScreensAnalytics.ActivationWindow, "Unlock",
                "257-1234-5678-9012-3456", "Ann", "Lee", "ann@example.org", true);

            Assert.Equal(2, answers.Count);
            foreach (var answer in answers)
            {
                Assert.False(answer.Activated);
                // Code 0: the window shows the server's own message.
                Assert.Equal((int)ActivationResults.NomalError, answer.ActivationError);
                Assert.Contains("refused", answer.Message);
            }
            Assert.False(ActivationApp.IsActivated);
            Assert.True(ActivationApp.IsTrial());
            // With no stored licence, CheckOldKey must leave IsActivatedContainer false.
            ActivationApp.CheckOldKey();
            Assert.False(ActivationApp.IsActivatedContainer.Value);
            // Deactivating a copy that holds no licence has nothing to do.
            Assert.False(ActivationApp.DeActivate());
        }

        [Fact]
        public void EachToolsTrialQuotaCountsDownThenBlocksAndPromptsToUnlock()
        {
            var helper = UnlockWindowsHelper.Current;
            var prompts = new List<bool>();
            helper.Prompt = prompts.Add;

            // Each run calls ShredderUpdateValue(0) before the check and ShredderUpdateValue(1)
            // after it. The check passes for all ToolLimit runs.
            for (int run = 0; run < UnlockWindowsHelper.ToolLimit; run++)
            {
                helper.ShredderUpdateValue(0);
                Assert.True(helper.CanCleanShredder());
                helper.ShredderUpdateValue(1);
            }
            // After ToolLimit runs the shredder is blocked, while the counters of the other tools
            // were never touched.
            Assert.False(helper.CanCleanShredder());
            // The other tools keep their own quotas.
            Assert.True(helper.CanCleanPrivacyGuard());
            Assert.True(helper.CanCleanCompleteUninstall());

            // The junk cleaner's quota is in bytes, and the cleaner is let remove what is left.
            Assert.False(ActivationApp.IsActivated);
            const long MB = 1024 * 1024;
            helper.UpdateValue(100 * MB);
            // After 100 MB, a 1024 MB request is cut to what remains: CleanLimit minus 100 MB.
            Assert.Equal(UnlockWindowsHelper.CleanLimit - 100 * MB, new CleanedSizeHelper().ReportWantClean(1024 * MB, "Clean"));
            // 10 MB fits in what remains, so the answer is -1, meaning clean it all.
            Assert.Equal(-1, new CleanedSizeHelper().ReportWantClean(10 * MB, "Clean"));
            helper.ShowBeforeClean();
            // With quota left, ShowBeforeClean prompts nothing.
            Assert.Empty(prompts);

            // Adding the rest brings the total to CleanLimit: 100 MB + (CleanLimit - 100 MB).
            helper.UpdateValue(UnlockWindowsHelper.CleanLimit - 100 * MB);
            Assert.False(helper.CanClean());
            Assert.Equal(0, new CleanedSizeHelper().ReportWantClean(10 * MB, "Clean"));
            helper.ShowBeforeClean();
            helper.ShowAfterClean();
            // Once the quota is used up, the prompt before the clean passes true and the one after
            // passes false.
            Assert.Equal(new[] { true, false }, prompts);
        }
    }
}
