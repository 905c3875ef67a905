namespace Common
{
    /// <summary>
    /// A settings file type read and written by XmlParser; Crypt tells whether its file is
    /// encrypted.
    /// </summary>
    public interface IXmlParser
    {
        bool Crypt { get; }
    }
}
