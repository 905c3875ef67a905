namespace CleanMyPC.Common.UpdateCore
{
    /// <summary>
    /// Names in an update feed. Element names are looked up as nodes; an enclosure's attribute
    /// names end in the opening quote, so CmmXMLEnclosure reads the value from right after them up
    /// to the next quote.
    /// </summary>
    public static class XMLConstants
    {
        public const string ITEM = "item";
        public const string TITLE = "title";
        public const string LINK = "link";
        public const string DESCRIPTION = "description";
        public const string LANGUAGE = "language";
        public const string PUBDATE = "pubDate";
        public const string ENCLOSURE = "enclosure";

        public const string URL = "url=\"";
        public const string LENGTH = "length=\"";
        public const string TYPE = "type=\"";
        public const string VERSION = "version=\"";
        public const string DSA = "dsaSignature=\"";
        public const string TAG = "tag=\"";
        public const string KEY = "key=\"";
    }

    public static class CharacterConstants
    {
        public const char QUOTE = '"';
    }
}
