/*
 * Maps enum members to display strings, using the member's Description attribute text when present
 * and its name otherwise, and maps such strings back to members.
 */
using System;
using System.ComponentModel;

namespace Alvario.Modules.Logging.EnumUtilsTools
{
    public static class EnumUtils
    {
        public static string stringValueOf(this Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());

            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        public static object enumValueOf(string value, Type enumType)
        {
            string[] names = Enum.GetNames(enumType);
            foreach (string name in names)
            {
                // This is an exact, case-sensitive match against each member's description or
                // name, and the first match in GetNames order is returned.
                if (stringValueOf((Enum)Enum.Parse(enumType, name)).Equals(value))
                {
                    return Enum.Parse(enumType, name);
                }
            }

            throw new System.ArgumentException("The string is not a description or value of the specified enum.");
        }
    }
}
