// Stand-in for the control library's list view: its sub-item, written from the appearance manager.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The value of an item in one sub-item column.
    /// </summary>
    public class UltraListViewSubItem : UltraListViewItemBase
    {
        public UltraListViewSubItem(UltraListViewItem item, UltraListViewSubItemColumn column)
        {
            this.Item = item;
            this.Column = column;
        }

        public UltraListViewItem Item { get; private set; }

        public UltraListViewSubItemColumn Column { get; private set; }

        /// <summary>
        /// Resolves the requested properties of the sub-item's text as the list view draws it in
        /// its item's current states.
        /// </summary>
        public void ResolveAppearance(ref AppearanceData appData, ref AppearancePropFlags requestedProps)
        {
            this.Item.listView.AppearanceManager.ResolveSubItemAppearanceHelper(this, ref appData, ref requestedProps, this.Item.GetItemState(true), ItemAppearanceResolutionContext.TextArea);
        }
    }
}
