// Stand-in for the control library's list view: its item settings, written from the appearance manager.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The appearances every item takes: in general and in the hot-tracking, active and selected
    /// states.
    /// </summary>
    public class UltraListViewItemSettings
    {
        private Appearance appearance;
        private Appearance hotTrackingAppearance;
        private Appearance activeAppearance;
        private Appearance selectedAppearance;

        public Appearance Appearance
        {
            get { return this.appearance ?? (this.appearance = new Appearance()); }
        }

        public bool HasAppearance
        {
            get { return this.appearance != null; }
        }

        public Appearance HotTrackingAppearance
        {
            get { return this.hotTrackingAppearance ?? (this.hotTrackingAppearance = new Appearance()); }
        }

        public bool HasHotTrackingAppearance
        {
            get { return this.hotTrackingAppearance != null; }
        }

        public Appearance ActiveAppearance
        {
            get { return this.activeAppearance ?? (this.activeAppearance = new Appearance()); }
        }

        public bool HasActiveAppearance
        {
            get { return this.activeAppearance != null; }
        }

        public Appearance SelectedAppearance
        {
            get { return this.selectedAppearance ?? (this.selectedAppearance = new Appearance()); }
        }

        public bool HasSelectedAppearance
        {
            get { return this.selectedAppearance != null; }
        }
    }
}
