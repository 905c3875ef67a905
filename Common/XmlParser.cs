using System;
using System.IO;
using System.Security.Principal;
using System.Xml;
using System.Xml.Serialization;

namespace Common
{
    /// <summary>
    /// Base of the program's settings files. T is written as binary XML, encrypted when its Crypt
    /// is true, and read back as binary XML or, failing that, as plain text XML. The common
    /// (elevated) process writes the file itself; any other process writes a copy of the same name
    /// into its reserve folder, and the next GetObject moves that copy over the file when it is the
    /// newer one.
    /// </summary>
    public class XmlParser<T> : IXmlParser where T : XmlParser<T>, new()
    {
        [XmlIgnore]
        public virtual bool Crypt
        {
            get { return false; }
        }

        /// <summary>
        /// True in a process that runs with administrator rights.
        /// </summary>
        public static bool IsCommonProcess
        {
            get
            {
                try
                {
                    using (var identity = WindowsIdentity.GetCurrent())
                        return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The user's own folder, where a process without administrator rights keeps its copies.
        /// </summary>
        public static string GetReserveFolderPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CleanMyPC");
        }

        /// <summary>
        /// Null when the file is missing or can't be read.
        /// </summary>
        public static T GetObject(string xmlFileName)
        {
            Stream objStream = null;
            try
            {
                string fileXml = xmlFileName;
                string fileBak = Path.Combine(GetReserveFolderPath(), Path.GetFileName(xmlFileName));
                if (File.Exists(fileBak))
                {
                    var swap = false;
                    try
                    {
                        swap = File.GetLastWriteTime(fileBak) > File.GetLastWriteTime(fileXml);
                        if (swap)
                        {
                            File.Delete(fileXml);
                            File.Move(fileBak, fileXml);
                        }
                        else
                        {
                            File.Delete(fileBak);
                        }
                    }
                    catch
                    {
                        if (swap)
                            fileXml = fileBak;
                    }
                }

                objStream = File.Open(fileXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                Stream content = new T().Crypt ? XmlDecoder.DecryptStream(objStream) : objStream;
                content.Seek(0, SeekOrigin.Begin);
                try
                {
                    return (T)serializer.Deserialize(XmlDictionaryReader.CreateBinaryReader(content, XmlDictionaryReaderQuotas.Max));
                }
                catch (Exception)
                {
                    objStream.Position = 0;
                    return (T)serializer.Deserialize(XmlReader.Create(objStream));
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (objStream != null)
                    objStream.Close();
            }
        }

        /// <summary>
        /// isBackup lets a process without administrator rights write its reserve copy instead of
        /// the file; false always writes the file itself. Errors leave the file as it was.
        /// </summary>
        public static void SaveObject(object settingsObj, string xmlFileName, bool isBackup = true)
        {
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream();
                using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(stream, null, null, false))
                {
                    new XmlSerializer(settingsObj.GetType()).Serialize(writer, settingsObj);
                }

                IXmlParser parser = settingsObj as IXmlParser;
                if (parser != null && parser.Crypt)
                    stream = XmlDecoder.EncryptStream(stream);

                if (IsCommonProcess || !isBackup)
                    XmlDecoder.SaveStreamtoFile(stream, xmlFileName);
                else
                    XmlDecoder.SaveStreamtoFile(stream, Path.Combine(GetReserveFolderPath(), Path.GetFileName(xmlFileName)));
            }
            catch (Exception)
            {
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
    }
}
