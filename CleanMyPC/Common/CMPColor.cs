namespace CleanMyPC.Common
{
    /// <summary>
    /// The program's colours, as brush texts.
    /// </summary>
    public static class CMPColor
    {
        public const string ElementBounds = "#FFABADB3";

        public const string BlueText = "#FF1F6FB5";

        public const string RedText = "#FFD9261C";
    }
}
