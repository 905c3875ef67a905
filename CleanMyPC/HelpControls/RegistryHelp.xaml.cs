using System.Windows.Controls;

namespace CleanMyPC.HelpControls
{
    /// <summary>
    /// The Registry screen's help: the screen's help text.
    /// </summary>
    public partial class RegistryHelp : UserControl
    {
        public RegistryHelp()
        {
            InitializeComponent();
        }
    }
}
