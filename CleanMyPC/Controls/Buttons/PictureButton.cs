using System.Windows.Controls;

namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// The program's picture button.
    /// </summary>
    public class PictureButton : Button
    {
    }
}
