// Stand-in for the tree control (Infragistics.Win.UltraWinTree), for the program's own code to run.
namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// Whether nodes show an expansion indicator; this tree draws none, so only double-click
    /// expands and collapses.
    /// </summary>
    public enum ShowExpansionIndicator
    {
        Default,
        Never
    }
}
