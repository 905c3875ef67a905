namespace CleanMyPC.View
{
    using Alvario.Infrastructure.Base;

    /// <summary>
    /// Interaction logic for HelpView.xaml
    /// </summary>
    public partial class HelpView : CleanMyPcWindowBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpView"/> class.
        /// </summary>
        public HelpView()
        {
            // Builds the tabs, support buttons and OK button from the XAML; no data context is set
            // here.
            InitializeComponent();
        }
    }
}
