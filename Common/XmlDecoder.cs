using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    /// <summary>
    /// The settings files' own encryption: AES with a key fixed in the program and a fresh IV
    /// written in front of each file. EncryptStream and DecryptStream are an exact pair.
    /// </summary>
    public static class XmlDecoder
    {
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("CleanMyPC settings file"));

        /// <summary>
        /// Encrypts the whole content of the stream, whatever its position; the result is rewound.
        /// </summary>
        public static MemoryStream EncryptStream(MemoryStream stream)
        {
            byte[] plain = stream.ToArray();
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                var result = new MemoryStream();
                result.Write(aes.IV, 0, aes.IV.Length);
                using (var encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    result.Write(cipher, 0, cipher.Length);
                }
                result.Position = 0;
                return result;
            }
        }

        /// <summary>
        /// Reads the stream from its start and gives the plain content, rewound. Throws
        /// CryptographicException on a file this pair did not write.
        /// </summary>
        public static MemoryStream DecryptStream(Stream stream)
        {
            var data = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(data);
            byte[] all = data.ToArray();
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] iv = new byte[aes.BlockSize / 8];
                if (all.Length < iv.Length)
                    throw new CryptographicException("The file is too short.");
                System.Array.Copy(all, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    return new MemoryStream(decryptor.TransformFinalBlock(all, iv.Length, all.Length - iv.Length));
                }
            }
        }

        /// <summary>
        /// Writes the whole content of the stream (open or already closed) to the file, creating
        /// its folder.
        /// </summary>
        public static void SaveStreamtoFile(MemoryStream stream, string fileName)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllBytes(fileName, stream.ToArray());
        }
    }
}
