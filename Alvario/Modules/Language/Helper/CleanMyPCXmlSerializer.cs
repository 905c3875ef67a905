using System;
using System.Xml.Serialization;

namespace Alvario.Modules.Language.Helper
{
    /// <summary>
    /// The XML serializer the language files are read with.
    /// </summary>
    public class CleanMyPCXmlSerializer : XmlSerializer
    {
        public CleanMyPCXmlSerializer(Type type) : base(type)
        {
        }
    }
}
