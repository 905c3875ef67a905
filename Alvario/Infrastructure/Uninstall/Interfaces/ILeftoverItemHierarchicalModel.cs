using System;
using Alvario.Infrastructure.Uninstall.Leftovers;

namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    /// <summary>
    /// A leftover in the tree of a program's leftovers: a group (Explorer, RegistryTrash) or a
    /// file, folder, registry key or value under it.
    /// </summary>
    public interface ILeftoverItemHierarchicalModel
    {
        TrashType TrashType { get; }

        ILeftoverItemModel Id { get; }

        bool? IsChecked { get; set; }

        /// <summary>
        /// Calls removeAction for every item below this one, children before their parent, and
        /// then for this item.
        /// </summary>
        void RemoveLeftover(Action<ILeftoverItemHierarchicalModel> removeAction);
    }
}
