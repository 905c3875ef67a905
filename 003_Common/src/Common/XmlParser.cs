using System;
using System.IO;
using System.Xml.Serialization;

namespace Common
{
    /// <summary>
    /// Loads and saves an object as an XML file (plain XmlSerializer).
    /// </summary>
    public class XmlParser<T> where T : class
    {
        /// <summary>
        /// Null when the file is missing or cannot be read as a T.
        /// </summary>
        public static T GetObject(string path)
        {
            try
            {
                if (!File.Exists(path))
                    return null;
                using (FileStream stream = File.OpenRead(path))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Creates the file's folder when needed and replaces the file; returns false when it
        /// cannot be written.
        /// </summary>
        public static bool SaveObject(T obj, string path)
        {
            try
            {
                string folder = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                using (FileStream stream = File.Create(path))
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, obj);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
