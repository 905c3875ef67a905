/*
 * Keeps the program's preferences in one shared instance. The static Current getter loads it from
 * PathToSave through the XmlParser base; if nothing loads, it writes defaults and reads them back.
 * It then starts a background fetch that overlays remote JSON values onto the instance, and runs
 * SomeMagicWithValues to normalize languages, ranges and the version, saving if anything changed.
 * Several values are mirrored into the program's HKLM registry key, and on load the registry copy
 * of the privacy flag wins over the file. One static lock guards the shared instance and the fetch
 * task, and Invalidate makes the next Current read reload.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using Common;
using System.Xml.Serialization;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.RemoteConfiguration;
using System.Threading.Tasks;
using Alvario.Common;
using CleanMyPC.RemoteConfiguration;
using Alvario.Common.GoogleAnalytics;
using Alvario.Modules.Analytics;

namespace CleanMyPC.Common
{
    /// <summary>
    /// The XML root element is named Preferences. Properties marked NotClonning are skipped by
    /// Clone, those marked NotSent are left out of GetCrashReportString, and XmlIgnore ones are not
    /// written to the settings file. Several dates are XmlIgnore and travel through a companion
    /// ...DateString property instead.
    /// </summary>
    [XmlRoot("Preferences")]
    public sealed class UserSettings : XmlParser<UserSettings>, INotifyPropertyChanged, ISettingsController, IXmlParser, IUserSettings
    {
        /// <summary>
        /// Static switch that is read only when Current first loads the instance. False keeps that
        /// load from starting a remote fetch, but explicit calls to UpdateFromRemoteConfig still
        /// run.
        /// </summary>
        [XmlIgnore]
        [NotClonningAttribute]
        public static bool CanUpdateFromRemoteConfiguration { get; set; } = true;

        public UserSettings()
        {
        }

        /// <summary>
        /// The JSON attributes give the short keys the remote configuration uses.
        /// PopulateRemoteConfig writes only keys present in the response, so absent ones keep these
        /// defaults. Replace makes Json.NET build a new array from the response instead of reusing
        /// the existing one.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "sofjr", ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace)]
        public string[] SpecialOfferForJackRegions { get; set; } = new string[] { "REGION" };

        [Newtonsoft.Json.JsonProperty(PropertyName = "sofjd")]
        public int SpecialOfferForJackDiscount { get; set; } = 30;

        /// <summary>
        /// The defaults of 60 and 14 stand until a remote response carries the sjddoi or sjddou
        /// key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "sjddoi")]
        public int StartJackDiscountDaysOffsetInstall { get; set; } = 60;

        [Newtonsoft.Json.JsonProperty(PropertyName = "sjddou")]
        public int StartJackDiscountDaysOffsetUpdate { get; set; } = 14;

        [Newtonsoft.Json.JsonProperty(PropertyName = "sofjcn")]
        public string SpecialOfferForJackCampaignName { get; set; } = "campaign";

        /// <summary>
        /// Filled from the __RCR__ key of a response and 0 until then. UpdateFromRemoteConfig
        /// builds each new RemoteConfigurationManager from the value stored here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "__RCR__")]
        public int RemoteConfigurationRevision { get; set; }
         
        /// <summary>
        /// Drops the cached fetch task so the next UpdateFromRemoteConfig call starts a new fetch.
        /// Without it, every later call returns the same finished task and no new request is made.
        /// The write is made without taking the lock.
        /// </summary>
        public void CleanUpdatingFromRemoteConfigTask()
        {
            updatingFromRemoteConfigurationTask = null;
        }

        /// <summary>
        /// Starts at most one fetch at a time. A non-null cached task is returned directly, checked
        /// first outside the lock for speed and then again inside it, so two threads racing past
        /// the first check cannot both start one. A null manager is built from the stored revision
        /// and the debug-server choice; the request factory goes straight to CanExecuteUpdate.
        /// Callers keep getting the same Task until something clears the field.
        /// </summary>
        public Task<RemoteConfigurationState> UpdateFromRemoteConfig(IRemoteConfigurationManager remoteConfigurationManager = null, IRemoteConfigurationHttpWebRequestFactory httpWebRequestFactory = null)
        {
            if (updatingFromRemoteConfigurationTask != null) return updatingFromRemoteConfigurationTask;

            lock (_currentLockObj)
            {
                if (updatingFromRemoteConfigurationTask != null) return updatingFromRemoteConfigurationTask;

                if (remoteConfigurationManager == null)
                {
                    remoteConfigurationManager = new RemoteConfigurationManager(RemoteConfigurationRevision, UseDebugRemoteConfigurationServer);
                }

                // The fetch runs on the thread pool. Only the two success states overlay the
                // response onto this instance; any other state is just returned and the values
                // stay as they were.
                updatingFromRemoteConfigurationTask = Task<RemoteConfigurationState>.Factory.StartNew(() =>
                {
                    var state = remoteConfigurationManager.CanExecuteUpdate(httpWebRequestFactory);
                    if (state == RemoteConfigurationState.OK || state == RemoteConfigurationState.OkWithoutChangesLocally)
                    {
                        PopulateRemoteConfig(remoteConfigurationManager.ResponseString);
                    }

                    return state;
                });
            }

            return updatingFromRemoteConfigurationTask;
        }

        /// <summary>
        /// Json.NET PopulateObject sets only the members named in the response on this existing
        /// object. Values absent from the JSON keep what the file or the defaults gave them. Public
        /// properties without a JsonProperty attribute can also be matched by their plain names.
        /// </summary>
        void PopulateRemoteConfig(string responseString)
        {
            Newtonsoft.Json.JsonConvert.PopulateObject(responseString, this);
        }

        [NotSent]
        public static UserSettings Current
        {
            get
            {
                // All loading happens under the shared lock, so only one thread builds the
                // instance. An instance marked by Invalidate is dropped first, which forces a
                // reload from PathToSave.
                lock (_currentLockObj)
                {
                    if (_current != null && _current.IsInvalidate) _current = null;

                    if (_current == null)
                    {
                        Program.InternalLog($"Current==null");

                        // A missing or failed load gives null. Defaults are then written to disk
                        // and read back, so the instance in use is the one read from the file, not
                        // the in-memory default object.
                        _current = GetObject(PathToSave);

                        if (_current == null)
                        {
                            SaveDefault();
                            _current = GetObject(PathToSave);
                        }

                        if (_current != null)
                        {
                            // The fetch is not awaited here. Remote values land on the instance
                            // whenever the background task finishes, and the task stays cached on
                            // the instance.
                            if (CanUpdateFromRemoteConfiguration) { var task = _current.UpdateFromRemoteConfig(); }

                            Program.InternalLog($"Current!=null not refreshed");

                            // SomeMagicWithValues reads and edits the static _current, so it must
                            // run after _current is assigned. If it finds a newer stored version,
                            // it sets HasFailture and returns without saving.
                            SomeMagicWithValues();
                        }
                    }

                    return _current;
                }
            }
            set
            {
                // The setter replaces the shared instance without normalizing it or starting a
                // fetch. The next read returns it as is unless it has been marked invalid.
                lock (_currentLockObj)
                {
                    _current = value;
                }
            }
        }

        [NotClonningAttribute]
        [XmlIgnore]
        public IDebugModeOperation DebugModeOperation
        {
            get
            {
                return debugModeOperation;
            }
            set
            {
                lock (_currentLockObj)
                {
                    // Compares the server choice before and after the swap. XOR is true only when
                    // the choice flipped, so assigning a controller that leaves it unchanged
                    // starts nothing.
                    var preState = UseDebugRemoteConfigurationServer;
                    debugModeOperation = value;
                    if (UseDebugRemoteConfigurationServer ^ preState)
                    {
                        try
                        {
                            // The background task waits for any fetch in progress, clears the
                            // cache and starts a new fetch, whose manager is built with the new
                            // server choice. The wait happens off the setter's thread, which holds
                            // the lock only while queuing. The empty catch covers queuing alone;
                            // failures inside the task stay in the discarded task.
                            var task = Task.Factory.StartNew(() =>
                            {
                                var preTask = updatingFromRemoteConfigurationTask;
                                if (preTask != null)
                                    preTask.Wait();

                                updatingFromRemoteConfigurationTask = null;

                                var newTask = UpdateFromRemoteConfig();
                            });
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        [NotClonningAttribute]
        [XmlIgnore]
        private bool UseDebugRemoteConfigurationServer
        {
            // True only when a controller is set, it is in debug mode and it asks for the debug
            // remote configuration. Every other case, including no controller, gives false.
            get
            {
                var debugController = DebugModeOperation;
                if (debugController != null)
                {
                    if (debugController.IsDebugMode)
                    {
                        return debugController.LoadIsDebugRemoteConfiguration;
                    }                    
                }
                return false;
            }
        }

        /// <summary>
        /// Set by Invalidate on the shared instance; the Current getter checks it and then loads a
        /// fresh instance. Not written to the file.
        /// </summary>
        [XmlIgnore]
        public bool IsInvalidate { get; set; }
        /// <summary>
        /// SaveDefault uses twice this value, 2147483648, which is exactly SliderSteps[4].
        /// </summary>
        private const long OneGig = 1073741824L;
        public static long[] SliderSteps;
        /// <summary>
        /// Runs once before first use. The step list is ascending and starts at 0, which
        /// FindClosestValueSliderIndex and the load-time snap of AdvancedRecycleMonitorSize rely
        /// on. All four paths point into one folder under the machine-wide application data
        /// directory.
        /// </summary>
        static UserSettings()
        {
            SliderSteps = new long[] { 0L, 104857600L, 524288000L, 1073741824L, 2147483648L, 4294967296L, 8589934592L,
            17179869184L, 34359738368L};

            _current = null;
            _tempCurrent = null;
            _currentLockObj = new object();

            PathToSave = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CleanMyPC\Settings.bin";
            // This assignment goes through the PathToXmlBase property, so the path is actually
            // stored in SearchHelper.ScannerMasterClass.
            PathToXmlBase = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CleanMyPC\programbase.xml";
            PathToTempXmlBase = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CleanMyPC\temp_programbase.xml";
            PathToXmlAutorun = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CleanMyPC\autorun.xml";
        }

        private static UserSettings _current;
        private static UserSettings _tempCurrent;
        /// <summary>
        /// One static lock shared by Current, UpdateFromRemoteConfig, the DebugModeOperation setter
        /// and Invalidate, whichever instance calls them.
        /// </summary>
        private static object _currentLockObj;
        private IDebugModeOperation debugModeOperation;
        /// <summary>
        /// volatile lets the unlocked first check in UpdateFromRemoteConfig see a task written by
        /// another thread. Null means no fetch is cached.
        /// </summary>
        private volatile Task<RemoteConfigurationState> updatingFromRemoteConfigurationTask;

        [NotSent]
        public static UserSettings TempCurrent
        {
            // A second static slot with no lock and no loading. It holds whatever was last
            // assigned and is null at start.
            get { return _tempCurrent; }
            set { _tempCurrent = value; }
        }

        [NotSent]
        [XmlIgnore]
        [NotClonningAttribute]
        public override bool Crypt
        {
            // Reports true to the XmlParser base for every instance. The attributes keep it out of
            // the XML, clones and crash reports.
            get { return true; }
        }

        public static bool IsFileSettingsExists()
        {
            // Checks only that the settings file exists, not that it loads.
            return System.IO.File.Exists(PathToSave);
        }

        /// <summary>
        /// Settable, and read by every load and save in this class, so assigning it redirects all
        /// of them.
        /// </summary>
        public static string PathToSave { get; set; }

        public static string PathToXmlBase { get { return SearchHelper.ScannerMasterClass.PathToXmlBase; } set { SearchHelper.ScannerMasterClass.PathToXmlBase = value; } }

        public static string PathToTempXmlBase { get; set; }

        public static string PathToXmlAutorun { get; set; }

        /// <summary>
        /// Reloads the shared _current from PathToSave rather than this instance, and does so
        /// without taking the lock. A null load leaves _current null, so the next Current read
        /// loads again or writes defaults. Unlike the Current getter, no remote fetch is started
        /// here.
        /// </summary>
        public void Refresh()
        {
            Program.InternalLog($"GetObject(PathToSave)");

            _current = GetObject(PathToSave);

            if (_current != null)
            {
                Program.InternalLog($"refreshed");

                SomeMagicWithValues();
            }
        }

        /// <summary>
        /// Returns the exact index when d is one of the steps; otherwise it scans for the smallest
        /// absolute distance. For d = 3000000000, the distance is 852516352 above step 4
        /// (2147483648) and 1294967296 below step 5, so 4 is returned. Ties keep the lower index
        /// because the comparison is strict: 52428800 is equally far from steps 0 and 1 and gives
        /// 0. Anything above the last step maps to index 8.
        /// </summary>
        public static int FindClosestValueSliderIndex(long d)
        {
            Program.InternalLog($"FindClosestValueSliderIndex");

            int index = Array.IndexOf(SliderSteps, d);
            if (index != -1)
            {
                return index;
            }
            // min starts at Int64.MaxValue, so the first step wins the first comparison for any
            // ordinary d.
            long min = Int64.MaxValue;
            int closest = 0;
            for (int i = 0; i < SliderSteps.Length; i++)
            {
                long diff = d - SliderSteps[i];
                if (Math.Abs(diff) < Math.Abs(min))
                {
                    min = diff;
                    closest = i;
                }
            }

            Program.InternalLog($"FindClosestValueSliderIndex_end");

            return closest;

        }

        [NotSent]
        [NotClonningAttribute]
        public static long CountOfActions
        {
            // Fixed at 524288000, the same value as SliderSteps[2].
            get { return 524288000L; }
        }

        private bool _hasFailture;

        [NotSent]
        [NotClonningAttribute]
        [XmlIgnore]
        public bool HasFailture
        {
            get { return _hasFailture; }
            set { _hasFailture = value; }
        }

        /// <summary>
        /// Loads the program base with false and copies its Version into DbVersion when the two
        /// differ; a null base or null version leaves DbVersion alone. It saves only if the value
        /// changed and saveIfChanged is true, so passing false lets a caller change it in memory
        /// and save later.
        /// </summary>
        public void PostLoadSomeMagicWithValues(bool saveIfChanged = true)
        {
            bool isChanged = false;

            var programBase = SearchHelper.ScannerMasterClass.LoadBase(false);
            if (programBase != null && programBase.Version != null)
            {
                if (programBase.Version != DbVersion)
                {
                    DbVersion = programBase.Version;
                    isChanged = true;
                }
            }

            if (isChanged && saveIfChanged)
            {
                Save();
            }
        }

        /// <summary>
        /// Pushes the privacy flag to the analytics tracker, writes the file, then mirrors the flag
        /// as 1 or 0 into the program's HKLM key. The mirror matters because SomeMagicWithValues
        /// reads it on load and lets it override the file. A missing key or a registry error is
        /// ignored, and the file write still stands.
        /// </summary>
        public void Save(bool isBackup = true)
        {
            AnalyticsTracker.Current.PrivacyShareSystemInfo = PrivacyShareSystemInfo;
            SaveObject(this, PathToSave, isBackup);

            RegistryKey registryCmpc = null;
            try
            {
                registryCmpc = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC, true);
                if (registryCmpc != null)
                {
                    registryCmpc.SetValue("PrivacyShareSystemInfoInternal", PrivacyShareSystemInfo ? 1 : 0);
                }
            }
            catch
            {
            }
            finally
            {
                if (registryCmpc != null) registryCmpc.Close();
            }
        }

        /// <summary>
        /// Builds a fresh instance with defaults beyond the field initializers and writes it to
        /// PathToSave. It does not touch _current; Current reads the file back afterwards. When
        /// IsFirstStartCheck returns false, LoadSettings is set to DontUseOld.
        /// AdvancedSecureEraseLevel 2 lies inside the 1 to 4 range enforced on load.
        /// </summary>
        public static void SaveDefault(bool isBackup = true)
        {
            UserSettings program = new UserSettings();
            if (!Alvario.Common.DevMateCmpc.IsFirstStartCheck()) program.LoadSettings = LoadSettings.DontUseOld;
            program.EnableSounds = true;
            program.PrivacyCheckForUpdatesAutomatically = true;
            program.AutomaticCleanSystemJunk = true;
            program.AdvancedRecycleMonitorSize = OneGig * 2;
            program.AdvancedSecureEraseLevel = 2;

            program.LastTimeFinishedOk = true;
            program.PrivacyShareSystemInfo = true;
            program.EnableSecureEraseDropAgent = true;

            program.ProgramName = "CMPC";

            // The same analytics update and registry mirror as Save, applied to the new default
            // instance.
            AnalyticsTracker.Current.PrivacyShareSystemInfo = program.PrivacyShareSystemInfo;
            SaveObject(program, UserSettings.PathToSave, isBackup);

            RegistryKey registryCmpc = null;
            try
            {
                registryCmpc = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC, true);
                if (registryCmpc != null)
                {
                    registryCmpc.SetValue("PrivacyShareSystemInfoInternal", program.PrivacyShareSystemInfo ? 1 : 0);

                }
            }
            catch
            {
            }
            finally
            {
                if (registryCmpc != null) registryCmpc.Close();
            }
        }

        /// <summary>
        /// Copies property by property into newSets, or into a new instance when it is null, and
        /// returns the target. The mask ~BindingFlags.Static keeps every other bit, including
        /// NonPublic and DeclaredOnly. So only instance properties declared on this class are
        /// visited, private ones too, and the XmlParser base's properties are skipped. Setters run,
        /// so change notifications fire on the target.
        /// </summary>
        public UserSettings Clone(UserSettings newSets = null)
        {
            UserSettings userSettings = newSets ?? new UserSettings();

            PropertyInfo[] properties = typeof(UserSettings).GetProperties(~BindingFlags.Static);
            foreach (PropertyInfo prop in properties)
            {
                bool canCopy = true;
                bool hasCustomCkonning = false;

                // NotClonning wins because the loop breaks on it. A property carrying both it and
                // ImlementsCustomClonning, such as CleanStatistics, is not copied at all.
                foreach (var attribute in prop.GetCustomAttributes(false))
                {
                    if (attribute is NotClonningAttribute) { canCopy = false; break; }
                    if (attribute is ImlementsCustomClonningAttribute) hasCustomCkonning = true;
                }

                if (canCopy)
                {
                    if (hasCustomCkonning)
                    {
                        // Custom cloning calls a public method named Clone on the property's type,
                        // on this instance's value, with a single null argument, and stores what
                        // it returns.
                        prop.SetValue(userSettings, prop.PropertyType.GetMethod("Clone").Invoke(prop.GetValue(this, null), new object[1]), null);
                    }
                    else
                    {
                        // Everything else is copied by reference, so reference-typed values such
                        // as SpecialOfferForJackRegions end up shared between source and copy.
                        prop.SetValue(userSettings, prop.GetValue(this, null), null);
                    }
                }
            }

            return userSettings;
        }

        /// <summary>
        /// Produces one Name=value line, ending in \n, for each property of obj's runtime type that
        /// lacks NotSent; null gives an empty string. As in Clone, the ~Static mask limits this to
        /// instance properties declared on that type, non-public ones included. Every getter is
        /// run, so for this class CMPCInstallDate may read the registry.
        /// </summary>
        public static string GetCrashReportString(object obj)
        {
            if (obj == null) return String.Empty;

            StringBuilder outStr = new StringBuilder();

            PropertyInfo[] properties = obj.GetType().GetProperties(~BindingFlags.Static);
            foreach (PropertyInfo prop in properties)
            {
                bool canCopy = true;

                foreach (var attribute in prop.GetCustomAttributes(false))
                {
                    if (attribute is NotSentAttribute) { canCopy = false; }
                }

                if (canCopy)
                {
                    object val = prop.GetValue(obj, null);
                    string valStr = Convert.ToString(val);

                    // Convert.ToString would print only a list's type name, so a List<string> is
                    // joined instead: a list holding en and ru prints as {en; ru}.
                    List<string> values = val as List<string>;
                    if (values != null)
                    {
                        valStr = string.Format("{{{0}}}", String.Join("; ", values.ToArray()));
                    }

                    outStr.AppendFormat("{0}={1}\n", prop.Name, valStr);
                }
            }

            return outStr.ToString();
        }

        /// <summary>
        /// Writes the file, then records the choice in LastTimeCheckedForUpdates. On stores -1; off
        /// stores the current UTC time only if the value is empty or blank, so any existing value
        /// is left as it is. When the key is missing, it is created and off always writes the time.
        /// Registry errors are swallowed after the file is already written.
        /// </summary>
        public void CheckForUpdatesAutomaticallySave(bool on)
        {
            SaveObject(this, PathToSave, true);
            RegistryKey registryCmpc = null;
            try
            {
                registryCmpc = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC, true);
                if (registryCmpc != null)
                {
                    if (on)
                    {
                        registryCmpc.SetValue("LastTimeCheckedForUpdates", "-1");
                    }
                    else
                    {
                        var regValue = registryCmpc.GetValue("LastTimeCheckedForUpdates");
                        if (String.IsNullOrWhiteSpace(regValue != null ? regValue.ToString() : String.Empty))
                        {
                            registryCmpc.SetValue("LastTimeCheckedForUpdates", DateTime.UtcNow);
                        }
                    }
                }
                else
                {
                    registryCmpc = Registry.LocalMachine.CreateSubKey(Program.RegistryCMPC);
                    if (on)
                    {
                        registryCmpc.SetValue("LastTimeCheckedForUpdates", "-1");
                    }
                    else
                    {
                        registryCmpc.SetValue("LastTimeCheckedForUpdates", DateTime.UtcNow);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (registryCmpc != null) registryCmpc.Close();
            }
        }

        /// <summary>
        /// Also writes the file first. Returns true only when LastTimeCheckedForUpdates holds
        /// something other than -1 or blank and it lies more than 14 days back. A missing key, a
        /// recent time or any error gives false. A value that fails to parse leaves dt at
        /// DateTime.MinValue, which counts as more than 14 days back and gives true.
        /// </summary>
        public bool CheckCheckForUpdatesAutomatically()
        {
            SaveObject(this, PathToSave, true);
            RegistryKey registryCmpc = null;
            try
            {
                registryCmpc = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC, true);
                if (registryCmpc != null)
                {
                    var regValue = registryCmpc.GetValue("LastTimeCheckedForUpdates");
                    var str = regValue != null ? regValue.ToString() : String.Empty;
                    if (!String.IsNullOrWhiteSpace(str) && str != "-1")
                    {
                        DateTime dt;
                        DateTime.TryParse(str, out dt);

                        // A time stored 15 days ago gives true; one stored 13 days ago gives
                        // false.
                        if (DateTime.UtcNow > dt.AddDays(14))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (registryCmpc != null) registryCmpc.Close();
            }

            return false;
        }

        /// <summary>
        /// Saves, then sets LastTimeCheckedForUpdates to -1, creating the key when it is missing.
        /// After that, CheckCheckForUpdatesAutomatically returns false.
        /// </summary>
        public void CheckForUpdatesAutomaticallyWithoutRemainder()
        {
            SaveObject(this, PathToSave, true);
            RegistryKey registryCmpc = null;
            try
            {
                registryCmpc = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC, true);
                if (registryCmpc != null)
                {
                    registryCmpc.SetValue("LastTimeCheckedForUpdates", "-1");

                }
                else
                {
                    registryCmpc = Registry.LocalMachine.CreateSubKey(Program.RegistryCMPC);
                    registryCmpc.SetValue("LastTimeCheckedForUpdates", "-1");
                }
            }
            catch
            {
            }
            finally
            {
                if (registryCmpc != null) registryCmpc.Close();
            }
        }

        public void Invalidate()
        {
            // Acts on the shared _current, whatever instance it is called on. It marks that
            // instance so the next Current read reloads from the file, and drops its cached fetch
            // task. A fetch already running is not stopped and can still populate the dropped
            // instance.
            lock (_currentLockObj)
            {
                if (_current != null)
                {
                    _current.IsInvalidate = true;
                    _current.updatingFromRemoteConfigurationTask = null;
                }
            }
        }

        /// <summary>
        /// Normalizes the freshly loaded _current and saves it if anything moved. It merges the
        /// language list with the languages found on this machine and records the system cultures.
        /// It clamps TotalCleaned and AdvancedSecureEraseLevel and lets registry values override
        /// the privacy and finish flags. Finally it snaps AdvancedRecycleMonitorSize to a slider
        /// step and stamps the running version. _current must be set before the call.
        /// </summary>
        private static void SomeMagicWithValues()
        {
            Program.InternalLog($"Langs Start");

            var isChanged = false;

            // The candidate list holds English first, then the current UI, installed UI and
            // input-language cultures marked as system languages. Each culture is reduced to its
            // top neutral ancestor, so en-US and en collapse to one entry; systemCultures keeps
            // the full names.
            LanguageList langHash = new LanguageList();
            StringList systemCultures = new StringList();
            langHash.Add(TransformCultureToLocaleViewModel(new System.Globalization.CultureInfo("en")));

            Program.InternalLog($"Langs Step 1");

            var locale = TransformCultureToLocaleViewModel(System.Globalization.CultureInfo.CurrentUICulture);
            locale.IsSystemLang = true;
            if (!langHash.Contains(locale)) langHash.Add(locale);
            if (!systemCultures.Contains(System.Globalization.CultureInfo.CurrentUICulture.Name)) systemCultures.Add(System.Globalization.CultureInfo.CurrentUICulture.Name);

            locale = TransformCultureToLocaleViewModel(System.Globalization.CultureInfo.InstalledUICulture);
            locale.IsSystemLang = true;
            if (!langHash.Contains(locale)) langHash.Add(locale);
            if (!systemCultures.Contains(System.Globalization.CultureInfo.InstalledUICulture.Name)) systemCultures.Add(System.Globalization.CultureInfo.InstalledUICulture.Name);

            foreach (var cultType in InputLanguage.InstalledInputLanguages)
            {
                locale = TransformCultureToLocaleViewModel(((InputLanguage)cultType).Culture);
                locale.IsSystemLang = true;
                if (!langHash.Contains(locale)) langHash.Add(locale);
                if (!systemCultures.Contains(((InputLanguage)cultType).Culture.Name)) systemCultures.Add(((InputLanguage)cultType).Culture.Name);
            }

            Program.InternalLog($"Langs Step 2");

            // Well-known cultures are added with isChecked false and without IsSystemLang set.
            // Ones already present from the system steps keep that entry.
            foreach (var cult in LanguageList.WellKnownCultures)
            {
                LocaleViewModel lvm = TransformCultureToLocaleViewModel(new System.Globalization.CultureInfo(cult), false);
                if (!langHash.Contains(lvm)) langHash.Add(lvm);
            }

            if (_current.LanguageSettings != null)
            {
                Program.InternalLog($"Langs Step 3");

                // Walks backwards so RemoveAt does not shift items still to be visited. Stored
                // entries that are no longer candidates are dropped.
                for (var i = _current.LanguageSettings.Count - 1; i >= 0; i--) //удаляем ненужные
                {
                    if (!langHash.Contains(_current.LanguageSettings[i]))
                    {
                        _current.LanguageSettings.RemoveAt(i);
                        isChanged = true;
                    }
                }

                // Adds candidates missing from the stored list. For existing entries only
                // IsSystemLang is refreshed, so the user's IsChecked choice survives.
                for (var i = 0; i < langHash.Count; i++) //добавляем новые
                {
                    var index = _current.LanguageSettings.IndexOf(langHash[i]);
                    if (index < 0)
                    {
                        _current.LanguageSettings.Add(langHash[i]);
                        isChanged = true;
                    }
                    else
                    {
                        _current.languageSettings[index].IsSystemLang = langHash[i].IsSystemLang;
                    }
                }

                // Runs only when an earlier load recorded system cultures; a culture new to this
                // machine since then gets its language checked. The lookup uses the neutral form,
                // so a new pt-BR input language checks the pt entry. When nothing was recorded,
                // nothing is forced.
                if (_current.SystemCultures != null && _current.SystemCultures.Count > 0)
                {
                    for (var i = 0; i < systemCultures.Count; i++) //проверяем языки  с установленными настройками
                    {
                        if (!_current.SystemCultures.Contains(systemCultures[i]))
                        {
                            var languageSetting = TransformCultureToLocaleViewModel(new System.Globalization.CultureInfo(systemCultures[i]));
                            var index =  _current.LanguageSettings.IndexOf(languageSetting);
                            _current.LanguageSettings[index].IsChecked = true; 
                            isChanged = true;

                        }
                    }
                }


                Program.InternalLog($"Langs Step 4");
            }
            else
            {
                Program.InternalLog($"Langs Step 5");

                // With no stored list, the candidates are taken as they are: English and system
                // languages checked, the rest unchecked.
                _current.LanguageSettings = langHash; //просто присваиваем
                isChanged = true;

                Program.InternalLog($"Langs Step 6");
            }


            //Проверить списки языков 
            if (_current.SystemCultures == null || _current.SystemCultures.Count == 0 || _current.SystemCultures.Count != systemCultures.Count)
            {
               // Besides a missing or empty stored list, only a change in count marks the list as
               // changed. The same number of different names still replaces the list below but
               // does not by itself cause a save.
               isChanged = true;
            }

            // The stored system cultures are replaced with this machine's current set, so the next
            // load compares against it.
            _current.SystemCultures = systemCultures;


            Program.InternalLog($"Langs Step 7");

            //Защита от некорректного кол-ва удаленного
            if (_current.totalCleaned < 0) { _current.TotalCleaned = 0; isChanged = true; }

            //Защита от некорректного значения безопасного удаления
            if (_current.AdvancedSecureEraseLevel < 1 || _current.advancedSecureEraseLevel > 4) { _current.AdvancedSecureEraseLevel = 1; isChanged = true; }

            Program.InternalLog($"   Privacy    ");

            RegistryKey registryCmpc = null;
            try
            {
                Program.InternalLog($"   Privacy try ");

                // The key is opened read-only. A PrivacyShareSystemInfoInternal value of 1 or 0,
                // as written by Save, overrides the flag from the file. It marks a change even
                // when the value is the same, so its mere presence leads to a save. IsFinished of
                // 1 sets LastTimeFinishedOk; no value clears it here.
                registryCmpc = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC);
                if (registryCmpc != null)
                {
                    Program.InternalLog($"   Privacy opened ");

                    var registryValue = registryCmpc.GetValue("");
                    var str = registryValue != null ? registryValue.ToString() : String.Empty;

                    Program.InternalLog($"   RegistryValue");

                    registryValue = registryCmpc.GetValue("UserId");
                    str = registryValue != null ? registryValue.ToString() : String.Empty;

                    Program.InternalLog($"   UserId");


                    registryValue = registryCmpc.GetValue("PrivacyShareSystemInfoInternal");
                    str = registryValue != null ? registryValue.ToString() : String.Empty;

                    if (str == "1")
                    {
                        _current.PrivacyShareSystemInfo = true; isChanged = true;
                    }

                    else if (str == "0")
                    {
                        _current.PrivacyShareSystemInfo = false; isChanged = true;
                    }

                    Program.InternalLog($"   PrivacyShareSystemInfoInternal");

                    var isFinished = registryCmpc.GetValue("IsFinished");
                    if (isFinished != null)
                    {
                        if (isFinished.ToString() == "1")
                        {
                            _current.LastTimeFinishedOk = true; isChanged = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Registry errors are logged and skipped, and the remaining steps still run.
                Program.InternalLog($"$   Privacy Error {ex.ToString()}");
            }
            finally
            {
                if (registryCmpc != null) registryCmpc.Close();
            }

            Program.InternalLog($"   Privacy STEP2");

            // Snaps the stored size to the nearest slider step, so 3000000000 becomes 2147483648.
            // This assignment does not set isChanged by itself.
            _current.AdvancedRecycleMonitorSize = SliderSteps[FindClosestValueSliderIndex(_current.AdvancedRecycleMonitorSize)];

            Program.InternalLog($"   Privacy STEP3");

            Program.InternalLog($"Version Check Started");

            var programVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            Program.InternalLog($"Version {programVersion.ToString()}");

            var shouldUpdateVersion = false;
            try
            {
                Program.InternalLog($"Version try");

                // new Version throws on a null or malformed string. The catch treats that like an
                // older stored version and stamps the running one.
                Version oldVersion = new Version(_current.Version);
                // A stored version greater than the running one turns off logging through Logger,
                // shows the update-required message and sets HasFailture. The method then returns
                // before the save, so none of the earlier normalizations are written.
                if (oldVersion > programVersion)
                {
                    Logger.DontDoLogging = true;
                    CleanMyPC.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.UpdateRequired);
                    _current.HasFailture = true;
                    return;
                }

                if (oldVersion < programVersion)
                {
                    shouldUpdateVersion = true;
                }

                Program.InternalLog($"Version try2");
            }
            catch
            {
                Program.InternalLog($"Version catched");

                shouldUpdateVersion = true;
            }

            Program.InternalLog($"Version checked");

            if (shouldUpdateVersion)
            {
                Program.InternalLog($"Version updating");

                // Stores the running version as Major.Minor.Build.Revision and stamps
                // LastUpdatedDate with local time.
                _current.Version = String.Format("{0}.{1}.{2}.{3}",
                    programVersion.Major,
                    programVersion.Minor,
                    programVersion.Build,
                    programVersion.Revision);
                _current.LastUpdatedDate = DateTime.Now;
                isChanged = true;

                Program.InternalLog($"Version updated");
            }


            Program.InternalLog($"IsChanged {isChanged}");
            // One save at the end covers every change above. Save also rewrites the registry
            // privacy mirror from the flag just read.
            if (isChanged)
                _current.Save();

            Program.InternalLog($"Version Check Done");

        }

        private static LocaleViewModel TransformCultureToLocaleViewModel(System.Globalization.CultureInfo cultureInfo, bool isChecked = true)
        {

            //getting parent culture if available

            System.Globalization.CultureInfo culture = cultureInfo;
            // Climbs Parent until the next parent is the invariant culture, so pt-BR becomes pt
            // and en-US becomes en; a neutral culture is used as is. The invariant culture stops
            // at once because it is its own parent. Name and DisplayName come from that ancestor,
            // and isChecked defaults to true.
            while (!culture.Parent.Equals(System.Globalization.CultureInfo.InvariantCulture))
            {
                culture = culture.Parent;
            }

            LocaleViewModel vm = new LocaleViewModel
            {
                Name = culture.Name,
                DisplayName = culture.DisplayName,
                IsChecked = isChecked

            };
            return vm;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propName)
        {
            // Copying the event to a local first means a handler removed on another thread between
            // the check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propName));
            }
        }

        private long advancedRecycleMonitorSize;
        /// <summary>
        /// Unlike most setters here, this one raises PropertyChanged on every assignment, equal
        /// value or not.
        /// </summary>
        public long AdvancedRecycleMonitorSize
        {
            get { return advancedRecycleMonitorSize; }
            set
            {
                advancedRecycleMonitorSize = value;
                RaisePropertyChanged("AdvancedRecycleMonitorSize");
            }
        }

        /// <summary>
        /// Cache for CMPInstallDate; it is static, so there is one value for the whole process.
        /// </summary>
        static Nullable<DateTime> cmpInstallDate = null;

        /// <summary>
        /// Reads InstallDate from the program's key once and caches it, but only after a successful
        /// parse. A missing key, an empty value or unparsable text leaves it null, and the registry
        /// is read again next time. Parsing uses the current culture. The setter overwrites the
        /// cache without touching the registry.
        /// </summary>
        public static Nullable<DateTime> CMPInstallDate
        {
            get
            {

                if (!cmpInstallDate.HasValue)
                {
                    RegistryKey registryCmpc = null;
                    try
                    {
                        registryCmpc = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC);
                        var installDateString = Convert.ToString(registryCmpc.GetValue("InstallDate"));

                        if (!string.IsNullOrEmpty(installDateString))
                        {
                            DateTime tempInstallDate;
                            if (DateTime.TryParse(installDateString, out tempInstallDate))
                            {
                                cmpInstallDate = tempInstallDate;
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (registryCmpc != null) registryCmpc.Close();
                    }
                }

                return cmpInstallDate;
            }

            set
            {
                cmpInstallDate = value;
            }
        }

        [XmlIgnore]
        [NotClonningAttribute]
        public Nullable<DateTime> CMPCInstallDate
        {
            get
            {
                return CMPInstallDate;
            }
        }

        /// <summary>
        /// Read from ServerTimeDelta on every access and never cached. The text is seconds in the
        /// invariant culture, so 3600.5 gives one hour and half a second. Empty, unparsable or
        /// unreadable values give null.
        /// </summary>
        public static Nullable<TimeSpan> CMPTimeDelta
        {
            get
            {
                TimeSpan? cmpcTimeDelta = null;

                RegistryKey registryCmpc = null;
                try
                {
                    registryCmpc = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC);
                    var timeDeltaString = Convert.ToString(registryCmpc.GetValue("ServerTimeDelta"));

                    if (!string.IsNullOrEmpty(timeDeltaString))
                    {
                        double timeDeltaDouble;
                        if (double.TryParse(timeDeltaString, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out timeDeltaDouble))
                        {
                            cmpcTimeDelta = TimeSpan.FromSeconds(timeDeltaDouble);
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    if (registryCmpc != null) registryCmpc.Close();
                }

                return cmpcTimeDelta;
            }
            // Writes TotalSeconds in the invariant culture, or an empty string for null, which the
            // getter turns back into null. Nothing is written when the key cannot be opened for
            // writing, and errors are swallowed.
            set
            {
                RegistryKey registryCmpc = null;
                try
                {
                    registryCmpc = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC, true);
                    string valueStr = value.HasValue ? value.Value.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
                    registryCmpc.SetValue("ServerTimeDelta", valueStr);
                }
                catch
                {
                }
                finally
                {
                    if (registryCmpc != null) registryCmpc.Close();
                }
            }
        }

        /// <summary>
        /// Starts at 1. On load, anything outside 1 to 4 is reset to 1; SaveDefault uses 2.
        /// </summary>
        int advancedSecureEraseLevel = 1;
        public int AdvancedSecureEraseLevel
        {
            get { return advancedSecureEraseLevel; }
            set
            {
                if (advancedSecureEraseLevel != value)
                {
                    advancedSecureEraseLevel = value;
                    RaisePropertyChanged("AdvancedSecureEraseLevel");
                }
            }
        }

        /// <summary>
        /// Auto properties like this one raise no PropertyChanged when set.
        /// </summary>
        public bool AutomaticCleanSystemJunk { get; set; }

        /// <summary>
        /// NotClonning takes precedence over ImlementsCustomClonning in Clone, so a clone keeps its
        /// own list. The setter raises no change notification.
        /// </summary>
        CleanerStatisticList cleanStatistics = new CleanerStatisticList();
        [XmlArray(ElementName = "CleanStatistic")]
        [NotClonningAttribute]
        [ImlementsCustomClonningAttribute]
        public CleanerStatisticList CleanStatistics
        {
            get { return cleanStatistics; }
            set
            {
                if (cleanStatistics != value)
                {
                    cleanStatistics = value;
                }
            }
        }

        /// <summary>
        /// NotSent keeps it out of crash reports; it is still cloned and saved.
        /// </summary>
        [NotSentAttribute]
        public string ComputerID { get; set; }

        public int CountOfProgramRun { get; set; }

        string dbVersion;
        /// <summary>
        /// Kept equal to the loaded program base's Version by PostLoadSomeMagicWithValues.
        /// </summary>
        public string DbVersion
        {
            get { return dbVersion; }
            set
            {
                if (dbVersion != value)
                {
                    dbVersion = value;
                    RaisePropertyChanged("DbVersion");
                }
            }
        }

        bool enableSecureEraseDropAgent = true;
        public bool EnableSecureEraseDropAgent
        {
            get { return enableSecureEraseDropAgent; }
            set
            {
                enableSecureEraseDropAgent = value;
                RaisePropertyChanged("EnableSecureEraseDropAgent");
            }
        }

        public bool EnableSounds { get; set; }

        [NotSentAttribute]
        public string Hash { get; set; }

        /// <summary>
        /// Defaults to en. NotClonning keeps Clone from running this setter's side effects.
        /// </summary>
        string interfaceLanguage = "en";
        [NotClonningAttribute]
        public string InterfaceLanguage
        {
            get { return interfaceLanguage; }
            set
            {
                // The equality check uses the requested code. Requesting an unavailable code while
                // en is set still runs the full path below and lands on en again.
                if (interfaceLanguage != value)
                {
                    interfaceLanguage = value;

                    // A code is accepted only if the UI resources DLL exists in a subfolder named
                    // after it under Environment.CurrentDirectory; otherwise en is used.
                    if (!System.IO.File.Exists(Environment.CurrentDirectory + "\\" + value + "\\Alvario.UI.resources.dll"))
                    {
                        interfaceLanguage = "en";
                    }

                    Program.InternalLog("{3383C2D6-E7AE-4FB9-BF99-FFED5E1BF0E5}" + interfaceLanguage);
                    RegistryKey registryCmpc = null;
                    try
                    {
                        // Opens RegistryCMPC2, not RegistryCMPC. The localization, analytics
                        // language and UI refresh calls run only when that key opens. Codes not
                        // listed in the switch update those services but write no Language value.
                        registryCmpc = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC2, true);
                        if (registryCmpc != null)
                        {
                            DevMateCmpc.Current.SetLocalization(interfaceLanguage);
                            AnalyticsConverter.Current.SetLanguage(interfaceLanguage);
                            ActivationApp.RefreshUI();
                            Program.InternalLog("{3383C2D6-E7AE-4FB9-BF99-FFED5E1BF0E5}" + interfaceLanguage);
                            switch (interfaceLanguage)
                            {
                                case "en":
                                    registryCmpc.SetValue("Language", "English");
                                    break;
                                case "ru":
                                    registryCmpc.SetValue("Language", "Русский");
                                    break;
                                case "it":
                                    registryCmpc.SetValue("Language", "Italiano");
                                    break;
                                case "es":
                                    registryCmpc.SetValue("Language", "Español");
                                    break;
                                case "pt-BR":
                                    registryCmpc.SetValue("Language", "Português (Brasil)");
                                    break;
                                case "de":
                                    registryCmpc.SetValue("Language", "Deutsch");
                                    break;
                                case "fr":
                                    registryCmpc.SetValue("Language", "Français");
                                    break;
                                case "cs":
                                    registryCmpc.SetValue("Language", "Česky");
                                    break;
                                case "tr":
                                    registryCmpc.SetValue("Language", "Türkçe");
                                    break;
                                case "ar":
                                    registryCmpc.SetValue("Language", "عربى");
                                    break;
                                case "zh":
                                    registryCmpc.SetValue("Language", "中文(简体)");
                                    break;
                            }
                        }

                        Program.InternalLog("{3383C2D6-E7AE-4FB9-BF99-FFED5E1BF0E5}" + interfaceLanguage);

                        // Switching the language manager does not depend on the registry key. It
                        // sits in the same try, though, so an exception from the calls above skips
                        // it.
                        if (LanguageManager.Current != null)
                            LanguageManager.Current.ChangeLanguage(interfaceLanguage + "\\Alvario.UI.resources.dll");
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        if (registryCmpc != null) registryCmpc.Close();
                    }

                    Program.InternalLog("{3383C2D6-E7AE-4FB9-BF99-FFED5E1BF0E5}" + interfaceLanguage);

                    // Raised after all side effects, even when they failed.
                    RaisePropertyChanged("InterfaceLanguage");

                }
            }
        }

        /// <summary>
        /// Stored under the Languages XML element, and Clone copies it through the list type's
        /// Clone method. SomeMagicWithValues rebuilds and merges it on every load.
        /// </summary>
        LanguageList languageSettings;
        [XmlArray(ElementName = "Languages")]
        [ImlementsCustomClonningAttribute]
        public LanguageList LanguageSettings
        {
            get { return languageSettings; }
            set
            {
                if (languageSettings != value)
                {
                    languageSettings = value;

                    RaisePropertyChanged("LanguageSettings");
                }
            }
        }

        DateTime lastScanDate;
        [XmlIgnore]
        public DateTime LastScanDate
        {
            get { return lastScanDate; }
            set
            {
                if (lastScanDate != value)
                {
                    lastScanDate = value;
                    RaisePropertyChanged("LastScanDate");
                }
            }
        }

        /// <summary>
        /// The XML carries LastScanDate through this string. The round trip keeps only minutes; it is
        /// read back in the form it is written, whatever the culture, and throws on text of another form.
        /// </summary>
        [NotClonningAttribute]
        [NotSentAttribute]
        public string LastScanDateString
        {
            get
            {
                return LastScanDate.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
            }
            set
            {
                LastScanDate = DateTime.ParseExact(value, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
            }
        }

        long lastTimeCleaned;
        public long LastTimeCleaned
        {
            get { return lastTimeCleaned; }
            set
            {
                if (lastTimeCleaned != value)
                {
                    lastTimeCleaned = value;
                    RaisePropertyChanged("LastTimeCleaned");
                }
            }
        }

        bool lastTimeFinishedOk = true;
        public bool LastTimeFinishedOk
        {
            get { return lastTimeFinishedOk; }
            set
            {
                if (lastTimeFinishedOk != value)
                {
                    lastTimeFinishedOk = value;
                    RaisePropertyChanged("LastTimeFinishedOk");
                }
            }
        }

        ScanStatisticList lastTimeScanned = new ScanStatisticList();
        [NotClonningAttribute]
        [ImlementsCustomClonningAttribute]
        [XmlArray(ElementName = "LastTimeScanned")]
        [NotSentAttribute]
        public ScanStatisticList LastTimeScanned
        {
            get { return lastTimeScanned; }
            set
            {
                if (lastTimeScanned != value)
                {
                    lastTimeScanned = value;
                }
            }
        }

        DateTime lastUninstallerSuggestionDate;
        public DateTime LastUninstallerSuggestionDate
        {
            get { return lastUninstallerSuggestionDate; }
            set
            {
                if (lastUninstallerSuggestionDate != value)
                {
                    lastUninstallerSuggestionDate = value;
                    RaisePropertyChanged("LastUninstallerSuggestionDate");
                }
            }
        }

        DateTime lastUpdatedDate;
        [XmlIgnore]
        public DateTime LastUpdatedDate
        {
            get { return lastUpdatedDate; }
            set
            {
                if (lastUpdatedDate != value)
                {
                    lastUpdatedDate = value;
                    RaisePropertyChanged("LastUpdatedDate");
                }
            }
        }

        [NotClonningAttribute]
        [NotSentAttribute]
        public string LastUpdatedDateString
        {
            // Same minute-precision form as LastScanDateString, so seconds are lost across a save
            // and load.
            get
            {
                return LastUpdatedDate.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
            }
            set
            {
                LastUpdatedDate = DateTime.ParseExact(value, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// SaveDefault sets this to true. CheckForUpdatesAutomaticallySave takes its on value as a
        /// parameter and does not read it.
        /// </summary>
        public bool PrivacyCheckForUpdatesAutomatically { get; set; }

        DateTime privacyLastCheckDate;
        [XmlIgnore]
        public DateTime PrivacyLastCheckDate
        {
            get { return privacyLastCheckDate; }
            set
            {
                if (privacyLastCheckDate != value)
                {
                    privacyLastCheckDate = value;
                    RaisePropertyChanged("PrivacyLastCheckDate");
                }
            }
        }

        [NotClonningAttribute]
        [NotSentAttribute]
        public string PrivacyLastCheckDateString
        {
            get
            {
                return PrivacyLastCheckDate.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
            }
            // Raises a second notification for the string property itself, on top of the one
            // PrivacyLastCheckDate raises when the date changed.
            set
            {
                PrivacyLastCheckDate = DateTime.ParseExact(value, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
                RaisePropertyChanged("PrivacyLastCheckDateString");
            }
        }

        /// <summary>
        /// On load, the registry mirror PrivacyShareSystemInfoInternal overrides this. Save and
        /// SaveDefault write it back there and pass it to the analytics tracker.
        /// </summary>
        public bool PrivacyShareSystemInfo { get; set; }

        public string ProgramName { get; set; }

        long registryCleanedCount;
        public long RegistryCleanedCount
        {
            get { return registryCleanedCount; }
            set
            {
                if (registryCleanedCount != value)
                {
                    registryCleanedCount = value;
                    RaisePropertyChanged("RegistryCleanedCount");
                }
            }
        }

        DateTime registryLastScanDate;
        [XmlIgnore]
        public DateTime RegistryLastScanDate
        {
            get { return registryLastScanDate; }
            set
            {
                if (registryLastScanDate != value)
                {
                    registryLastScanDate = value;
                    RaisePropertyChanged("RegistryLastScanDate");
                }
            }
        }

        [NotClonningAttribute]
        [NotSentAttribute]
        public string RegistryLastScanDateString
        {
            get
            {
                return RegistryLastScanDate.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
            }
            set
            {
                RegistryLastScanDate = DateTime.ParseExact(value, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
            }
        }

        long registryLastTimeCleaned;
        public long RegistryLastTimeCleaned
        {
            get { return registryLastTimeCleaned; }
            set
            {
                if (registryLastTimeCleaned != value)
                {
                    registryLastTimeCleaned = value;
                    RaisePropertyChanged("RegistryLastTimeCleaned");
                }
            }
        }

        long registryTotalCleaned;
        public long RegistryTotalCleaned
        {
            get { return registryTotalCleaned; }
            set
            {
                if (registryTotalCleaned != value)
                {
                    registryTotalCleaned = value;
                    RaisePropertyChanged("RegistryTotalCleaned");
                }
            }
        }

        CleanerStatisticList scanStatistics = new CleanerStatisticList();
        [XmlArray(ElementName = "ScanStatistic")]
        [NotClonningAttribute]
        [ImlementsCustomClonningAttribute]
        public CleanerStatisticList ScanStatistics
        {
            get { return scanStatistics; }
            set
            {
                if (scanStatistics != value)
                {
                    scanStatistics = value;
                }
            }
        }

        public bool ShowMessageForIgnoreList { get; set; }

        StringList systemCultures;
        [XmlArray(ElementName = "SystemCultures")]
        [ImlementsCustomClonningAttribute]
        public StringList SystemCultures
        {
            get { return systemCultures; }
            set
            {
                if (systemCultures != value)
                {
                    systemCultures = value;

                    RaisePropertyChanged("SystemCultures");
                }
            }
        }

        long totalCleaned = 0;
        /// <summary>
        /// Negative values are treated as 0. The getter resets the field on read without a
        /// notification, and the load step sets it to 0 and saves.
        /// </summary>
        public long TotalCleaned
        {
            get
            {
                if (totalCleaned < 0)
                    return totalCleaned = 0;
                return totalCleaned;
            }
            set
            {
                if (totalCleaned != value)
                {
                    totalCleaned = value;
                    RaisePropertyChanged("TotalCleaned");
                }
            }
        }

        /// <summary>
        /// Dotted four-part string stamped from the running assembly; a missing or unparsable value
        /// is overwritten on load.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// SaveDefault sets it to DontUseOld when IsFirstStartCheck returns false; otherwise it
        /// keeps its default.
        /// </summary>
        public LoadSettings LoadSettings { get; set; }

        /// <summary>
        /// Since 1.5 the welcome (trial) screen is shown by default.
        /// </summary>
        public bool ShowWelcomeScreen { get; set; } = true;

        /// <summary>
        /// The file's signature over its values, set by the settings patches (Patcher).
        /// </summary>
        [NotSentAttribute]
        public string SignatureH { get; set; }

        /// <summary>
        /// The distributor and its pages; the remote configuration can set them.
        /// </summary>
        public string Distributor { get; set; }

        public string ContactUsPage { get; set; }

        public string BuyLicenseKeyPage { get; set; }

        public string BuyLicenseKeyPageSpecialoffer { get; set; }

        #region Christmas sale2017

        private bool _isShownReminderChristmasSale2017;
        // Флаг отображения напоминания о распродаже
        public bool IsShownReminderChristmasSale2017
        {
            get { return _isShownReminderChristmasSale2017; }
            set { _isShownReminderChristmasSale2017 = value; }
        }

        #endregion

        public DateTime? JackUpdateReceivedDate { get; set; }

        public bool IsSpecialOfferBanerForJackWasClosed { get; set; }
    }
}
