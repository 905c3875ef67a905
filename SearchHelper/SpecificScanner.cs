using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using Common;

namespace SearchHelper
{
    /// <summary>
    /// Scans the sections of one My Computer category on its own thread and puts each file found
    /// under the section's node of the category's tree (on the tree's thread).
    /// </summary>
    public class SpecificScanner
    {
        private readonly List<XmlSection> _sections;
        private readonly ResultInfo _target;
        private readonly PauseObject _pause = new PauseObject();
        private volatile bool _stopped;

        public SpecificScanner(List<XmlSection> sections, ResultInfo target)
        {
            _sections = sections;
            _target = target;
        }

        public event Action<SpecificScanner> ProgressChanged;

        /// <summary>
        /// Raised when all sections are scanned; not after StopScaning.
        /// </summary>
        public event Action SearchEndEvent;

        /// <summary>
        /// Raised on the tree's thread before a section is scanned.
        /// </summary>
        public event Action<XmlSection> StartScanningSection;

        /// <summary>
        /// The share of sections scanned, 0 to 100.
        /// </summary>
        public double CurrentProgress { get; private set; }

        public bool Pause
        {
            get { return _pause.Pause; }
            set { _pause.Pause = value; }
        }

        /// <summary>
        /// Starts the scan and returns.
        /// </summary>
        public void StartScaning()
        {
            _stopped = false;
            CurrentProgress = 0;
            new Thread(Scan) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Ends the scan; a paused scan is woken to end. Nothing more is added to the tree.
        /// </summary>
        public void StopScaning()
        {
            _stopped = true;
            _pause.Pause = false;
        }

        private void Scan()
        {
            for (int i = 0; i < _sections.Count; i++)
            {
                XmlSection section = _sections[i];
                OnTreeThread(() =>
                {
                    var handler = StartScanningSection;
                    if (handler != null) handler(section);
                });

                var files = new List<FileInfo>();
                foreach (FileInfo file in section.FindFiles())
                {
                    _pause.WaitForResume();
                    if (_stopped) return;
                    files.Add(file);
                }
                OnTreeThread(() =>
                {
                    if (_stopped || files.Count == 0) return;
                    // A scan of all My Computer puts each section under its category.
                    ResultInfo node = _target.FindOrCreate(section.Scanner == _target.Name ? section.Name : section.Scanner + "|" + section.Name);
                    if (section.Exe != null) node.ExeFile = section.Exe;
                    foreach (FileInfo file in files)
                    {
                        node.Add(new ResultInfo(file.FullName, 1, file.Length, true)
                        {
                            ExeFile = section.Exe,
                            CurrentCleanType = section.MySpecificType
                        });
                    }
                });
                if (_stopped) return;

                CurrentProgress = 100.0 * (i + 1) / _sections.Count;
                var progressChanged = ProgressChanged;
                if (progressChanged != null) progressChanged(this);
            }

            var searchEnd = SearchEndEvent;
            if (searchEnd != null) searchEnd();
        }

        private void OnTreeThread(Action action)
        {
            _target.Dispatcher.Invoke(DispatcherPriority.Normal, action);
        }
    }
}
