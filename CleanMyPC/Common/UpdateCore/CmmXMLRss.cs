/*
 * Loads a feed document from a file path or a stream and exposes its top-level text fields and its
 * items. Each text property reads the first element with a given tag anywhere in the document.
 * Items wraps every item element in a CmmXMLItem, building that list only once.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace CleanMyPC.Common.UpdateCore
{
    public class CmmXMLRss
    {
        XmlDocument xml;
        List<CmmXMLItem> _items;
        public CmmXMLRss(string XMLfile)
        {
            xml = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs or entities
            // that the document references.
            xml.XmlResolver = null;
            xml.Load(XMLfile);
        }
        public CmmXMLRss(Stream XMLstream)
        {
            xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.Load(XMLstream);
        }

        public static string k3 = "<KEY_PLACEHOLDER_3>";
        public static string r3 = "<SECRET_PLACEHOLDER_3>";

        public string Title
        {
            get
            {
                return xml.GetElementsByTagName(XMLConstants.TITLE)[0].InnerText;
            }
        }
        public string Link
        {
            get
            {
                return xml.GetElementsByTagName(XMLConstants.LINK)[0].InnerText;
            }
        }
        public string Description
        {
            get
            {
                return xml.GetElementsByTagName(XMLConstants.DESCRIPTION)[0].InnerText;
            }
        }
        public string Language
        {
            get
            {
                return xml.GetElementsByTagName(XMLConstants.LANGUAGE)[0].InnerText;
            }
        }
        public List<CmmXMLItem> Items
        {
            get
            {
                // The list is built on first access, and the same instance is returned afterwards,
                // so changes a caller makes to it persist.
                if (_items == null)
                {
                    _items = new List<CmmXMLItem>();
                    XmlNodeList itemList = xml.GetElementsByTagName(XMLConstants.ITEM);
                    foreach (XmlNode item in itemList)
                    {
                        _items.Add(new CmmXMLItem(item));
                    }
                }
                return _items;
            }
        }

    }
}
