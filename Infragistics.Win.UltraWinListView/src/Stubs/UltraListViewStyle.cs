// Stand-in for the control library's list view: its views, written from the appearance manager and the item container.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// How the list view shows its items.
    /// </summary>
    public enum UltraListViewStyle
    {
        Details,
        List,
        Icons,
        Tiles,
        Thumbnails
    }
}
