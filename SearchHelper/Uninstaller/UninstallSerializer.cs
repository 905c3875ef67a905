using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace SearchHelper.Uninstaller
{
    /// <summary>
    /// The stored list of programs of the single-program uninstaller (an XML file in the common
    /// application data folder).
    /// </summary>
    public static class UninstallSerializer
    {
        public static string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CleanMyPC", "Uninstall.xml");

        /// <summary>
        /// The stored list; null when there is none or it cannot be read.
        /// </summary>
        public static List<ProgramInfo> GetUnistallXmlFile()
        {
            try
            {
                if (!File.Exists(FilePath))
                {
                    return null;
                }
                using (var stream = File.OpenRead(FilePath))
                {
                    return (List<ProgramInfo>)new XmlSerializer(typeof(List<ProgramInfo>)).Deserialize(stream);
                }
            }
            catch
            {
                return null;
            }
        }

        public static void CreateUnistallXmlFile(List<ProgramInfo> programs)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                using (var stream = File.Create(FilePath))
                {
                    new XmlSerializer(typeof(List<ProgramInfo>)).Serialize(stream, programs);
                }
            }
            catch
            {
                // The list is only a record; a folder that cannot be written leaves it as it was.
            }
        }
    }
}
