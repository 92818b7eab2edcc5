// Stand-in for the tree control (Infragistics.Win.UltraWinTree), for the program's own code to run.
namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// The tree's column settings, as the designer code sets them.
    /// </summary>
    public class ColumnSettings
    {
        public UltraTreeColumnSet RootColumnSet { get; set; }
    }
}
