namespace Alvario.Common.RegistryUtilities
{
    public static class StringExtensions
    {
        /// <summary>
        /// True for a null or empty string.
        /// </summary>
        public static bool IsNull(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
