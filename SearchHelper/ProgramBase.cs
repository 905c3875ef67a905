using System.Collections.Generic;
using System.Xml.Serialization;

namespace SearchHelper
{
    /// <summary>
    /// The junk cleaner's rules, read from programbase.xml (see ScannerMasterClass.LoadBase).
    /// </summary>
    [XmlRoot("base")]
    public class ProgramBase
    {
        /// <summary>
        /// The rules' version; the settings keep it as DbVersion.
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        [XmlElement("section")]
        public List<XmlSection> Sections { get; set; }
    }
}
