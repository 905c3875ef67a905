using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Alvario.Common.RegistryUtilities;
using Microsoft.Win32;

namespace SearchHelper.StartupManager
{
    /// <summary>
    /// The entries of every startup section. Setting an element's IsEnabled turns it on or off:
    /// off deletes the registry value or the startup folder's shortcut and keeps the element in
    /// an XML file, on writes it back through StartupElement.Create.
    /// </summary>
    public class StartupList
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<StartupElement>));
        private readonly string _disabledFile;

        /// <param name="disabledFile">The XML file that keeps the entries turned off.</param>
        public StartupList(string disabledFile)
        {
            _disabledFile = disabledFile;
            Elements = new List<StartupElement>();
        }

        public List<StartupElement> Elements { get; private set; }

        /// <summary>
        /// Reads every section again, followed by the entries turned off.
        /// </summary>
        public void Refresh()
        {
            var elements = new List<StartupElement>();
            for (var section = StartupSection.HKLMRun; section < StartupSection.SpecialCount; section++)
            {
                elements.AddRange(Read(section));
            }

            if (File.Exists(_disabledFile))
            {
                using (Stream stream = File.OpenRead(_disabledFile))
                {
                    elements.AddRange((List<StartupElement>)Serializer.Deserialize(stream));
                }
            }

            foreach (StartupElement element in elements)
            {
                element.IsEnabledChanged += OnIsEnabledChanged;
            }
            Elements = elements;
        }

        /// <summary>
        /// The entries of one section as they are now, all enabled.
        /// </summary>
        public static List<StartupElement> Read(StartupSection section)
        {
            var found = new List<StartupElement>();
            var probe = new StartupElement { Section = section };
            if (probe.IsRegistryElement)
            {
                using (RegistryKey key = probe.GetKey())
                {
                    if (key == null)
                    {
                        return found;
                    }
                    foreach (string name in key.GetValueNames())
                    {
                        string arguments;
                        string path = RegistryHelper.SplitCommandLine(Convert.ToString(key.GetValue(name)), out arguments);
                        found.Add(new StartupElement { Section = section, FilePath = path, Value = name, Arguments = arguments, IsEnabled = true });
                    }
                }
            }
            else if (Directory.Exists(probe.SectionString))
            {
                foreach (string link in Directory.GetFiles(probe.SectionString, "*.lnk"))
                {
                    string arguments;
                    string path = ReadShortcut(link, out arguments);
                    found.Add(new StartupElement { Section = section, FilePath = path, Value = Path.GetFileName(link), Arguments = arguments, IsEnabled = true });
                }
            }
            return found;
        }

        private void OnIsEnabledChanged(object sender, EventArgs e)
        {
            var element = (StartupElement)sender;
            if (element.IsEnabled)
            {
                element.Create();
                if (!IsWritten(element))
                {
                    // Writing it back failed (an empty command, a Run key that is gone): the
                    // entry stays off and stays in the file.
                    element.IsEnabled = false;
                    return;
                }
            }
            else if (element.IsRegistryElement)
            {
                using (RegistryKey key = element.GetKey())
                {
                    if (key != null)
                    {
                        key.DeleteValue(element.Value, false);
                    }
                }
            }
            else if (element.Section >= StartupSection.StartUp)
            {
                File.Delete(Path.Combine(element.SectionString, element.Value));
            }

            Directory.CreateDirectory(Path.GetDirectoryName(_disabledFile));
            using (Stream stream = File.Create(_disabledFile))
            {
                Serializer.Serialize(stream, Elements.Where(item => !item.IsEnabled).ToList());
            }
        }

        /// <summary>
        /// Whether the entry's registry value or startup shortcut is there.
        /// </summary>
        private static bool IsWritten(StartupElement element)
        {
            if (!element.IsRegistryElement)
            {
                return element.Section >= StartupSection.StartUp && element.Section < StartupSection.SpecialCount
                    && File.Exists(Path.Combine(element.SectionString, element.Value));
            }
            using (RegistryKey key = element.GetKey())
            {
                return key != null && key.GetValue(element.Value) != null;
            }
        }

        /// <summary>
        /// The target and arguments of a shell link; the link itself when it cannot be read.
        /// </summary>
        private static string ReadShortcut(string link, out string arguments)
        {
            arguments = string.Empty;
            try
            {
                dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell", true));
                dynamic shortcut = shell.CreateShortcut(link);
                arguments = shortcut.Arguments;
                return shortcut.TargetPath;
            }
            catch (Exception)
            {
                return link;
            }
        }
    }
}
