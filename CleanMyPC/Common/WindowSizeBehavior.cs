namespace CleanMyPC.Common
{
    /// <summary>
    /// The scale the program's windows are drawn at (1 is their designed size).
    /// </summary>
    public static class WindowSizeBehavior
    {
        public static double _scaleXY = 1.0;
    }
}
