/*
 * Works in two phases on one ten-item UltraListView. First it sets control-level colors and gives
 * items 1 to 3 one state each, then prints Resolve's output for items 0 to 3 and for a sub-item
 * under the Details and Icons views. Next it shrinks the control, switches between the List and
 * Icons views, forces layout and prints each item element's index and rectangle.
 */
using System;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinListView.Serialization;

namespace UltraWinListViewExample
{
    /// <summary>
    /// Builds a list view with a few items, then prints how a stored item type binds, how the
    /// items' appearances resolve and where the items are laid out in two views (the multi-column
    /// List view wraps at the bottom; the Icons view stops past it).
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            Type type = new Binder().BindToType("Infragistics.Win.UltraWinListView.v5.3, Version=5.3.20053.1000, Culture=neutral, PublicKeyToken=null", "Infragistics.Win.UltraWinListView.UltraListViewItem");
            Console.WriteLine("Stored item type binds to: {0}", type.AssemblyQualifiedName);

            UltraListView listView = new UltraListView();
            listView.Size = new Size(300, 200);
            listView.ItemSettings.HotTrackingAppearance.ForeColor = Color.Red;
            listView.ItemSettings.SelectedAppearance.BackColor = Color.Navy;
            listView.Appearance.ForeColor = Color.DarkGreen;
            listView.Appearance.BackColor = Color.Yellow;
            for (int i = 0; i < 10; i++)
                listView.VisibleItems.Add(new UltraListViewItem());
            // Item 0 gets no setting of its own and is the baseline for items 1 (selected), 2
            // (hot-tracked) and 3 (own fore color).
            listView.VisibleItems[1].IsSelected = true;
            listView.VisibleItems[2].IsHotTracking = true;
            listView.VisibleItems[3].Appearance.ForeColor = Color.Purple;
            // The sub-item hangs off the selected item 1 and a new column, and it resolves through
            // its own ResolveAppearance.
            UltraListViewSubItem subItem = new UltraListViewSubItem(listView.VisibleItems[1], new UltraListViewSubItemColumn());

            foreach (UltraListViewStyle view in new[] { UltraListViewStyle.Details, UltraListViewStyle.Icons })
            {
                // The view is set before resolving, so the same items are resolved again under
                // each view.
                listView.View = view;
                Console.WriteLine("{0} view:", view);
                for (int i = 0; i < 4; i++)
                    Console.WriteLine("  item {0}: {1}", i, Resolve(listView.VisibleItems[i], null));
                Console.WriteLine("  sub-item of item 1: {0}", Resolve(null, subItem));
            }

            // At 100 pixels high, one 80-pixel item plus 8 pixels of spacing fits in a column, but
            // a second one (80 + 8 + 80 = 168) does not, so the ten items must wrap or run past
            // the bottom.
            listView.Size = new Size(300, 100);
            listView.ItemSettingsResolved.IsMultiColumnList = true;
            listView.ItemSettingsResolved.ItemSizeIconic = new Size(100, 80);
            listView.ItemSettingsResolved.Spacing = new Size(10, 8);
            foreach (UltraListViewStyle view in new[] { UltraListViewStyle.List, UltraListViewStyle.Icons })
            {
                listView.View = view;
                // Layout is forced after each view change so that the rectangles read below belong
                // to the view just set.
                listView.UIElement.LayoutChildElements();
                Console.WriteLine("{0} view layout in {1}:", view, listView.ClientRectangle);
                foreach (UltraListViewItemUIElement element in listView.UIElement.ChildElements[0].ChildElements)
                    Console.WriteLine("  item {0} at {1}", element.Item.VisibleIndex, element.Rect);
            }
        }

        /// <summary>
        /// A non-null item wins and subItem is then ignored; otherwise subItem must be non-null.
        /// Either overload fills data by reference for the flags in requested.
        /// </summary>
        private static string Resolve(UltraListViewItem item, UltraListViewSubItem subItem)
        {
            AppearanceData data = new AppearanceData();
            AppearancePropFlags requested = AppearancePropFlags.ForeColor | AppearancePropFlags.BackColor | AppearancePropFlags.FontUnderline | AppearancePropFlags.TextHAlign | AppearancePropFlags.TextVAlign;
            if (item != null)
                item.ResolveAppearance(ref data, ref requested);
            else
                subItem.ResolveAppearance(ref data, ref requested);
            return String.Format("fore {0}, back {1}, underline {2}, text {3}/{4}", data.ForeColor.Name, data.BackColor.Name, data.FontData.Underline, data.TextHAlign, data.TextVAlign);
        }
    }
}
