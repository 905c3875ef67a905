using System;
using Common;

namespace CleanMyPC.Common
{
    /// <summary>
    /// Follows one clean run (junk cleaner, shredder, uninstaller leftovers): how much of the
    /// selection the licence lets it remove, how much it removed, and the statistics when it ends.
    /// ResultInfo.Clean tells it the kind of item it deletes (CurrentCleanType).
    /// </summary>
    public class CleanedSizeHelper : ICleanController
    {
        /// <summary>
        /// Licence seam: the bytes a clean may still remove: -1 for no limit (activated copy), 0
        /// for none, else what is left of the trial quota. The licence (ActivationApp,
        /// UnlockWindowsHelper) sets it; while it is not set, nothing may be cleaned.
        /// </summary>
        public static Func<long> Allowance;

        /// <summary>
        /// What the licence allowed when the run started (-1: no limit).
        /// </summary>
        private long _allowed;

        /// <summary>
        /// The bytes of the files let through by ReportWantDeleteFile so far.
        /// </summary>
        private long _granted;

        /// <summary>
        /// The bytes reported removed (ReportCleanned).
        /// </summary>
        public long cleanedSize;

        public string CurrentCleanType { get; set; }

        /// <summary>
        /// Starts a run over size selected bytes of the kind cleanType. Returns 0 when nothing may
        /// be cleaned, -1 when all may be, else the bytes that may be (the caller then marks only
        /// that much of the selection).
        /// </summary>
        public long ReportWantClean(long size, string cleanType)
        {
            CurrentCleanType = cleanType;
            cleanedSize = 0;
            _granted = 0;
            var allowance = Allowance;
            _allowed = allowance == null ? 0 : allowance();
            if (_allowed == 0)
                return 0;
            if (_allowed < 0 || _allowed >= size)
                return -1;
            return _allowed;
        }

        /// <summary>
        /// True when some of size may be cleaned; each file is then asked for with
        /// ReportWantDeleteFile.
        /// </summary>
        public bool ReportWantClean(long size)
        {
            return ReportWantClean(size, false, true);
        }

        /// <summary>
        /// True when all of size may be cleaned (wholeSize), or some of it (anyPart).
        /// </summary>
        public bool ReportWantClean(long size, bool wholeSize, bool anyPart)
        {
            long allowed = ReportWantClean(size, null);
            return (wholeSize && allowed < 0) || (anyPart && allowed != 0);
        }

        /// <summary>
        /// True when a file of size bytes still fits in what the run may remove; it is then
        /// counted as let through.
        /// </summary>
        public bool ReportWantDeleteFile(long size)
        {
            if (_allowed >= 0 && _granted + size > _allowed)
                return false;
            _granted += size;
            return true;
        }

        public void ReportCleanned(long size)
        {
            cleanedSize += size;
        }

        /// <summary>
        /// Ends the run: saves the statistics and returns the bytes removed. completed is false for
        /// a stopped run.
        /// </summary>
        public long ReportFinished(bool completed)
        {
            SaveStatistics(completed);
            return cleanedSize;
        }

        /// <summary>
        /// Adds the run to UserSettings.Current.TotalCleaned, sets LastTimeCleaned to it when
        /// completed, and saves the settings.
        /// </summary>
        private void SaveStatistics(bool completed)
        {
            var settings = UserSettings.Current;
            settings.TotalCleaned += cleanedSize;
            if (completed)
                settings.LastTimeCleaned = cleanedSize;
            settings.Save();
        }
    }
}
