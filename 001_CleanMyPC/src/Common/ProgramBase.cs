using System.Xml.Serialization;

namespace SearchHelper
{
    /// <summary>
    /// The cleaner's program base (programbase.xml). Minimal form: its version.
    /// </summary>
    [XmlRoot("ProgramBase")]
    public partial class ProgramBase
    {
        public string Version { get; set; }
    }
}
