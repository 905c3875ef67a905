/*
 * Reads installed-program entries from a registry key. Each subkey is opened and turned into an
 * AppInfo by reflection, filling every property marked with GetSpecialNames from the registry
 * values named in that attribute. Entries that fail the Name check are dropped, and any exception
 * stops the scan, returning what was gathered so far.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;

namespace Alvario.Common.RegistryUtilities
{
    public class RegistryReader
    {
        public RegistryReader()
        {
            
        }

        public List<AppInfo> SearchUninstallersInRegistry(RegistryKey registryKey)
        {
            var result = new List<AppInfo>();

            try
            {
                // A null key gives an empty list.
                if (registryKey != null)
                {
                    registryKey.GetSubKeyNames().ForEach(subKeyName =>
                    {
                        using (var item = registryKey.OpenSubKey(subKeyName))
                        {
                            var appInfo = SetProperty(item);

                            if (!appInfo.Name.IsNull())
                                result.Add(appInfo);
                        }
                    });
                }
            }
            catch (Exception ex)
            {                
            }

            return result;
            
        }

        /// <summary>
        /// An AppInfo passed in is filled in place; only a new one gets KeyNameRegistry set from
        /// the subkey's path.
        /// </summary>
        private AppInfo SetProperty(RegistryKey item, AppInfo pinfo = null)
        {
            if (pinfo == null)
            {
                pinfo = new AppInfo()
                {
                    KeyNameRegistry = item.Name,
                };
            }
               
            PropertyInfo[] propsInfo = pinfo.GetType().GetProperties();

            for (int i = 0; i < propsInfo.Length; i++)
            {
                PropertyInfo prop = propsInfo[i];                             
                                               
                prop.GetCustomAttributes(typeof(GetSpecialNames), true).ForEach(attr =>
                {

                    var attrValues = attr as GetSpecialNames;

                    if (attrValues != null)
                    {
                        // Names are tried in turn and each non-blank value overwrites the last, so
                        // with names A and B both present, B's value is kept.
                        attrValues.Values.ForEach(name =>
                        {
                            var value = GetProperty(item, name);

                            if (value != null)
                            {
                                if (!string.IsNullOrWhiteSpace(value.ToString()))
                                {
                                    // Values are stored through ToString, so numeric registry
                                    // values become decimal text.
                                    prop.SetValue(pinfo, value.ToString(), null);
                                }
                            }
                        });
                    }
                });
            }

            return pinfo;
        }

        private object GetProperty(RegistryKey item, string property)
        {
            // RegistryKey.GetValue yields null for a missing name, and such names are skipped.
            return item.GetValue(property);
        }
    }
}
