using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using System.Xml.Serialization;
using Alvario.Modules.Logging;
using Common;

namespace SearchHelper
{
    /// <summary>
    /// Holds the junk cleaner's rules and hands out the scanner of each My Computer category.
    /// </summary>
    public class ScannerMasterClass
    {
        private static readonly object BaseLock = new object();
        private static readonly object InstanceLock = new object();
        private static ProgramBase _base;
        private static ScannerMasterClass _instance;

        static ScannerMasterClass()
        {
            PathToXmlBase = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CleanMyPC\programbase.xml";
        }

        public static ScannerMasterClass Instance
        {
            get
            {
                lock (InstanceLock)
                {
                    return _instance ?? (_instance = new ScannerMasterClass());
                }
            }
        }

        /// <summary>
        /// The rules file (UserSettings.PathToXmlBase). While it is missing, the programbase.xml
        /// shipped beside the program is read.
        /// </summary>
        public static string PathToXmlBase { get; set; }

        /// <summary>
        /// The My Computer tree the screen shows: one child per category, named as the sections'
        /// scanner. Scanners put what they find under these children.
        /// </summary>
        public ResultInfo MyComputer { get; set; }

        /// <summary>
        /// The rules, read once; reload reads the file again (after an update replaced it). Null
        /// when the file cannot be read.
        /// </summary>
        public static ProgramBase LoadBase(bool reload)
        {
            lock (BaseLock)
            {
                if (_base == null || reload)
                {
                    string path = File.Exists(PathToXmlBase)
                        ? PathToXmlBase
                        : Path.Combine(Path.GetDirectoryName(typeof(ScannerMasterClass).Assembly.Location), "programbase.xml");
                    try
                    {
                        using (FileStream stream = File.OpenRead(path))
                        {
                            _base = (ProgramBase)new XmlSerializer(typeof(ProgramBase)).Deserialize(stream);
                        }
                    }
                    catch (Exception e)
                    {
                        LoggersSCFFM.Current.LogWarning("program base not read " + path, e);
                        _base = null;
                    }
                }
                return _base;
            }
        }

        /// <summary>
        /// The scanner of the category named name (of all categories for My Computer's own name),
        /// or null when the rules have no section for it or My Computer has no such child.
        /// </summary>
        public SpecificScanner GetScanner(string name)
        {
            ProgramBase programBase = LoadBase(false);
            ResultInfo myComputer = MyComputer;
            if (programBase == null || programBase.Sections == null || myComputer == null)
                return null;

            ResultInfo target = null;
            bool wholeComputer = false;
            // The tree belongs to the thread that made it. My Computer's own name scans every
            // category.
            myComputer.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(() =>
            {
                wholeComputer = myComputer.Name == name;
                target = wholeComputer ? myComputer : myComputer.Find(name);
            }));
            List<XmlSection> sections = wholeComputer ? programBase.Sections : programBase.Sections.FindAll(section => section.Scanner == name);
            if (sections.Count == 0 || target == null)
                return null;
            return new SpecificScanner(sections, target);
        }
    }
}
