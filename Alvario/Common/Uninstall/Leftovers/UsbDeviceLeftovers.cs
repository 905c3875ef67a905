using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Alvario.Common.Uninstall.Leftovers
{
    /// <summary>
    /// The device-leftovers definition (Resources/DeviceLeftovers.xml): file and directory name
    /// patterns searched for on a drive.
    /// </summary>
    [XmlRoot("DeviceLeftovers")]
    public class UsbDeviceLeftovers
    {
        [XmlArray("Files"), XmlArrayItem("Item")]
        public List<UsbDeviceLeftover> Files { get; set; } = new List<UsbDeviceLeftover>();

        [XmlArray("Directories"), XmlArrayItem("Item")]
        public List<UsbDeviceLeftover> Directories { get; set; } = new List<UsbDeviceLeftover>();
    }

    /// <summary>
    /// One name pattern (wildcards as in Directory.GetFiles) and how deep it is searched.
    /// </summary>
    public class UsbDeviceLeftover
    {
        [XmlAttribute]
        public string Path { get; set; }

        [XmlAttribute]
        public SearchOption SearchOption { get; set; }
    }
}
