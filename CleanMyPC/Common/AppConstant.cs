namespace CleanMyPC.Common
{
    public static class AppConstant
    {
        /// <summary>
        /// The program's icon, given to its windows on Windows 8 and later.
        /// </summary>
        public const string AppIconUri = "pack://application:,,,/Resources/Icons/Alvario.ico";
    }
}
