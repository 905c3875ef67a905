namespace Common
{
    using System;

    /// <summary>
    /// Windows releases in release order, so versions compare with &lt; and &gt;=.
    /// </summary>
    public enum OsVersion
    {
        Unknown = 0,
        WindowsXP,
        WindowsServer2003,
        WinVista,
        Windows7,
        Windows8,
        Windows81,
        Windows10
    }

    public static class SystemProfiler
    {
        private static readonly OsVersion osVersion = Detect(Environment.OSVersion);

        /// <summary>
        /// The Windows release the program runs on; Unknown off Windows or before XP.
        /// </summary>
        public static OsVersion OsVersion
        {
            get { return osVersion; }
        }

        /// <summary>
        /// The account name of the user the program runs for.
        /// </summary>
        public static string GetLoggedInUserName()
        {
            return Environment.UserName;
        }

        /// <summary>
        /// The user's short name for links: the account name without spaces, with its domain
        /// ("DOMAIN\\name") when withDomain, in lower case when lowerCase. The settings hold no
        /// name of their own, so the account's is taken.
        /// </summary>
        public static string GetShortUserName(Alvario.Infrastructure.Interfaces.IUserSettings settings, bool withDomain, bool lowerCase)
        {
            string name = Environment.UserName.Replace(" ", string.Empty);
            if (withDomain && !string.IsNullOrEmpty(Environment.UserDomainName))
                name = Environment.UserDomainName + "\\" + name;
            return lowerCase ? name.ToLowerInvariant() : name;
        }

        private static OsVersion Detect(OperatingSystem os)
        {
            if (os.Platform != PlatformID.Win32NT)
                return OsVersion.Unknown;

            Version v = os.Version;
            if (v.Major >= 10)
                return OsVersion.Windows10;
            if (v.Major == 6)
            {
                switch (v.Minor)
                {
                    case 0: return OsVersion.WinVista;
                    case 1: return OsVersion.Windows7;
                    case 2: return OsVersion.Windows8;
                    default: return OsVersion.Windows81;
                }
            }
            if (v.Major == 5 && v.Minor == 1)
                return OsVersion.WindowsXP;
            if (v.Major == 5 && v.Minor == 2)
                return OsVersion.WindowsServer2003;
            return OsVersion.Unknown;
        }
    }
}
