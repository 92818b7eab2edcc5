// Stand-in for the control library's list view: its Details view settings, written from the appearance manager.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// Settings of the Details view.
    /// </summary>
    public class ViewSettingsDetails
    {
        private Appearance subItemAppearance;

        public bool FullRowSelect { get; set; }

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
