using System.Windows.Controls;

namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// The program's text button.
    /// </summary>
    public class ColoredButton : Button
    {
    }
}
