/*
 * Checks how UltraListView items and sub-items resolve their appearance. Each source is merged in
 * turn into one AppearanceData, and MergeData copies only the properties that are both requested
 * and set. It then clears their bits from the request, so later sources fill only what is still
 * missing and the built-in defaults come last. The tests set different values on each source and
 * read which one won, which fixes the order of the sources.
 */
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using Xunit;

namespace UltraWinListView.Tests
{
    public class AppearanceTests
    {
        /// <summary>
        /// The five appearance properties that the resolve tests request together.
        /// </summary>
        private const AppearancePropFlags AllFive = AppearancePropFlags.ForeColor | AppearancePropFlags.BackColor | AppearancePropFlags.FontUnderline | AppearancePropFlags.FontBold | AppearancePropFlags.Image;

        private static UltraListViewItem AddItem(UltraListView listView)
        {
            UltraListViewItem item = new UltraListViewItem();
            // The item is added to the control's visible items before it is resolved.
            listView.VisibleItems.Add(item);
            return item;
        }

        /// <summary>
        /// Starts from empty data and dispatches on the runtime type. The bits left in the request
        /// afterwards are discarded.
        /// </summary>
        private static AppearanceData Resolve(UltraListViewItemBase item, AppearancePropFlags requested)
        {
            AppearanceData data = new AppearanceData();
            if (item is UltraListViewSubItem)
                ((UltraListViewSubItem)item).ResolveAppearance(ref data, ref requested);
            else
                ((UltraListViewItem)item).ResolveAppearance(ref data, ref requested);
            return data;
        }

        [Fact]
        public void MergeDataCopiesOnlyRequestedSetPropertiesAndClearsTheirBits()
        {
            Appearance appearance = new Appearance();
            appearance.ForeColor = Color.Red;
            appearance.BackColor = Color.Blue;
            AppearanceData data = new AppearanceData();
            AppearancePropFlags requested = AppearancePropFlags.ForeColor | AppearancePropFlags.Image;

            // True even though only ForeColor, and not Image, is set among the requested
            // properties.
            Assert.True(appearance.HavePropertiesBeenSet(requested));
            appearance.MergeData(ref data, ref requested);

            Assert.Equal(Color.Red, data.ForeColor);
            Assert.False(data.HasPropertyBeenSet(AppearancePropFlags.BackColor));
            // ForeColor has been taken from the request, while the unset Image is still pending.
            Assert.Equal(AppearancePropFlags.Image, requested);
            Assert.False(appearance.HavePropertiesBeenSet(requested));
        }

        [Fact]
        public void ItemAppearanceResolvesThroughThePhasesInOrder()
        {
            Image own = new Bitmap(1, 1), column = new Bitmap(1, 1);
            UltraListView listView = new UltraListView();
            listView.ItemSettings.HotTrackingAppearance.ForeColor = Color.Red;
            listView.ItemSettings.ActiveAppearance.ForeColor = Color.Green;
            listView.ItemSettings.ActiveAppearance.BackColor = Color.Yellow;
            listView.ItemSettings.SelectedAppearance.BackColor = Color.Navy;
            listView.ItemSettings.SelectedAppearance.FontData.Underline = DefaultableBoolean.False;
            UltraListViewItem item = AddItem(listView);
            item.IsHotTracking = item.IsActive = item.IsSelected = true;
            item.Appearance.FontData.Underline = DefaultableBoolean.True;
            item.Appearance.Image = own;
            listView.MainColumn.ItemAppearance.Image = column;
            listView.MainColumn.ItemAppearance.FontData.Bold = DefaultableBoolean.True;
            listView.ItemSettings.Appearance.FontData.Bold = DefaultableBoolean.False;
            listView.ItemSettings.Appearance.ForeColor = Color.Blue;
            listView.Appearance.ForeColor = Color.DarkGreen;
            listView.Appearance.BackColor = Color.Pink;
            listView.Appearance.FontData.Underline = DefaultableBoolean.True;

            AppearanceData data = Resolve(item, AllFive | AppearancePropFlags.TextHAlign);
            AppearanceData plain = Resolve(AddItem(listView), AllFive | AppearancePropFlags.TextTrimming);

            // Hot-tracking red wins over active green, so hot tracking comes before active.
            Assert.Equal(Color.Red, data.ForeColor);
            // Active yellow wins over selected navy, so active comes before selected.
            Assert.Equal(Color.Yellow, data.BackColor);
            // The selected appearance's False beats the item's own True: states come before the
            // item.
            Assert.Equal(DefaultableBoolean.False, data.FontData.Underline);
            // The item's own image beats the column's.
            Assert.Same(own, data.Image);
            // The column's True beats the item settings' False, so the column comes before the
            // item settings.
            Assert.Equal(DefaultableBoolean.True, data.FontData.Bold);
            // Nothing sets the alignment, so the default of Left applies.
            Assert.Equal(HAlign.Left, data.TextHAlign);
            // The plain item: item settings before the control, which supplies no background.
            Assert.Same(column, plain.Image);
            // Blue from the item settings beats the control's dark green. Underline then comes
            // from the control.
            Assert.Equal(Color.Blue, plain.ForeColor);
            Assert.Equal(DefaultableBoolean.True, plain.FontData.Underline);
            Assert.Equal(Color.Transparent, plain.BackColor);
            // TextTrimming is set nowhere and falls back to Character.
            Assert.Equal(TextTrimming.Character, plain.TextTrimming);
        }

