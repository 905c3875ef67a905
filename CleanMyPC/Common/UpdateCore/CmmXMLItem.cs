/*
 * Wraps one feed item node and reads its title, publication date, description and enclosure as
 * child nodes selected with XMLConstants paths.
 */
using System.Xml;

namespace CleanMyPC.Common.UpdateCore
{
    public class CmmXMLItem
    {
        XmlNode item;
        public CmmXMLItem(XmlNode xmlNode)
        {
            item = xmlNode;
        }

        public static string k2 = "<KEY_PLACEHOLDER_2>";
        public static string r2 = "<SECRET_PLACEHOLDER_2>";

        public string Title
        {
            get
            {
                return item.SelectSingleNode(XMLConstants.TITLE).InnerText;
            }
        }
        public string PubDate
        {
            get
            {
                return item.SelectSingleNode(XMLConstants.PUBDATE).InnerText;
            }
        }
        public string Description
        {
            get
            {
                return item.SelectSingleNode(XMLConstants.DESCRIPTION).InnerText;
            }
        }
        public CmmXMLEnclosure Enclosure
        {
            get
            {
                // A new CmmXMLEnclosure is built around the matching child node on every access.
                return new CmmXMLEnclosure(item.SelectSingleNode(XMLConstants.ENCLOSURE));
            }
        }

        /// <summary>
        /// Two items are equal when their Title text matches, whatever else they hold. Anything
        /// that is not a CmmXMLItem is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is CmmXMLItem)
            {
                return ((CmmXMLItem)obj).Title == this.Title;
            }
            return false;
        }

    }
}
