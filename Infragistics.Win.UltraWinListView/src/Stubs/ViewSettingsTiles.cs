// Stand-in for the control library's list view: its Tiles view settings, written from the appearance manager.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// Settings of the Tiles view.
    /// </summary>
    public class ViewSettingsTiles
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
