using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml.Serialization;
using Common;

namespace SearchHelper
{
    /// <summary>
    /// One rule of programbase.xml: the files its paths match are shown under one node of a My
    /// Computer category.
    /// </summary>
    public class XmlSection
    {
        /// <summary>
        /// The category (a child of My Computer) whose scanner walks this section.
        /// </summary>
        [XmlAttribute("scanner")]
        public string Scanner { get; set; }

        /// <summary>
        /// The node under the category the files go to; "|" separates levels.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// The kind of junk ("System_Junk" makes the cleaner add the restore points).
        /// </summary>
        [XmlAttribute("type")]
        public string MySpecificType { get; set; }

        /// <summary>
        /// The program that holds these files while it runs (it must close before cleaning).
        /// </summary>
        [XmlAttribute("exe")]
        public string Exe { get; set; }

        [XmlElement("path")]
        public List<XmlPath> Paths { get; set; }

        /// <summary>
        /// The files the paths match, found as they are walked, less those on the black list;
        /// nothing when a node of Name is on it.
        /// </summary>
        public IEnumerable<FileInfo> FindFiles()
        {
            if (Paths == null || Array.Exists(Name.Split('|'), node => UserLists.Current.BlackList.Contains(node)))
                yield break;
            foreach (XmlPath path in Paths)
            {
                foreach (FileInfo file in path.FindFiles())
                {
                    if (!UserLists.Current.BlackList.Contains(file.FullName))
                        yield return file;
                }
            }
        }
    }

    /// <summary>
    /// A folder of a section (environment variables such as %TEMP% are expanded) and the files
    /// in it that match Mask, in its subfolders too when Recursive.
    /// </summary>
    public class XmlPath
    {
        public XmlPath()
        {
            Mask = "*";
        }

        [XmlAttribute("folder")]
        public string Folder { get; set; }

        [XmlAttribute("mask")]
        public string Mask { get; set; }

        [XmlAttribute("recursive")]
        public bool Recursive { get; set; }

        /// <summary>
        /// A missing folder gives nothing; folders that cannot be read are passed over.
        /// </summary>
        public IEnumerable<FileInfo> FindFiles()
        {
            var folder = new DirectoryInfo(Environment.ExpandEnvironmentVariables(Folder));
            return folder.Exists ? FindFiles(folder) : new FileInfo[0];
        }

        private IEnumerable<FileInfo> FindFiles(DirectoryInfo folder)
        {
            FileInfo[] files;
            DirectoryInfo[] subfolders;
            try
            {
                files = folder.GetFiles(Mask);
                subfolders = Recursive ? folder.GetDirectories() : new DirectoryInfo[0];
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is SecurityException)
            {
                yield break;
            }

            foreach (FileInfo file in files)
                yield return file;
            foreach (DirectoryInfo subfolder in subfolders)
            {
                foreach (FileInfo file in FindFiles(subfolder))
                    yield return file;
            }
        }
    }
}
