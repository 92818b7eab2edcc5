// Stand-in for the control library's list view: its control element, written from the item container.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The top element, covering the list view's client area with one item container.
    /// </summary>
    public class UltraListViewUIElement : UIElement
    {
        private UltraListView listView;

        internal UltraListViewUIElement(UltraListView listView)
            : base(null)
        {
            this.listView = listView;
        }

        public override Control Control
        {
            get { return this.listView; }
        }

        protected override void PositionChildElements()
        {
            UIElementsCollection oldElements = this.ChildElements;
            this.childElementsCollection = null;

            UIElement container = ExtractExistingElement(oldElements, typeof(UltraListViewItemContainerUIElement), true) ?? new UltraListViewItemContainerUIElement(this);
            container.Rect = this.RectInsideBorders;
            this.ChildElements.Add(container);
        }
    }
}
