using System.ComponentModel;
using System.Xml.Serialization;
using Alvario.Common.Uninstall.Helper;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Infrastructure.Uninstall.Leftovers;

namespace SearchHelper.Uninstaller
{
    /// <summary>
    /// A program of the single-program uninstaller, or one of its leftovers (Trashes): a file,
    /// folder, registry key or value. Deleted marks a program as uninstalled and a leftover as
    /// chosen for removal.
    /// </summary>
    public class ProgramInfo : INotifyPropertyChanged
    {
        private bool deleted;

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName { get; set; }

        /// <summary>
        /// The program's uninstall key.
        /// </summary>
        public string BranchName { get; set; }

        public string UninstallString { get; set; }

        /// <summary>
        /// The program's folder, or the leftover's path.
        /// </summary>
        public string InstallLocation { get; set; }

        /// <summary>
        /// Size in bytes.
        /// </summary>
        public long Size { get; set; }

        public bool Deleted
        {
            get { return deleted; }
            set
            {
                deleted = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Deleted"));
            }
        }

        /// <summary>
        /// Set once the uninstall was reported.
        /// </summary>
        [XmlIgnore]
        public bool IsSendGA { get; set; }

        /// <summary>
        /// The installed program this stands for; null for a leftover.
        /// </summary>
        internal IInstalledProgramModel Program { get; set; }

        /// <summary>
        /// The leftover this stands for and its kind; null for a program.
        /// </summary>
        internal ILeftoverItemModel Leftover { get; set; }

        internal TrashType TrashType { get; set; }

        internal static ProgramInfo FromProgram(IInstalledProgramModel program)
        {
            return new ProgramInfo
            {
                DisplayName = program.Name,
                BranchName = program.RegistryPath,
                UninstallString = program.UninstallString,
                InstallLocation = program.InstallLocation,
                Size = new InstallApplicationInitializer().GetSize(program),
                Program = program
            };
        }
    }
}
