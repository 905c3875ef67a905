namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// The colour of a page's start (green), stop (red) and clean (blue) button.
    /// </summary>
    public enum ColoredButtonColors
    {
        Green,
        Red,
        Blue
    }
}
