namespace CleanMyPC.HelpControls
{
    using System.Windows.Controls;

    /// <summary>
    /// The uninstall screen's help text.
    /// </summary>
    public partial class UninstallHelp : UserControl
    {
        public UninstallHelp()
        {
            this.InitializeComponent();
        }
    }
}
