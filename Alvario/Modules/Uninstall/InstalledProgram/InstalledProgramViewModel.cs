using System.Drawing;
using System.IO;
using Alvario.Common.Uninstall.Helper;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Enums;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.InstalledProgram
{
    /// <summary>
    /// A row of the uninstall screen's program list: the program's name, publisher, size and icon
    /// as InstallApplicationInitializer reads them, and whether the user picked it.
    /// </summary>
    public class InstalledProgramViewModel : ViewModelBase, IInstalledProgramViewModel
    {
        private Icon icon;
        private bool isIconRead;
        private bool isSelected;
        private UninstallLabels labels;

        public InstalledProgramViewModel(IInstalledProgramModel installedProgramModel)
        {
            InstalledProgramModel = installedProgramModel;
            var initializer = new InstallApplicationInitializer();
            Name = initializer.GetName(installedProgramModel);
            Publisher = initializer.GetPublisher(installedProgramModel);
            Size = initializer.GetSize(installedProgramModel);
            // A classic program whose uninstaller file is gone can only have its leftovers cleaned.
            State = installedProgramModel.Types == UninstallTypes.Win32 && !File.Exists(installedProgramModel.UninstallFileString)
                ? InstalledProgramState.Broken
                : InstalledProgramState.Installed;
        }

        public IInstalledProgramModel InstalledProgramModel { get; }

        public string Name { get; }

        public string Publisher { get; }

        /// <summary>
        /// Size in bytes.
        /// </summary>
        public long Size { get; }

        public InstalledProgramState State { get; }

        public bool IsWinStore
        {
            get { return InstalledProgramModel.Types == UninstallTypes.WinStore; }
        }

        /// <summary>
        /// Read when the list first shows it.
        /// </summary>
        public Icon Icon
        {
            get
            {
                if (!isIconRead)
                {
                    isIconRead = true;
                    try
                    {
                        icon = new InstallApplicationInitializer().GetIcon(InstalledProgramModel).Icon;
                    }
                    catch
                    {
                        // No icon: the list shows the default picture.
                    }
                }
                return icon;
            }
        }

        public UninstallLabels Labels
        {
            get { return labels; }
            set
            {
                labels = value;
                RaisePropertyChanged("Labels");
            }
        }

        /// <summary>
        /// Picked in the list for the multiple uninstaller.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
