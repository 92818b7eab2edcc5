/*
 * Checks where the list view places item elements in each view style. Each test builds a control
 * of a given size, runs layout and compares the child counts and rectangles. Each icon rectangle
 * is its 100x80 slot shrunk by the 10x8 spacing and offset by half of it, giving 90x72 at (5,4). A
 * slot or row that starts past the visible edge gets no element.
 */
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using Xunit;

namespace UltraWinListView.Tests
{
    public class ItemContainerLayoutTests
    {
        /// <summary>
        /// A list view of the given view and size with item slots of 100x80 (spacing 10x8) in
        /// iconic views and rows of 16 pixels in list views.
        /// </summary>
        private static UltraListView ListView(UltraListViewStyle view, int width, int height, int items)
        {
            UltraListView listView = new UltraListView();
            listView.View = view;
            listView.Size = new Size(width, height);
            listView.ItemSettingsResolved.ItemSizeIconic = new Size(100, 80);
            listView.ItemSettingsResolved.Spacing = new Size(10, 8);
            for (int i = 0; i < items; i++)
                listView.VisibleItems.Add(new UltraListViewItem());
            return listView;
        }

        /// <summary>
        /// Runs layout and returns the children of the control element's first child, which the
        /// tests index as item elements in layout order.
        /// </summary>
        private static UIElementsCollection Layout(UltraListView listView)
        {
            listView.UIElement.LayoutChildElements();
            return listView.UIElement.ChildElements[0].ChildElements;
        }

        private static int Index(UIElement element)
        {
            // Throws InvalidCastException for a non-item element. The visible index shows which
            // item was placed first.
            return ((UltraListViewItemUIElement)element).Item.VisibleIndex;
        }

        [Fact]
        public void IconsFillRowsWithSpacingAndStopPastTheBottom()
        {
            UIElementsCollection elements = Layout(ListView(UltraListViewStyle.Icons, 300, 200, 10));

            // At 300 wide, 3 slots fit per row. Rows start at 0, 80 and 160, and the next would
            // start at 240, past 200, so 3 rows give 9.
            Assert.Equal(9, elements.Count);
            Assert.Equal(new Rectangle(5, 4, 90, 72), elements[0].Rect);
            Assert.Equal(new Rectangle(5, 84, 90, 72), elements[3].Rect);
            Assert.Equal(new Rectangle(205, 164, 90, 72), elements[8].Rect);
        }

        [Fact]
        public void LeftToRightIconsFillColumnsAndStopPastTheRight()
        {
            UltraListView listView = ListView(UltraListViewStyle.Thumbnails, 250, 200, 10);
            listView.ItemSettingsResolved.Alignment = ItemAlignment.LeftToRight;

            UIElementsCollection elements = Layout(listView);

            // A column holds only whole slots, so 2 of 80 fit in 200. Columns start at 0, 100 and
            // 200, all before 250, so 3 columns give 6.
            Assert.Equal(6, elements.Count);
            Assert.Equal(new Rectangle(5, 84, 90, 72), elements[1].Rect);
            Assert.Equal(new Rectangle(105, 4, 90, 72), elements[2].Rect);
        }

        [Fact]
        public void ScrolledIconsStartAtTheFirstVisibleRowPartlyHidden()
        {
            UltraListView listView = ListView(UltraListViewStyle.Tiles, 300, 200, 10);
            listView.ScrollManager.ScrollPosition = new Point(0, 100);

            UIElementsCollection elements = Layout(listView);

            // Scrolling to 100 makes row 1 (100/80) the first row, holding items 3 to 5. Its top
            // is 80-100+4 = -16.
            Assert.Equal(3, Index(elements[0]));
            Assert.Equal(new Rectangle(5, -16, 90, 72), elements[0].Rect);
        }

        [Fact]
        public void DetailsRowsSpanTheFullRowAndStopPastTheBottom()
        {
            UltraListView listView = ListView(UltraListViewStyle.Details, 300, 100, 10);
            listView.ViewSettingsDetails.FullRowSelect = true;

            UIElementsCollection elements = Layout(listView);

            // Rows of 16 start at 0 through 96, all before 100, so there are 7, each as wide as
            // the control.
            Assert.Equal(7, elements.Count);
            Assert.Equal(new Rectangle(0, 96, 300, 16), elements[6].Rect);
        }

        [Fact]
        public void MultiColumnListWrapsAtTheBottomAndStopsPastTheRight()
        {
            UltraListView listView = ListView(UltraListViewStyle.List, 300, 100, 20);
            listView.ItemSettingsResolved.IsMultiColumnList = true;
            listView.ItemSettingsResolved.ColumnWidthList = 120;

            UIElementsCollection elements = Layout(listView);

            // A column holds 6 whole rows of 16 in 100, so item 5 ends the first column at y 80.
            // Columns at 0, 120 and 240 start before 300, giving 18.
            Assert.Equal(18, elements.Count);
            Assert.Equal(new Rectangle(0, 80, 120, 16), elements[5].Rect);
            Assert.Equal(new Rectangle(120, 0, 120, 16), elements[6].Rect);
        }

        [Fact]
        public void GroupScrolledAboveTheControlSkipsItsHiddenRows()
        {
            UltraListView listView = ListView(UltraListViewStyle.List, 300, 100, 0);
            listView.Metrics.ItemHeightList = 20;
            UltraListViewGroup group = new UltraListViewGroup(listView);
            for (int i = 0; i < 10; i++)
                group.VisibleItems.Add(new UltraListViewItem());
            UIElement groupElement = new UltraListViewGroupUIElement(listView.UIElement, group);
            UIElement container = new UltraListViewItemContainerUIElement(groupElement);
            container.Rect = new Rectangle(0, -45, 300, 200);

            container.LayoutChildElements();

            // With the container 45 above the control, rows 0 and 1 end above 0 and are skipped.
            // Rows from -5 to 95 start before the control's 100, so 6 remain.
            Assert.Equal(6, container.ChildElements.Count);
            Assert.Same(group.VisibleItems[2], ((UltraListViewItemUIElement)container.ChildElements[0]).Item);
            Assert.Equal(-5, container.ChildElements[0].Rect.Y);
        }
    }
}
