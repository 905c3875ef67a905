using System;

namespace CleanMyPC.Controls.ModernListView
{
    /// <summary>
    /// The row of a ModernListView a mouse button was released on.
    /// </summary>
    public class ItemMouseUpEventArgs : EventArgs
    {
        public ItemMouseUpEventArgs(ModernListViewItem item)
        {
            Item = item;
        }

        public ModernListViewItem Item { get; }
    }
}
