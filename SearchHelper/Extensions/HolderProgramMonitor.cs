using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace SearchHelper.Extensions
{
    /// <summary>
    /// Watches a set of programs and tells when none of them runs any more.
    /// </summary>
    public class HolderProgramMonitor
    {
        private readonly List<ExtensionHolder> _holders;
        private Timer _timer;
        private int _ended;

        public HolderProgramMonitor(List<ExtensionHolder> holders)
        {
            _holders = holders;
            RunningHolders = new List<ExtensionHolder>();
        }

        /// <summary>
        /// Raised once, when none of the programs runs (at once from Start if none runs then).
        /// </summary>
        public event Action MonitoringEnded;

        /// <summary>
        /// The programs found running at the last check.
        /// </summary>
        public List<ExtensionHolder> RunningHolders { get; private set; }

        /// <summary>
        /// Checks the programs now, then every interval milliseconds until none runs.
        /// </summary>
        public void Start(int interval)
        {
            if (Check())
            {
                _timer = new Timer(state =>
                {
                    if (!Check()) _timer.Dispose();
                }, null, interval, interval);
            }
        }

        /// <summary>
        /// Returns true while some program runs; raises MonitoringEnded the first time none does.
        /// </summary>
        private bool Check()
        {
            var running = new List<ExtensionHolder>();
            foreach (ExtensionHolder holder in _holders)
            {
                Process[] processes = Process.GetProcessesByName(holder.ProcessName);
                if (processes.Length > 0) running.Add(holder);
                foreach (Process process in processes) process.Dispose();
            }
            RunningHolders = running;
            if (running.Count > 0) return true;

            var handler = MonitoringEnded;
            if (Interlocked.Exchange(ref _ended, 1) == 0 && handler != null) handler();
            return false;
        }
    }
}
