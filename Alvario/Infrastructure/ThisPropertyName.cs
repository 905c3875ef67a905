namespace Alvario.Infrastructure
{
    using System.Runtime.CompilerServices;

    public static class ThisPropertyName
    {
        /// <summary>
        /// The name of the property (or method) the call is written in.
        /// </summary>
        public static string GetPropertyName([CallerMemberName] string propertyName = null)
        {
            return propertyName;
        }
    }
}
