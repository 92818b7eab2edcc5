// Stand-in for the control library's list view: its scroll manager, written from the item container.
using System.Drawing;

namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// How far the items are scrolled, in pixels.
    /// </summary>
    public class ScrollManager
    {
        public Point ScrollPosition { get; set; }
    }
}
