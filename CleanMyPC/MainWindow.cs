using System.Windows;
using Common;
using SearchHelper;

namespace CleanMyPC
{
    /// <summary>
    /// The program's main window as the older screens name it. Minimal form for the licence
    /// windows: the window they open over and centre on (Current, set by the window that is the
    /// main one), its left panel and content widths, and the junk cleaner's result tree.
    /// </summary>
    public partial class MainWindow : Window
    {
        public static MainWindow Current { get; protected set; }

        /// <summary>
        /// The root of the junk cleaner's results.
        /// </summary>
        public ResultInfo MyComputer
        {
            get { return ScannerMasterClass.Instance.MyComputer; }
        }

        /// <summary>
        /// The width of the left menu; the window has none of its own.
        /// </summary>
        public virtual double GetLeftPanelWidth()
        {
            return 0;
        }

        /// <summary>
        /// The width of the content right of the left menu.
        /// </summary>
        public virtual double GetControlWidth()
        {
            return ActualWidth - GetLeftPanelWidth();
        }
    }
}
