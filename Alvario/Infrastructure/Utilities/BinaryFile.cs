using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Alvario.Infrastructure.Utilities
{
    /// <summary>
    /// Writes an object to a file and reads it back with the binary formatter.
    /// </summary>
    public class BinaryFile
    {
        private static readonly BinaryFile _instance = new BinaryFile();

        public static BinaryFile Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Replaces the file, or adds to its end when append is set.
        /// </summary>
        public void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append)
        {
            using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, objectToWrite);
            }
        }

        /// <summary>
        /// Reads the first object in the file; a missing file throws FileNotFoundException.
        /// </summary>
        public T ReadFromBinaryFile<T>(string filePath)
        {
            using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
