using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// A picture of the program's windows (an Image).
    /// </summary>
    public class Bitmap : Image
    {
    }
}
