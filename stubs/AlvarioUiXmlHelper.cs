// Stand-in for XmlHelper of the Alvario.UI Windows Forms helper library (Alvario.UI.WF.Helper),
// which is not part of this checkout: only the member the program calls, reading an object from
// XML text with the framework's XmlSerializer.
using System.IO;
using System.Xml.Serialization;

namespace Alvario.UI.WF.Helper
{
    public static class XmlHelper
    {
        /// <summary>
        /// Reads a T from the XML text of a resource.
        /// </summary>
        public static T ReadFromXmlResources<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
