using System.Windows.Controls;

namespace CleanMyPC.HelpControls
{
    /// <summary>
    /// The shredder screen's help text.
    /// </summary>
    public partial class QuickEraseHelp : UserControl
    {
        public QuickEraseHelp()
        {
            InitializeComponent();
        }
    }
}
