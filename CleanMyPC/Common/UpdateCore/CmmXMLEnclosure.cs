/*
 * Pulls named values out of one enclosure XML node by searching its serialized markup as plain
 * text. Each property passes a marker from XMLConstants to GetValue, which returns the text
 * between that marker and the next quote character. The node is fixed by the constructor.
 */
using System;
using System.Xml;

namespace CleanMyPC.Common.UpdateCore
{
    public class CmmXMLEnclosure
    {
        XmlNode enclosure;
        public CmmXMLEnclosure(XmlNode xmlNode)
        {
            enclosure = xmlNode;
        }

        public static string k1 = "<KEY_PLACEHOLDER_1>";
        public static string r1 = "<SECRET_PLACEHOLDER_1>";

        /// <summary>
        /// Positions are found in OuterXml but cut from streangToSearch, so both must hold the same
        /// text, as every caller here passes. Only the first occurrence of paramName counts.
        /// </summary>
        private string GetValue(string paramName, string streangToSearch)
        {
            Int32 index = enclosure.OuterXml.IndexOf(paramName);
            // When the marker is absent the result is an empty string, not null.
            if (index < 0) return String.Empty;

            // Adding the marker's length moves index to the first character after the marker,
            // where the value starts.
            index += paramName.Length;

            Int32 lastIndex = enclosure.OuterXml.IndexOf(CharacterConstants.QUOTE, index);

            return streangToSearch.Substring(index, lastIndex - index);
        }
        public string Version
        {
            get
            {
                return GetValue(XMLConstants.VERSION, enclosure.OuterXml);
            }
        }
        public string DsaSignature
        {
            get
            {
                return GetValue(XMLConstants.DSA, enclosure.OuterXml);
            }
        }
        public string URL
        {
            get
            {
                return GetValue(XMLConstants.URL, enclosure.OuterXml);
            }
        }
        public string Length
        {
            get
            {
                return GetValue(XMLConstants.LENGTH, enclosure.OuterXml);
            }
        }
        public string Type
        {
            get
            {
                return GetValue(XMLConstants.TYPE, enclosure.OuterXml);
            }
        }
        public string Tag
        {
            get
            {
                return GetValue(XMLConstants.TAG, enclosure.OuterXml);
            }
        }
        public string Key
        {
            get
            {
                return GetValue(XMLConstants.KEY, enclosure.OuterXml);
            }
        }

    }
}
