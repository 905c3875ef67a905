using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Threading;

namespace SearchHelper.PrivacyFinder
{
    /// <summary>
    /// Finds the traces one program leaves: one record for each kind it was given, with the
    /// files or registry values of that kind found at the last search.
    /// </summary>
    public class PrivacyInfoFinder
    {
        private readonly List<KeyValuePair<PrivacyInfoType, Func<List<string>>>> _locators =
            new List<KeyValuePair<PrivacyInfoType, Func<List<string>>>>();

        /// <param name="processName">The program that holds its traces open while it runs; null when none does.</param>
        public PrivacyInfoFinder(string applicationName, string processName)
        {
            ApplicationName = applicationName;
            ProcessName = processName;
            Records = new List<PrivacyInfoRecord>();
        }

        public string ApplicationName { get; private set; }

        public string ProcessName { get; private set; }

        /// <summary>
        /// Replaced as a whole by each search, so a list shown on screen is never changed under it.
        /// </summary>
        public List<PrivacyInfoRecord> Records { get; private set; }

        public PrivacyInfoFinder Add(PrivacyInfoType infoType, Func<List<string>> locate)
        {
            _locators.Add(new KeyValuePair<PrivacyInfoType, Func<List<string>>>(infoType, locate));
            return this;
        }

        /// <summary>
        /// A kind whose place cannot be read counts as holding nothing.
        /// </summary>
        public void Search(bool calculateSize, CancellationToken cancellationToken)
        {
            var records = new List<PrivacyInfoRecord>();
            foreach (var locator in _locators)
            {
                if (cancellationToken.IsCancellationRequested) break;

                var record = new PrivacyInfoRecord(ApplicationName, locator.Key);
                try
                {
                    record.Paths.AddRange(locator.Value());
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (SecurityException)
                {
                }
                if (calculateSize)
                {
                    foreach (string path in record.Paths) record.Size += PrivacyDataController.GetSize(path);
                }
                records.Add(record);
            }
            Records = records;
        }
    }
}
