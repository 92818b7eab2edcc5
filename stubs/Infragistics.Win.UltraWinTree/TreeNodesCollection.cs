// Stand-in for the tree control (Infragistics.Win.UltraWinTree), for the program's own code to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// The child nodes of a node, or the tree's root nodes. A level whose override sorts keeps its
    /// nodes ordered by text whenever they are read.
    /// </summary>
    public class TreeNodesCollection : IEnumerable
    {
        private List<UltraTreeNode> nodes = new List<UltraTreeNode>();
        private UltraTree tree;
        private UltraTreeNode owner;

        internal TreeNodesCollection(UltraTree tree, UltraTreeNode owner)
        {
            this.tree = tree;
            this.owner = owner;
        }

        internal UltraTreeNode Owner
        {
            get { return this.owner; }
        }

        internal UltraTree Tree
        {
            get { return this.owner != null ? this.owner.Tree : this.tree; }
        }

        public int Count
        {
            get { return this.nodes.Count; }
        }

        public UltraTreeNode this[int index]
        {
            get
            {
                Sort();
                return this.nodes[index];
            }
        }

        /// <summary>
        /// A node that already has a parent is moved here.
        /// </summary>
        public void Add(UltraTreeNode node)
        {
            Insert(this.nodes.Count, node);
        }

        internal void Insert(int index, UltraTreeNode node)
        {
            if (node.parentCollection != null)
                node.parentCollection.Remove(node);
            this.nodes.Insert(index, node);
            node.parentCollection = this;
            Changed();
        }

        public void Remove(UltraTreeNode node)
        {
            if (this.nodes.Remove(node))
            {
                node.parentCollection = null;
                Changed();
            }
        }

        public void Clear()
        {
            foreach (UltraTreeNode node in this.nodes)
                node.parentCollection = null;
            this.nodes.Clear();
            Changed();
        }

        internal int IndexOf(UltraTreeNode node)
        {
            Sort();
            return this.nodes.IndexOf(node);
        }

        /// <summary>
        /// Enumerates a copy, so the loop body may change the tree.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            Sort();
            return this.nodes.ToArray().GetEnumerator();
        }

        private void Sort()
        {
            UltraTree tree = Tree;
            if (tree != null && tree.IsSorted(this.owner == null ? 0 : this.owner.Level + 1))
                this.nodes = this.nodes.OrderBy(node => node.Text, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        private void Changed()
        {
            UltraTree tree = Tree;
            if (tree != null)
                tree.NodesChanged();
        }
    }
}
