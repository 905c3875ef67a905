using System.IO;
using System.Reflection;

namespace Alvario.FrameworkService
{
    /// <summary>
    /// Paths of the folders shipped beside the program.
    /// </summary>
    public static class ToolPath
    {
        /// <summary>
        /// The named folder beside the executable, ending in a separator, so a file name can be
        /// appended directly.
        /// </summary>
        public static string ExecPath(string folder)
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), folder) + Path.DirectorySeparatorChar;
        }
    }
}
