// Stand-in for the control library's list view: its sub-item column, written from the appearance manager.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// A column of sub-items, with their column appearance.
    /// </summary>
    public class UltraListViewSubItemColumn
    {
        private Appearance subItemAppearance;

        public Appearance SubItemAppearance
        {
            get { return this.subItemAppearance ?? (this.subItemAppearance = new Appearance()); }
        }

        public bool HasSubItemAppearance
        {
            get { return this.subItemAppearance != null; }
        }
    }
}
