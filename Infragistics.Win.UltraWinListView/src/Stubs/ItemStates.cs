// Stand-in for the control library's list view: an item's states, written from the appearance manager.
using System;

namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The states that select an item's state-specific appearances.
    /// </summary>
    [Flags]
    internal enum ItemStates
    {
        None = 0,
        InEditMode = 1,
        HotTracking = 2,
        Active = 4,
        Selected = 8
    }
}
