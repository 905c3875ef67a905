namespace CleanMyPC.Controls
{
    /// <summary>
    /// The program's text box.
    /// </summary>
    public class TextBox : System.Windows.Controls.TextBox
    {
    }
}
