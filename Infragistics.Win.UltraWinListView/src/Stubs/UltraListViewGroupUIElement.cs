// Stand-in for the control library's list view: its group element, written from the item container.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The element that shows one group; an item container inside it lays out the group's items.
    /// </summary>
    public class UltraListViewGroupUIElement : UIElement
    {
        public UltraListViewGroupUIElement(UIElement parent, UltraListViewGroup group)
            : base(parent)
        {
            this.Group = group;
        }

        public UltraListViewGroup Group { get; private set; }
    }
}