        [Fact]
        public void SubItemTakesItsOwnThenTheItemsStateForeColorThenTheItemThenTheColumn()
        {
            Image itemImage = new Bitmap(1, 1), columnImage = new Bitmap(1, 1);
            UltraListView listView = new UltraListView();
            listView.ViewSettingsDetails.FullRowSelect = true;
            listView.ItemSettings.SelectedAppearance.ForeColor = Color.Red;
            listView.ItemSettings.SelectedAppearance.BackColor = Color.Navy;
            UltraListViewItem item = AddItem(listView);
            item.IsSelected = true;
            item.Appearance.FontData.Underline = DefaultableBoolean.False;
            item.Appearance.FontData.Bold = DefaultableBoolean.True;
            item.Appearance.Image = itemImage;
            UltraListViewSubItem subItem = new UltraListViewSubItem(item, new UltraListViewSubItemColumn());
            subItem.Appearance.FontData.Underline = DefaultableBoolean.True;
            subItem.Column.SubItemAppearance.FontData.Bold = DefaultableBoolean.False;
            subItem.Column.SubItemAppearance.Image = columnImage;

            AppearanceData data = Resolve(subItem, AllFive);

            // The sub-item's own True beats the item's False.
            Assert.Equal(DefaultableBoolean.True, data.FontData.Underline);
            // Foreground comes from the item's selected state.
            Assert.Equal(Color.Red, data.ForeColor);
            // The selected back colour does not reach the sub-item, even with full-row select on.
            Assert.Equal(Color.Transparent, data.BackColor);
            // The item's True beats the column's False.
            Assert.Equal(DefaultableBoolean.True, data.FontData.Bold);
            // Image differs: the column's image is used rather than the item's.
            Assert.Same(columnImage, data.Image);
        }

        [Fact]
        public void DefaultsDependOnTheView()
        {
            UltraListView listView = new UltraListView();
            UltraListViewItem item = AddItem(listView);
            UltraListViewSubItem subItem = new UltraListViewSubItem(item, new UltraListViewSubItemColumn());
            AppearancePropFlags requested = AppearancePropFlags.TextHAlign | AppearancePropFlags.TextVAlign | AppearancePropFlags.ForeColor;

            AppearanceData details = Resolve(item, requested);
            listView.View = UltraListViewStyle.Icons;
            AppearanceData icons = Resolve(item, requested);
            listView.View = UltraListViewStyle.Tiles;
            AppearanceData tileSubItem = Resolve(subItem, requested);

            // The default view and a Tiles sub-item align Left/Middle, while Icons view centres
            // text at the bottom.
            Assert.Equal(new[] { HAlign.Left, HAlign.Center, HAlign.Left }, new[] { details.TextHAlign, icons.TextHAlign, tileSubItem.TextHAlign });
            Assert.Equal(new[] { VAlign.Middle, VAlign.Bottom, VAlign.Middle }, new[] { details.TextVAlign, icons.TextVAlign, tileSubItem.TextVAlign });
            Assert.Equal(SystemColors.WindowText, icons.ForeColor);
            // A Tiles sub-item defaults to grey (RGB 128, 128, 128), while an Icons item uses the
            // window text colour.
            Assert.Equal(Color.FromArgb(128, 128, 128), tileSubItem.ForeColor);
        }

        [Fact]
        public void HotTrackedAndSelectedItemsGetSystemColoursWhereNoAppearanceSetsThem()
        {
            UltraListView listView = new UltraListView();
            UltraListViewItem hot = AddItem(listView), selected = AddItem(listView);
            hot.IsHotTracking = true;
            selected.IsHotTracking = selected.IsSelected = true;
            AppearancePropFlags requested = AppearancePropFlags.ForeColor | AppearancePropFlags.BackColor | AppearancePropFlags.FontUnderline;

            AppearanceData hotData = Resolve(hot, requested);
            AppearanceData selectedData = Resolve(selected, requested);

            Assert.Equal(SystemColors.HotTrack, hotData.ForeColor);
            Assert.Equal(DefaultableBoolean.True, hotData.FontData.Underline);
            // With selection added, the selection colours win over the hot-tracking ones and the
            // hot-track underline is not applied.
            Assert.Equal(SystemColors.HighlightText, selectedData.ForeColor);
            Assert.Equal(SystemColors.Highlight, selectedData.BackColor);
            Assert.Equal(DefaultableBoolean.Default, selectedData.FontData.Underline);
        }
    }
}
