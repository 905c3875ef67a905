/*
 * The debug panel's switches and override codes, written to and read back from the debug-mode file
 * by BinaryFile.
 */
using System;

namespace Alvario.Modules.DebugMode.ViewModel
{
    /// <summary>
    /// The debug-mode settings kept in the binary file (PathManager.DebugModeBinaryPath).
    /// </summary>
    [Serializable]
    public class DebugSettings
    {
        /// <summary>
        /// The binary formatter stores each property's backing field by name, so renaming or adding
        /// one can stop an earlier file from being read back.
        /// </summary>
        public bool IsUseGaCode { get; set; }
        public string GaCode { get; set; }
        public bool IsUseMixpanelCode { get; set; }
        public string MixpanelCode { get; set; }
        public bool IsEnableGaLog { get; set; }
        public bool IsEnableDataHubLog { get; set; }
        public bool IsEnableMixpanelLog { get; set; }
        public bool IsCrashMe { get; set; }
        public bool IsTestUpdate { get; set; }
        public bool IsFakeClean { get; set; }
        public bool IsDebugRemoteConfiguration { get; set; }
    }
}
