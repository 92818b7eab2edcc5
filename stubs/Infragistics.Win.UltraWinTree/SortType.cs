// Stand-in for the tree control (Infragistics.Win.UltraWinTree), for the program's own code to run.
namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// How a node level orders its nodes.
    /// </summary>
    public enum SortType
    {
        None,
        Ascending
    }
}
