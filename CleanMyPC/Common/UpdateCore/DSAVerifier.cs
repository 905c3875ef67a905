using System;
using System.IO;
using System.Security.Cryptography;
using Alvario.Modules.Logging;

namespace CleanMyPC.Common.UpdateCore
{
    /// <summary>
    /// Checks a downloaded update against the DSA signature its feed enclosure gives (Base64 of the
    /// DSA/SHA-1 signature of the file's bytes).
    /// </summary>
    public static class DSAVerifier
    {
        /// <summary>
        /// The public key is the XML key held in three parts by the feed classes (k1, k2, k3).
        /// A key or signature that cannot be read, or a missing file, fails the check.
        /// </summary>
        public static bool Validate(string path, string signature)
        {
            try
            {
                using (var dsa = new DSACryptoServiceProvider())
                {
                    dsa.FromXmlString(CmmXMLEnclosure.k1 + CmmXMLItem.k2 + CmmXMLRss.k3);
                    return dsa.VerifyData(File.ReadAllBytes(path), Convert.FromBase64String(signature));
                }
            }
            catch (Exception ex)
            {
                LoggerCmpc.Current.LogError("DSAVerifier::Validate " + path, ex);
                return false;
            }
        }
    }
}
