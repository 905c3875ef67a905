using System.Drawing;
using System.Linq;
using Alvario.Common.Uninstall.Leftovers;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.InstalledProgram;

namespace Alvario.Modules.Uninstall.ProgramLeftovers
{
    /// <summary>
    /// The row of an uninstalled program in the leftovers tree; its Children are the program's
    /// Explorer and RegistryTrash groups.
    /// </summary>
    public class ApplicationRootLeftoverHierarchicalModel : ProgramLeftoversHierarchicalModel
    {
        public ApplicationRootLeftoverHierarchicalModel(IInstalledProgramViewModel program)
            : base(TrashType.ApplicationParent, new LeftoverItemModel(program.Name, program.InstalledProgramModel.InstallLocation, false, null))
        {
            Program = program;
        }

        public IInstalledProgramViewModel Program { get; }

        public string Name
        {
            get { return Program.Name; }
        }

        public Icon Icon
        {
            get { return (Program as InstalledProgramViewModel)?.Icon; }
        }

        /// <summary>
        /// Number of leftovers found for the program.
        /// </summary>
        public int Count
        {
            get { return Children.OfType<ProgramLeftoversHierarchicalModel>().Sum(group => group.Children.Count); }
        }

        /// <summary>
        /// The program's check box: checks or unchecks every leftover of the program.
        /// </summary>
        public bool IsApplicationChecked
        {
            get { return IsChecked == true; }
            set { SetChecked(this, value); }
        }

        private static void SetChecked(ProgramLeftoversHierarchicalModel item, bool value)
        {
            item.IsChecked = value;
            foreach (ProgramLeftoversHierarchicalModel child in item.Children.OfType<ProgramLeftoversHierarchicalModel>())
            {
                SetChecked(child, value);
            }
        }
    }
}
