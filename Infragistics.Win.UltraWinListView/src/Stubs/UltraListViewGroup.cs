// Stand-in for the control library's list view: its group, written from the item container.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// A group of items shown under one heading.
    /// </summary>
    public class UltraListViewGroup
    {
        public UltraListViewGroup(UltraListView listView)
        {
            this.VisibleItems = new VisibleItemsCollection(listView);
        }

        public VisibleItemsCollection VisibleItems { get; private set; }
    }
}
