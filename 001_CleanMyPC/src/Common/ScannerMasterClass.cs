using System.IO;
using System.Xml.Serialization;
using SearchHelper;

namespace CleanMyPC.Common
{
    /// <summary>
    /// The cleaner engine's entry. Minimal form for the settings: the program base
    /// (UserSettings.PathToXmlBase), whose version the settings keep as DbVersion.
    /// </summary>
    public partial class ScannerMasterClass
    {
        private static ProgramBase programBase;

        /// <summary>
        /// Reads the base once; reload reads it again. Null when the file is missing or can't be
        /// read.
        /// </summary>
        public static ProgramBase LoadBase(bool reload)
        {
            if (programBase == null || reload)
            {
                try
                {
                    using (FileStream stream = File.OpenRead(UserSettings.PathToXmlBase))
                        programBase = (ProgramBase)new XmlSerializer(typeof(ProgramBase)).Deserialize(stream);
                }
                catch
                {
                    programBase = null;
                }
            }
            return programBase;
        }
    }
}
