/*
 * Gives the embedded device-leftovers XML as text through one shared instance; each get reopens
 * the manifest resource stream and reads it to the end, with no caching between calls.
 */
using System.IO;
using System.Reflection;

namespace Alvario.Common.Helper
{
    /// <summary>
    /// Text resources embedded in the program.
    /// </summary>
    public class ResourcesHelper
    {
        public static ResourcesHelper Instance { get; } = new ResourcesHelper();

        /// <summary>
        /// The device-leftovers definition (Resources/DeviceLeftovers.xml).
        /// </summary>
        public string DeviceLeftoversXml
        {
            get
            {
                // Both the stream and the reader are disposed before the text is returned.
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Alvario.Common.Resources.DeviceLeftovers.xml"))
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
