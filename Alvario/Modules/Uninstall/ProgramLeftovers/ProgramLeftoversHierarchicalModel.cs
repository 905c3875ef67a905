using System;
using System.Collections.Generic;
using System.Linq;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Infrastructure.Uninstall.Leftovers;

namespace Alvario.Modules.Uninstall.ProgramLeftovers
{
    /// <summary>
    /// A leftover of a program in the leftovers tree: a group (Explorer, RegistryTrash) whose
    /// Children are the files and folders, or keys and values, found for it, or one such item.
    /// New items are checked.
    /// </summary>
    public class ProgramLeftoversHierarchicalModel : ILeftoverItemHierarchicalModel
    {
        public ProgramLeftoversHierarchicalModel(TrashType trashType, ILeftoverItemModel id)
        {
            TrashType = trashType;
            Id = id;
            IsChecked = true;
            Children = new List<ILeftoverItemHierarchicalModel>();
        }

        public TrashType TrashType { get; }

        public ILeftoverItemModel Id { get; }

        public bool? IsChecked { get; set; }

        public List<ILeftoverItemHierarchicalModel> Children { get; }

        /// <summary>
        /// Children come first, so a folder's files are removed before the folder.
        /// </summary>
        public void RemoveLeftover(Action<ILeftoverItemHierarchicalModel> removeAction)
        {
            foreach (var child in Children.ToList())
            {
                child.RemoveLeftover(removeAction);
            }

            removeAction(this);
        }
    }
}
