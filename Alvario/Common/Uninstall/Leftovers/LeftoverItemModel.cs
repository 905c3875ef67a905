/*
 * Holds one leftover item as four values set once in the constructor; the getter-only properties
 * can't change afterwards.
 */
using Alvario.Infrastructure.Uninstall.Leftovers;

namespace Alvario.Common.Uninstall.Leftovers
{
    /// <summary>
    /// A leftover file, folder, registry key or registry value.
    /// </summary>
    public class LeftoverItemModel : ILeftoverItemModel
    {
        /// <summary>
        /// Stores each argument as given: nothing is checked, so null or empty strings reach the
        /// properties.
        /// </summary>
        public LeftoverItemModel(string id, string path, bool isFromTrace, string valueName)
        {
            Id = id;
            Path = path;
            IsFromTrace = isFromTrace;
            ValueName = valueName;
        }

        public string Id { get; }

        public string Path { get; }

        public bool IsFromTrace { get; }

        public string ValueName { get; }
    }
}
