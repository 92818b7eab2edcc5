// Stand-in for the tree control (Infragistics.Win.UltraWinTree), for the program's own code to run.
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// One row of the tree: left images, the appearance's image, then the text. A hidden node
    /// hides its children too.
    /// </summary>
    public class UltraTreeNode
    {
        internal TreeNodesCollection parentCollection;
        private TreeNodesCollection nodes;
        private List<Image> leftImages = new List<Image>();
        private Override nodeOverride = new Override();
        private string text = string.Empty;
        private bool expanded;
        private bool visible = true;

        public UltraTreeNode()
        {
            this.nodes = new TreeNodesCollection(null, this);
        }

        public string Text
        {
            get { return this.text; }
            set
            {
                this.text = value;
                Changed();
            }
        }

        public object Tag { get; set; }

        public bool Expanded
        {
            get { return this.expanded; }
            set
            {
                this.expanded = value;
                Changed();
            }
        }

        public bool Visible
        {
            get { return this.visible; }
            set
            {
                this.visible = value;
                Changed();
            }
        }

        /// <summary>
        /// One node of the tree is selected at a time; a node outside a tree can't be.
        /// </summary>
        public bool Selected
        {
            get { return Tree != null && Tree.SelectedNode == this; }
            set
            {
                if (Tree != null)
                    Tree.Select(this, value);
            }
        }

        public List<Image> LeftImages
        {
            get { return this.leftImages; }
        }

        public Override Override
        {
            get { return this.nodeOverride; }
        }

        public TreeNodesCollection Nodes
        {
            get { return this.nodes; }
        }

        public UltraTreeNode Parent
        {
            get { return this.parentCollection != null ? this.parentCollection.Owner : null; }
        }

        public int Index
        {
            get { return this.parentCollection != null ? this.parentCollection.IndexOf(this) : -1; }
        }

        /// <summary>
        /// The row below this one, or null on the last row or when this node isn't shown.
        /// </summary>
        public UltraTreeNode NextVisibleNode
        {
            get { return Tree != null ? Tree.RowNeighbour(this, 1) : null; }
        }

        public UltraTreeNode PrevVisibleNode
        {
            get { return Tree != null ? Tree.RowNeighbour(this, -1) : null; }
        }

        internal UltraTree Tree
        {
            get { return this.parentCollection != null ? this.parentCollection.Tree : null; }
        }

        internal int Level
        {
            get { return Parent != null ? Parent.Level + 1 : 0; }
        }

        public void BringIntoView()
        {
            if (Tree != null)
                Tree.BringIntoView(this);
        }

        public void Remove()
        {
            if (this.parentCollection != null)
                this.parentCollection.Remove(this);
        }

        /// <summary>
        /// Moves the node into nodes, just before the node now at index (at the end when index is
        /// past the last node), as the settings' Reposition moves players and groups.
        /// </summary>
        public void Reposition(TreeNodesCollection nodes, int index)
        {
            UltraTreeNode before = index < nodes.Count ? nodes[index] : null;
            if (before == this)
                return;
            Remove();
            nodes.Insert(before != null ? before.Index : nodes.Count, this);
        }

        /// <summary>
        /// The appearances that apply, first wins: the node's own override, then its level's; in
        /// each the expanded appearance comes first while the node is expanded.
        /// </summary>
        internal List<Appearance> Appearances(Override levelOverride)
        {
            List<Appearance> appearances = new List<Appearance>();
            foreach (Override o in new Override[] { this.nodeOverride, levelOverride })
                if (o != null)
                {
                    if (this.expanded && o.expandedNodeAppearance != null)
                        appearances.Add(o.expandedNodeAppearance);
                    if (o.nodeAppearance != null)
                        appearances.Add(o.nodeAppearance);
                }
            return appearances;
        }

        private void Changed()
        {
            if (Tree != null)
                Tree.Invalidate();
        }
    }
}
