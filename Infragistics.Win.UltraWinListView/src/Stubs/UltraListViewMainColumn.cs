// Stand-in for the control library's list view: its main column, written from the appearance manager.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The column of the items themselves, with their column appearance.
    /// </summary>
    public class UltraListViewMainColumn
    {
        private Appearance itemAppearance;

        public Appearance ItemAppearance
        {
            get { return this.itemAppearance ?? (this.itemAppearance = new Appearance()); }
        }

        public bool HasItemAppearance
        {
            get { return this.itemAppearance != null; }
        }
    }
}
