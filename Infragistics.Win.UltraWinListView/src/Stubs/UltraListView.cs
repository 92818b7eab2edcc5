// Stand-in for the control library's list view: the control, written from the appearance manager and the item container.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The list view: its items, settings and metrics, the appearance manager its items resolve
    /// their appearances through, and the element tree that lays the items out.
    /// </summary>
    public class UltraListView : Control
    {
        private Appearance appearance;
        private UltraListViewUIElement uiElement;

        public UltraListView()
        {
            this.AppearanceManager = new UltraListViewItemAppearanceManager(this);
            this.VisibleItems = new VisibleItemsCollection(this);
            this.ItemSettings = new UltraListViewItemSettings();
            this.ItemSettingsResolved = new ItemSettingsResolved(this);
            this.ViewSettingsDetails = new ViewSettingsDetails();
            this.ViewSettingsTiles = new ViewSettingsTiles();
            this.MainColumn = new UltraListViewMainColumn();
            this.Metrics = new UltraListViewMetrics(this);
            this.ScrollManager = new ScrollManager();
            this.uiElement = new UltraListViewUIElement(this);
        }

        internal UltraListViewItemAppearanceManager AppearanceManager { get; private set; }

        public UltraListViewStyle View { get; set; }

        public VisibleItemsCollection VisibleItems { get; private set; }

        public UltraListViewItemSettings ItemSettings { get; private set; }

        public ItemSettingsResolved ItemSettingsResolved { get; private set; }

        public ViewSettingsDetails ViewSettingsDetails { get; private set; }

        public ViewSettingsTiles ViewSettingsTiles { get; private set; }

        public UltraListViewMainColumn MainColumn { get; private set; }

        public UltraListViewMetrics Metrics { get; private set; }

        public UltraListViewMetrics GroupMetrics
        {
            get { return this.Metrics; }
        }

        public UltraListViewMetrics ItemMetrics
        {
            get { return this.Metrics; }
        }

        public ScrollManager ScrollManager { get; private set; }

        /// <summary>
        /// The control's own appearance, made when first asked for.
        /// </summary>
        public Appearance Appearance
        {
            get { return this.appearance ?? (this.appearance = new Appearance()); }
        }

        public bool HasAppearance
        {
            get { return this.appearance != null; }
        }

        /// <summary>
        /// The top element; it covers the client area.
        /// </summary>
        public UIElement UIElement
        {
            get { return this.uiElement; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.uiElement.Rect = this.ClientRectangle;
        }
    }
}
