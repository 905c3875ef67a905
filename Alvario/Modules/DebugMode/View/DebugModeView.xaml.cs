using System.Windows;

namespace Alvario.Modules.DebugMode.View
{
    /// <summary>
    /// The debug-mode panel; DebugModeViewModel is its DataContext.
    /// </summary>
    public partial class DebugModeView : Window
    {
        public DebugModeView()
        {
            InitializeComponent();
        }
    }
}
