/*
 * Models one Windows startup entry and supports XML serialization of its path, value, arguments
 * and section string. The entry is either a named value under a Run, RunOnce, RunOnceEx or
 * Explorer policy Run registry key, or a shortcut in a startup folder. Setting Section fills in
 * the matching key or folder path, and setting SectionString parses a path back into a section.
 * GetBaseKey and GetSubKey split that path into a hive and a subkey for GetKey, Create and
 * CreateNewElement. Edit checks new settings through CreateNewElement before raising Removed and
 * overwriting this instance.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows;
using Common;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;

namespace SearchHelper.StartupManager
{
    public partial class StartupElement : IStartupElement, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after every assignment to IsEnabled, right after PropertyChanged, whether or not
        /// the value changed.
        /// </summary>
        public event EventHandler IsEnabledChanged;

        /// <summary>
        /// Raised only by Remove; the element itself deletes nothing, so subscribers decide what
        /// removal means.
        /// </summary>
        public event EventHandler Removed;

        private bool _isEnabled;
        /// <summary>
        /// Key or folder path for the current section, filled by the Section setter and replaced by
        /// the upper-cased input in the SectionString setter.
        /// </summary>
        private string _sectionString;
        private StartupSection _section;
        public string _filePath;

        public StartupElement()
        {

        }

        [XmlAttribute("path")]
        public string FilePath
        {
            // A null path reads as, and is stored as, an empty string, so Create and Run see ""
            // rather than null.
            get {return _filePath ?? (_filePath = string.Empty);}
            set
            {
                try
                {
                    // Everything from the first '/' on is dropped, so "C:\App\a.exe /min" becomes
                    // "C:\App\a.exe" before the version lookup.
                    int slashIndex = value.IndexOf('/');
                    if (slashIndex != -1)
                        value = value.Substring(0, slashIndex).TrimEnd();
                    // Throws when the file cannot be found, which sends control to the catch with
                    // the already trimmed value.
                    FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(value);
                    this.Manufacturer = Convert.ToString(fileVersionInfo.CompanyName);
                    // Stores the absolute form, so a relative path is resolved against the current
                    // directory.
                    _filePath = new FileInfo(value).FullName;
                }
                catch
                {
                    // Any failure, including a null value, leaves Manufacturer empty and keeps the
                    // text as given, after the '/' cut if that step was reached.
                    this.Manufacturer = "";
                    _filePath = value;
                }
            }
        }

        [XmlAttribute("value")]
        public string Value {get; set;}

        [XmlAttribute("arguments")]
        public string Arguments {get; set;}

        [XmlIgnore]
        public string Manufacturer {get; private set;}

        [XmlIgnore]
        public Icon Icon {get; set;}

        /// <summary>
        /// Not serialized, so an element read from XML starts disabled until a caller sets it.
        /// </summary>
        [XmlIgnore]
        public bool IsEnabled {
            get {
                return _isEnabled;
            }
            set
            {
                // There is no equality check, so assigning the same value still raises both
                // events.
                _isEnabled = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsEnabled"));
                if (IsEnabledChanged != null)
                    IsEnabledChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Not serialized; after XML loading it is rebuilt through the SectionString attribute
        /// setter.
        /// </summary>
        [XmlIgnore]
        public StartupSection Section {
            get {
                return _section;
            }
            set {
                // The backing field is set first because IsRegistryElement and GetBaseKey read
                // Section.
                _section = value;
                if (IsRegistryElement)
                {
                    string sectionKey = null;
                    if (value == StartupSection.HKLMRun || value == StartupSection.WOW6432NodeRun)
                    {
                        sectionKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";
                    }
                    else if (value == StartupSection.HKLMRunOnce || value == StartupSection.WOW6432NodeRunOnce)
                    {
                        sectionKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce";
                    }
                    else if (value == StartupSection.HKLMRunOnceEx || value == StartupSection.WOW6432NodeRunOnceEx)
                    {
                        sectionKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnceEx";
                    }
                    else if (value == StartupSection.HKLMPolicyRun || value == StartupSection.WOW6432NodePolicyRun)
                    {
                        sectionKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer\\Run";
                    }
                    RegistryKey registryKey = this.GetBaseKey();
                    // For HKLMRun this yields
                    // "HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Run"; for
                    // WOW6432NodeRun GetBaseKey picks the current user hive, giving
                    // "HKEY_CURRENT_USER\" followed by the same subkey.
                    this._sectionString = registryKey.Name + "\\" + sectionKey;
                    return;
                }
                // Unknown and any other non-folder section leave _sectionString as it was.
                if (IsNotRegistryElement)
                {
                    if (value == StartupSection.StartUp)
                        _sectionString = HelpfulClass.GetSpecialFolderPath(CSIDL.CSIDL_COMMON_STARTUP);
                    if (value == StartupSection.AllUsersStartUp)
                        _sectionString = HelpfulClass.GetSpecialFolderPath(CSIDL.CSIDL_STARTUP);
                }
            }
        }

        /// <summary>
        /// Sections ordered before WOW6432NodeRun, Unknown included, map to the local machine hive,
        /// and the WOW6432Node range up to StartUp maps to the current user hive. Folder sections
        /// get null.
        /// </summary>
        private RegistryKey GetBaseKey()
        {
            if (Section < StartupSection.WOW6432NodeRun)
                return Registry.LocalMachine;
            if (Section < StartupSection.StartUp)
                return Registry.CurrentUser;

            return null;
        }

        private string GetSubKey()
        {
            if (IsRegistryElement)
                return SectionString.Substring(SectionString.IndexOf('\\') + 1);

            return null;
        }

        /// <summary>
        /// Returns null for folder sections or a missing key; otherwise the caller owns the opened
        /// key and must close it. Opening for full control can throw when the process lacks rights.
        /// </summary>
        public RegistryKey GetKey()
        {
            RegistryKey baseKey = this.GetBaseKey();
            string subKey = this.GetSubKey();
            if (baseKey == null || subKey == null)
            {
                return null;
            }
            RegistryKey result = baseKey.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            return result;
        }

        /// <summary>
        /// Section itself is not serialized, so loading relies on this setter to restore it.
        /// </summary>
        [XmlAttribute("SectionString")]
        public string SectionString
        {
            get {return _sectionString;}
            set
            {
                // Only Section changes here, and the Section setter leaves _sectionString
                // untouched for Unknown, so the old path stays.
                if (string.IsNullOrEmpty(value))
                {
                    Section = StartupSection.Unknown;
                }
                else
                {
                    value = value.ToUpper();
                    string runKey = StartupElement.HKLMRun.ToUpper();
                    string runOnceKey = StartupElement.HKLMRunOnce.ToUpper();
                    string runOnceExKey = StartupElement.HKLMRunOnceEx.ToUpper();
                    string policyRunKey = StartupElement.HKLMPolicyRun.ToUpper();
                    byte section = 0;
                    // Registry paths are tested with EndsWith (a Run path is the start of the
                    // RunOnce ones) and the first match wins. Startup folders must match the whole
                    // upper-cased path exactly.
                    if (!value.Contains(StartupElement.WOW6432Node))
                    {
                        // Current-user keys are the sections GetBaseKey opens under that hive.
                        section = value.StartsWith(Registry.CurrentUser.Name) ? (byte)StartupSection.WOW6432NodeRun : (byte)StartupSection.HKLMRun;
                        if (!value.EndsWith(runKey))
                        {
                            section += 1;
                            if (!value.EndsWith(runOnceKey))
                            {
                                section += 1;
                                if (!value.EndsWith(runOnceExKey))
                                {
                                    section += 1;
                                    if (!value.EndsWith(policyRunKey))
                                    {
                                        section = (byte)StartupSection.StartUp;
                                        string commonStartup = HelpfulClass.GetSpecialFolderPath(CSIDL.CSIDL_COMMON_STARTUP).ToUpper();
                                        if (value != commonStartup)
                                        {
                                            section += 1;
                                            string userStartup = HelpfulClass.GetSpecialFolderPath(CSIDL.CSIDL_STARTUP).ToUpper();
                                            if (value != userStartup)
                                            {
                                                Section = StartupSection.Unknown;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The cast relies on the StartupSection numbering. A string containing
                    // WOW6432Node gives 0 (Unknown); a local machine path gives HKLMRun through
                    // HKLMPolicyRun, a current user path the WOW6432Node sections, and the folders
                    // StartUp (CSIDL_COMMON_STARTUP) and AllUsersStartUp (CSIDL_STARTUP).
                    Section = (StartupSection)section;
                    // Overwrites the canonical path the Section setter just built with the
                    // upper-cased input, so the stored string is the caller's path in upper case.
                    _sectionString = value;
                }
            }
        }

        [XmlIgnore]
        public bool IsNotRegistryElement
        {
            // Exact complement of IsRegistryElement, so Unknown and both folder sections count
            // here.
            get {return Section < StartupSection.HKLMRun || Section > StartupSection.WOW6432NodePolicyRun;}
        }

        [XmlIgnore]
        public bool IsRegistryElement
        {
            get {return Section >= StartupSection.HKLMRun && Section <= StartupSection.WOW6432NodePolicyRun;}
        }

        /// <summary>
        /// Writes the entry to the system. It does nothing for Unknown or when Value or FilePath is
        /// empty, and sections from SpecialCount on fall through without effect.
        /// </summary>
        public void Create()
        {
            if (Section < StartupSection.HKLMRun || string.IsNullOrEmpty(Value) || string.IsNullOrEmpty(FilePath))
                return;

            if (Section < StartupSection.StartUp)
            {
                RegistryKey baseKey = this.GetBaseKey();
                string subKey = this.GetSubKey();
                // The path is quoted so spaces survive: FilePath "C:\Tools\a.exe" with Arguments
                // "-q" gives "\"C:\Tools\a.exe\" -q", and without arguments just the quoted path.
                string path = string.IsNullOrEmpty(this.Arguments) ? string.Format("\"{0}\"", this.FilePath) : string.Format("\"{0}\" {1}", this.FilePath, this.Arguments);
                RegistryKey registryKey = baseKey.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                // A missing Run key is not created; the call returns without writing.
                if (registryKey == null)
                {
                    return;
                }
                // Value is the registry value name, so an existing value of that name is replaced.
                registryKey.SetValue(this.Value, path, RegistryValueKind.String);
                registryKey.Close();
                return;
            }
            else if (Section < StartupSection.SpecialCount)
            {
                // Value is changed on the instance itself, so later calls see the name with the
                // extension already added.
                if (!this.Value.EndsWith(".lnk"))
                    this.Value += ".lnk";
                // The shortcut goes directly into the folder path held by SectionString.
                HelpfulClass.CreateShortcut(Path.Combine(this.SectionString, this.Value), this.FilePath, this.Arguments);
                return;
            }

        }

        /// <summary>
        /// Checks that an entry could be made but writes nothing. It returns null when the section
        /// is Unknown or past the folder sections, the name or path is empty, the registry key
        /// cannot be opened, or a shortcut target does not exist.
        /// </summary>
        public static StartupElement CreateNewElement(StartupSection section, string filePath, string value, string argumentes, bool isEnabled)
        {
            if (section < StartupSection.HKLMRun || string.IsNullOrEmpty(value) || string.IsNullOrEmpty(filePath))
                return null;

            // Section is assigned before FilePath and the rest; IsEnabled raises its events here
            // before any handler can be attached.
            StartupElement item = new StartupElement
            {
                Section = section,
                FilePath = filePath,
                Value = value,
                Arguments = argumentes,
                IsEnabled = isEnabled
            };

            if (section < StartupSection.StartUp)
            {
                RegistryKey baseKey = item.GetBaseKey();
                string subKey = item.GetSubKey();
                // The key is opened only to prove that it exists and can be opened for writing,
                // then closed again.
                RegistryKey registryKey = baseKey.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                if (registryKey == null)
                    return null;
                registryKey.Close();
            }
            else if (section < StartupSection.SpecialCount)
            {
                if (!item.Value.EndsWith(".lnk"))
                    item.Value += ".lnk";

                // Tests the raw filePath argument, not the normalized FilePath of the new item.
                if (!HelpfulClass.FileExists(filePath))
                    return null;
            }
            else
                return null;

            return item;
        }

        public void Remove()
        {
            if (this.Removed != null)
                Removed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns false with nothing changed when CreateNewElement rejects the arguments; the
        /// element built there serves only as a check and is discarded.
        /// </summary>
        public bool Edit(StartupSection section, string filePath, string value, string arguments)
        {
            StartupElement startupElement = StartupElement.CreateNewElement(section, filePath, value, arguments, true);

            if (startupElement == null)
                return false;

            // Raised before this instance is updated, so Removed handlers still see the old
            // section, path and name.
            this.Remove();

            // Section goes first so the section string for the new section exists before the rest
            // is set. Nothing is written to the registry or disk here, IsEnabled is kept, and
            // Value gets no ".lnk" suffix.
            this.Section = section;
            this.FilePath = filePath;
            this.Value = value;
            this.Arguments = arguments;
            return true;
        }

        public void Run()
        {
            if (string.IsNullOrEmpty(this.FilePath))
                return;
            // Starts the target with Arguments and does not wait; the returned process is not
            // used. A path that cannot be started makes Process.Start throw.
            Process process = Process.Start(this.FilePath, this.Arguments);
        }

        /// <summary>
        /// Only the IsEnabled setter raises this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
