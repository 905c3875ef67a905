using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;

namespace Alvario.Modules.Uninstall.InstalledProgram
{
    /// <summary>
    /// The properties read for one installed program: the values of its uninstall key, or the
    /// properties of its AppX package.
    /// </summary>
    public class AppObject
    {
        public AppObject(List<AppPropertyInfo> properties)
        {
            Properties = properties;
        }

        /// <summary>
        /// Takes every property of a Get-AppxPackage result as text; one that cannot be read is
        /// left out.
        /// </summary>
        public AppObject(PSObject package)
        {
            Properties = new List<AppPropertyInfo>();
            foreach (var property in package.Properties)
            {
                try
                {
                    Properties.Add(new AppPropertyInfo(property.Name, Convert.ToString(property.Value), "AppxPackage"));
                }
                catch
                {
                    // ignored
                }
            }
        }

        public List<AppPropertyInfo> Properties { get; }

        /// <summary>
        /// The value of the first property of that name, ignoring case; null when there is none.
        /// </summary>
        public string GetValue(string name)
        {
            var property = Properties.FirstOrDefault(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));
            return property?.Value;
        }
    }
}
