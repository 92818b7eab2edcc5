// Stand-in for the tree control (Infragistics.Win.UltraWinTree), for the program's own code to run.
namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// A set of node columns. This tree shows each node as one line of text, so it holds nothing.
    /// </summary>
    public class UltraTreeColumnSet
    {
    }
}
