// Stand-in for the control library's list view: its item, written from the appearance manager and the item container.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// An item; it belongs to the list view whose visible items it is added to.
    /// </summary>
    public class UltraListViewItem : UltraListViewItemBase
    {
        internal UltraListView listView;

        public bool IsInEditMode { get; set; }

        public bool IsHotTracking { get; set; }

        public bool IsActive { get; set; }

        public bool IsSelected { get; set; }

        public int VisibleIndex
        {
            get { return this.listView.VisibleItems.IndexOf(this); }
        }

        internal ItemStates GetItemState(bool includeEditMode)
        {
            ItemStates state = ItemStates.None;
            state |= includeEditMode && this.IsInEditMode ? ItemStates.InEditMode : 0;
            state |= this.IsHotTracking ? ItemStates.HotTracking : 0;
            state |= this.IsActive ? ItemStates.Active : 0;
            state |= this.IsSelected ? ItemStates.Selected : 0;
            return state;
        }

        /// <summary>
        /// Resolves the requested properties of the item's text area as the list view draws it in
        /// the item's current states.
        /// </summary>
        public void ResolveAppearance(ref AppearanceData appData, ref AppearancePropFlags requestedProps)
        {
            this.listView.AppearanceManager.ResolveItemAppearanceHelper(this, ref appData, ref requestedProps, this.GetItemState(true), ItemAppearanceResolutionContext.TextArea);
        }
    }
}
