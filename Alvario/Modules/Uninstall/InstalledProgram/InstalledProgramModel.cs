using System;
using System.IO;
using System.Text.RegularExpressions;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.InstalledProgram
{
    /// <summary>
    /// One installed program (see ExplorerBase.SetProperty).
    /// </summary>
    public class InstalledProgramModel : IInstalledProgramModel
    {
        private string uninstallString;

        public InstalledProgramModel(UninstallTypes types, string nameRaw, string name)
        {
            Types = types;
            NameRaw = nameRaw;
            Name = name;
        }

        public UninstallTypes Types { get; }

        public string Name { get; set; }

        public string NameRaw { get; }

        /// <summary>
        /// The name without versions, bracketed parts and dashes around them, e.g.
        /// "Foo Bar 2.1 (x64)" gives "Foo Bar"; the whole name when nothing else is left.
        /// </summary>
        public string ShortName
        {
            get
            {
                if (string.IsNullOrEmpty(Name))
                {
                    return Name;
                }

                var shortName = Regex.Replace(Name, @"\([^)]*\)|\[[^\]]*\]|\bv?\d[\w.\-]*", " ");
                shortName = Regex.Replace(shortName, @"\s+", " ").Trim(' ', '-', ',');
                return shortName.Length == 0 ? Name : shortName;
            }
        }

        /// <summary>
        /// Set by the explorer when another installed program has the same ShortName.
        /// </summary>
        public bool IsSameShortNameExistInInstalledPrograms { get; set; }

        public string Publisher { get; set; }

        public string InstallLocation { get; set; }

        public string DisplayIcon { get; set; }

        [Obsolete]
        public string IconPath { get; set; }

        /// <summary>
        /// The install folder, where the product icons of Windows Installer are looked up.
        /// </summary>
        public string BranchName
        {
            get { return InstallLocation; }
        }

        /// <summary>
        /// Setting it splits it into UninstallFileString and Arguments: a quoted file, or the text
        /// up to ".exe", is the file and the rest the arguments. A file given without a folder,
        /// e.g. MsiExec.exe, is taken from the system folder.
        /// </summary>
        public string UninstallString
        {
            get
            {
                return uninstallString;
            }

            set
            {
                uninstallString = value;
                var text = (value ?? string.Empty).Trim();
                var file = text;
                var arguments = string.Empty;
                var end = text.StartsWith("\"") ? text.IndexOf('"', 1) : -1;
                if (end > 0)
                {
                    file = text.Substring(1, end - 1);
                    arguments = text.Substring(end + 1).Trim();
                }
                else
                {
                    var exe = text.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
                    if (exe >= 0)
                    {
                        file = text.Substring(0, exe + 4);
                        arguments = text.Substring(exe + 4).Trim();
                    }
                }

                if (file.Length > 0 && file.IndexOfAny(Path.GetInvalidPathChars()) < 0 && !Path.IsPathRooted(file))
                {
                    file = Path.Combine(Environment.SystemDirectory, file);
                }

                UninstallFileString = file;
                Arguments = arguments;
            }
        }

        public string UninstallFileString { get; private set; }

        public string Arguments { get; private set; }

        public string WindowsInstaller { get; set; }

        public string RegistryPath { get; set; }

        public long Size { get; set; }
    }
}
