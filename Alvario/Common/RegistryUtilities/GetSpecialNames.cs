using System;

namespace Alvario.Common.RegistryUtilities
{
    /// <summary>
    /// Names the registry values a property is read from, in reading order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class GetSpecialNames : Attribute
    {
        public GetSpecialNames(params string[] values)
        {
            Values = values;
        }

        public string[] Values { get; private set; }
    }
}
