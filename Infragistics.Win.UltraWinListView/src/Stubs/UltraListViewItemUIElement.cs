// Stand-in for the control library's list view: its item element, written from the item container.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The element that shows one item.
    /// </summary>
    public class UltraListViewItemUIElement : UIElement
    {
        public UltraListViewItemUIElement(UIElement parent, UltraListViewItem item)
            : base(parent)
        {
            this.Item = item;
        }

        public UltraListViewItem Item { get; private set; }

        /// <summary>
        /// Reuses the element for another item.
        /// </summary>
        internal void Initialize(UltraListViewItem item)
        {
            this.Item = item;
        }
    }
}
