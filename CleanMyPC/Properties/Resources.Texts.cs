namespace CleanMyPC.Properties
{
    /// <summary>
    /// Fixed texts of the program.
    /// </summary>
    internal partial class Resources
    {
        /// <summary>
        /// The open-source libraries the program uses, shown in the help window.
        /// </summary>
        public const string OpenSourceLibary =
            "Unity (Apache License 2.0)\r\n" +
            "log4net (Apache License 2.0)\r\n" +
            "Json.NET (MIT License)\r\n" +
            "SharpZipLib (MIT License)\r\n" +
            "System.Data.SQLite (Public Domain)";
    }
}
