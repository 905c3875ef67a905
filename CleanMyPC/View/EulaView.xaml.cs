namespace CleanMyPC.View
{
    using Alvario.Infrastructure.Base;

    /// <summary>
    /// Interaction logic for EulaView.xaml
    /// </summary>
    public partial class EulaView : CleanMyPcWindowBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EulaView"/> class.
        /// </summary>
        public EulaView()
        {
            // Builds the print and close buttons from the XAML; this constructor sets no data
            // context of its own.
            InitializeComponent();       
        }
    }
}
