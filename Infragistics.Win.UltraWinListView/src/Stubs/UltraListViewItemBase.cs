// Stand-in for the control library's list view: the base of items and sub-items, written from the appearance manager.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// What items and sub-items share: their own appearance, made when first asked for.
    /// </summary>
    public abstract class UltraListViewItemBase
    {
        private Appearance appearance;

        public Appearance Appearance
        {
            get { return this.appearance ?? (this.appearance = new Appearance()); }
        }

        public bool HasAppearance
        {
            get { return this.appearance != null; }
        }

        public bool IsSubItem
        {
            get { return this is UltraListViewSubItem; }
        }
    }
}
