// Stand-in for the tree control (Infragistics.Win.UltraWinTree), for the program's own code to run.
namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// What a double-click on a node does; this tree toggles expansion for both values.
    /// </summary>
    public enum NodeDoubleClickAction
    {
        Default,
        ToggleExpansion
    }
}
