// Stand-in for the control library's list view: its visible items, written from the item container.
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The items shown, in order; an item added here belongs to the list view.
    /// </summary>
    public class VisibleItemsCollection : Collection<UltraListViewItem>
    {
        private UltraListView listView;

        internal VisibleItemsCollection(UltraListView listView)
        {
            this.listView = listView;
        }

        protected override void InsertItem(int index, UltraListViewItem item)
        {
            item.listView = this.listView;
            base.InsertItem(index, item);
        }
    }
}
