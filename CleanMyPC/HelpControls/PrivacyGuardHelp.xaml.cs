using System.Windows.Controls;

namespace CleanMyPC.HelpControls
{
    /// <summary>
    /// The privacy guard screen's help text.
    /// </summary>
    public partial class PrivacyGuardHelp : UserControl
    {
        public PrivacyGuardHelp()
        {
            InitializeComponent();
        }
    }
}
