using System.Windows.Controls;

namespace CleanMyPC.HelpControls
{
    /// <summary>
    /// The Hibernation screen's help: the screen's help text.
    /// </summary>
    public partial class HibernationHelp : UserControl
    {
        public HibernationHelp()
        {
            InitializeComponent();
        }
    }
}
