// Stand-in for the control library's list view: its resolved item settings, written from the appearance manager and the item container.
using System.Drawing;

namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The item settings in force for the current view.
    /// </summary>
    public class ItemSettingsResolved
    {
        private UltraListView listView;

        internal ItemSettingsResolved(UltraListView listView)
        {
            this.listView = listView;
            this.ColumnWidthList = 100;
        }

        /// <summary>
        /// Full-row selection, which only the Details view has.
        /// </summary>
        public bool FullRowSelect
        {
            get { return this.listView.View == UltraListViewStyle.Details && this.listView.ViewSettingsDetails.FullRowSelect; }
        }

        /// <summary>
        /// The slot an item takes in iconic views, spacing included.
        /// </summary>
        public Size ItemSizeIconic { get; set; }

        public Size GetItemSizeIconic(bool excludeSpacing)
        {
            return excludeSpacing ? this.ItemSizeIconic - this.Spacing : this.ItemSizeIconic;
        }

        /// <summary>
        /// The space between neighbouring items in iconic views.
        /// </summary>
        public Size Spacing { get; set; }

        public ItemAlignment Alignment { get; set; }

        /// <summary>
        /// Whether the List view shows its items in columns that wrap at the bottom.
        /// </summary>
        public bool IsMultiColumnList { get; set; }

        public int ColumnWidthList { get; set; }

        /// <summary>
        /// The image of items that set none.
        /// </summary>
        public Image DefaultImage { get; set; }
    }
}
