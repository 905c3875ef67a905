using System;
using System.Management;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace Alvario.Common.Helper
{
    /// <summary>
    /// Facts about the program and the user's machine that go along with tracked links.
    /// </summary>
    public static class InfoAboutUser
    {
        /// <summary>
        /// The program's version, e.g. "1.10.0.123".
        /// </summary>
        public static string GetVersion()
        {
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return program.GetName().Version.ToString();
        }

        /// <summary>
        /// The operating system's name and version, e.g. "Microsoft Windows NT 6.1.7601 Service Pack 1".
        /// </summary>
        public static string GetWinOS()
        {
            return Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// The client id of this user on this machine: a GUID made from the MD5 of the account
        /// name and the processor id, so it stays the same between runs. Empty when it cannot be made.
        /// </summary>
        public static string TryGetCid()
        {
            try
            {
                string processorId = string.Empty;
                try
                {
                    using (var processors = new ManagementClass("Win32_Processor"))
                    {
                        foreach (ManagementObject processor in processors.GetInstances())
                        {
                            processorId = processor.Properties["ProcessorID"].Value.ToString();
                            break;
                        }
                    }
                }
                catch
                {
                }

                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(WindowsIdentity.GetCurrent().Name + processorId));
                    return new Guid(hash).ToString();
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
