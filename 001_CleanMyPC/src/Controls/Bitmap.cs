using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The program's image element.
    /// </summary>
    public class Bitmap : Image
    {
    }
}
