// Stand-in for the tree control (Infragistics.Win.UltraWinTree), for the program's own code to run.
namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// Settings for one node or one node level. A node's own settings come before its level's.
    /// </summary>
    public class Override
    {
        internal Appearance nodeAppearance;
        internal Appearance expandedNodeAppearance;

        public Appearance NodeAppearance
        {
            get
            {
                if (this.nodeAppearance == null)
                    this.nodeAppearance = new Appearance();
                return this.nodeAppearance;
            }
            set { this.nodeAppearance = value; }
        }

        /// <summary>
        /// Used before NodeAppearance while the node is expanded.
        /// </summary>
        public Appearance ExpandedNodeAppearance
        {
            get
            {
                if (this.expandedNodeAppearance == null)
                    this.expandedNodeAppearance = new Appearance();
                return this.expandedNodeAppearance;
            }
            set { this.expandedNodeAppearance = value; }
        }

        /// <summary>
        /// True keeps the image's room before the text even when the node has no image.
        /// </summary>
        public DefaultableBoolean ReserveImageSpace { get; set; }

        public NodeDoubleClickAction NodeDoubleClickAction { get; set; }

        public ShowExpansionIndicator ShowExpansionIndicator { get; set; }

        public SortType Sort { get; set; }
    }
}
