using System.Windows.Controls;

namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// The program's coloured push button (a Button).
    /// </summary>
    public class ColoredButton : Button
    {
    }
}
