// Stand-in for the control library's list view: its metrics, written from the item container.
using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The sizes of the list view's items and where scrolling puts them; the list view hands out
    /// this one object as its Metrics, GroupMetrics and ItemMetrics.
    /// </summary>
    public class UltraListViewMetrics
    {
        private UltraListView listView;

        internal UltraListViewMetrics(UltraListView listView)
        {
            this.listView = listView;
            this.ItemHeightList = 16;
        }

        /// <summary>
        /// The height of a row in the List and Details views.
        /// </summary>
        public int ItemHeightList { get; set; }

        public Size GetContainerSizeList(VisibleItemsCollection items)
        {
            return new Size(this.listView.ItemSettingsResolved.ColumnWidthList, items.Count * this.ItemHeightList);
        }

        public Size GetContainerSizeIconic(VisibleItemsCollection items)
        {
            int extent, perLine;
            this.GetLine(out extent, out perLine);
            Size slot = this.listView.ItemSettingsResolved.GetItemSizeIconic(false);
            int lines = (items.Count + perLine - 1) / perLine;

            if (this.listView.ItemSettingsResolved.Alignment == ItemAlignment.TopToBottom)
                return new Size(perLine * slot.Width, lines * slot.Height);
            return new Size(lines * slot.Width, perLine * slot.Height);
        }

        /// <summary>
        /// The stand-in draws no group headers, so includeHeader changes nothing.
        /// </summary>
        public Size GetGroupSizeIconic(UltraListViewGroup group, bool includeHeader)
        {
            return this.GetContainerSizeIconic(group.VisibleItems);
        }

        /// <summary>
        /// The item that starts the line of items at the scroll coordinate, or null past the last
        /// one; startPointOffset is where that line starts relative to the coordinate (0 or less).
        /// </summary>
        public object GetFirstVisibleGroupOrItem(int scrollCoordinate, out int startPointOffset)
        {
            int extent, perLine;
            this.GetLine(out extent, out perLine);
            int line = scrollCoordinate / extent;
            int index = line * perLine;

            startPointOffset = line * extent - scrollCoordinate;
            return index < this.listView.VisibleItems.Count ? this.listView.VisibleItems[index] : null;
        }

        /// <summary>
        /// The size of one line of items along the scroll direction (a row, or a column of the
        /// multi-column list and of LeftToRight iconic views) and how many items fill a line in the
        /// control's client area.
        /// </summary>
        private void GetLine(out int extent, out int perLine)
        {
            ItemSettingsResolved settings = this.listView.ItemSettingsResolved;
            Size client = this.listView.ClientSize;
            Size slot = settings.GetItemSizeIconic(false);

            switch (this.listView.View)
            {
                case UltraListViewStyle.Icons:
                case UltraListViewStyle.Tiles:
                case UltraListViewStyle.Thumbnails:
                    bool rows = settings.Alignment == ItemAlignment.TopToBottom;
                    extent = rows ? slot.Height : slot.Width;
                    perLine = rows ? client.Width / Math.Max(1, slot.Width) : client.Height / Math.Max(1, slot.Height);
                    break;
                default:
                    extent = settings.IsMultiColumnList ? settings.ColumnWidthList : this.ItemHeightList;
                    perLine = settings.IsMultiColumnList ? client.Height / this.ItemHeightList : 1;
                    break;
            }
            perLine = Math.Max(1, perLine);
        }
    }
}
