/*
 * Declares a debug-mode contract extending IController. IsDebugMode is read-only, and the
 * Load-prefixed members are settable flags plus GA and Mixpanel code strings. SetGaLog takes a
 * bool, GALogStatusChange carries GALogEventArgs, and CheckActivation returns a bool.
 */
using System;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IDebugModeOperation : IController
    {
        bool CheckActivation();

        event EventHandler<GALogEventArgs> GALogStatusChange;

        void ShowDebugModeWindow();

        bool IsDebugMode { get; }

        bool LoadIsUseGaCode { get; set; }

        string LoadGaCode { get; set; }

        bool LoadIsUseMixPanelCode { get; set; }

        string LoadMixPanelCode { get; set; }

        bool LoadIsEnableGaLog { get; set; }

        bool LoadIsEnableMixpanelLog { get; set; }

        bool LoadIsEnableDataHubLog { get; set; }

        bool LoadIsCrashMe { get; set; }

        bool LoadIsTestUpdate { get; set; }

        bool LoadIsFakeClean { get; set; }

        bool LoadIsDebugRemoteConfiguration { get; set; }

        void SetGaLog(bool value);
    }
}
