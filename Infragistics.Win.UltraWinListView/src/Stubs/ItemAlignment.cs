// Stand-in for the control library's list view: its item alignment, written from the item container.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// How iconic views fill: TopToBottom in rows that follow one another down, LeftToRight in
    /// columns that follow one another across.
    /// </summary>
    public enum ItemAlignment
    {
        TopToBottom,
        LeftToRight
    }
}
