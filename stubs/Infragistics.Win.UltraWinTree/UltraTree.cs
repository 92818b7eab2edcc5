// Stand-in for the tree control (Infragistics.Win.UltraWinTree), for the program's own code to run.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// A tree that paints its shown nodes itself, one row each, indented by level. A mouse press
    /// selects and activates the node under it, dragging it raises SelectionDragStart, and a
    /// double-click expands or collapses it.
    /// </summary>
    public class UltraTree : Control, ISupportInitialize
    {
        private const int Indent = 16;
        private TreeNodesCollection nodes;
        private List<Override> nodeLevelOverrides = new List<Override>();
        private ColumnSettings columnSettings = new ColumnSettings();
        private VScrollBar scrollBar = new VScrollBar();
        private UltraTreeNode activeNode;
        private UltraTreeNode selectedNode;
        private UltraTreeNode pressedNode;
        private Point pressedPoint;
        private int topRow;

        public event EventHandler SelectionDragStart;

        public UltraTree()
        {
            this.nodes = new TreeNodesCollection(this, null);
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = SystemColors.Window;
            this.scrollBar.Dock = DockStyle.Right;
            this.scrollBar.Visible = false;
            this.scrollBar.Scroll += delegate(object sender, ScrollEventArgs e)
            {
                this.topRow = e.NewValue;
                Invalidate();
            };
            Controls.Add(this.scrollBar);
            HideSelection = true;
        }

        public TreeNodesCollection Nodes
        {
            get { return this.nodes; }
        }

        /// <summary>
        /// The override at index n applies to the nodes n levels below the root.
        /// </summary>
        public List<Override> NodeLevelOverrides
        {
            get { return this.nodeLevelOverrides; }
        }

        public ColumnSettings ColumnSettings
        {
            get { return this.columnSettings; }
        }

        /// <summary>
        /// Setting a node scrolls it into view. A node taken out of the tree stops being active.
        /// </summary>
        public UltraTreeNode ActiveNode
        {
            get { return this.activeNode; }
            set
            {
                this.activeNode = value;
                if (value != null)
                    BringIntoView(value);
                Invalidate();
            }
        }

        /// <summary>
        /// True hides the selection while the tree has no focus.
        /// </summary>
        public bool HideSelection { get; set; }

        /// <summary>
        /// No connecting lines are drawn; kept for the designer code.
        /// </summary>
        public bool ShowLines { get; set; }

        /// <summary>
        /// ShowRootLines is only stored and never read here, whereas the real tree uses it to draw
        /// the lines that join its root nodes.
        /// </summary>
        public bool ShowRootLines { get; set; }

        internal UltraTreeNode SelectedNode
        {
            get { return this.selectedNode; }
        }

        private int RowHeight
        {
            get { return Math.Max(Font.Height, 16) + 2; }
        }

        private int ShownRows
        {
            get { return Math.Max(1, ClientSize.Height / RowHeight); }
        }

        public UltraTreeNode GetNodeFromPoint(Point point)
        {
            return GetNodeFromPoint(point.X, point.Y);
        }

        /// <summary>
        /// The node on the row at y, whatever x is; null below the last row.
        /// </summary>
        public UltraTreeNode GetNodeFromPoint(int x, int y)
        {
            List<UltraTreeNode> rows = Rows();
            int row = this.topRow + y / RowHeight;
            return y >= 0 && row < rows.Count ? rows[row] : null;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal bool IsSorted(int level)
        {
            return level < this.nodeLevelOverrides.Count && this.nodeLevelOverrides[level].Sort == SortType.Ascending;
        }

        internal void Select(UltraTreeNode node, bool selected)
        {
            if (selected)
                this.selectedNode = node;
            else if (this.selectedNode == node)
                this.selectedNode = null;
            Invalidate();
        }

        internal void NodesChanged()
        {
            if (this.activeNode != null && this.activeNode.Tree != this)
                this.activeNode = null;
            if (this.selectedNode != null && this.selectedNode.Tree != this)
                this.selectedNode = null;
            Invalidate();
        }

        internal UltraTreeNode RowNeighbour(UltraTreeNode node, int offset)
        {
            List<UltraTreeNode> rows = Rows();
            int row = rows.IndexOf(node);
            return row >= 0 && row + offset >= 0 && row + offset < rows.Count ? rows[row + offset] : null;
        }

        internal void BringIntoView(UltraTreeNode node)
        {
            int row = Rows().IndexOf(node);
            if (row >= 0 && row < this.topRow)
                this.topRow = row;
            else if (row >= this.topRow + ShownRows)
                this.topRow = row - ShownRows + 1;
            Invalidate();
        }

        /// <summary>
        /// The shown nodes in display order: visible nodes, and the children of expanded ones.
        /// </summary>
        private List<UltraTreeNode> Rows()
        {
            List<UltraTreeNode> rows = new List<UltraTreeNode>();
            AddRows(this.nodes, rows);
            return rows;
        }

        private static void AddRows(TreeNodesCollection nodes, List<UltraTreeNode> rows)
        {
            foreach (UltraTreeNode node in nodes)
                if (node.Visible)
                {
                    rows.Add(node);
                    if (node.Expanded)
                        AddRows(node.Nodes, rows);
                }
        }

        /// <summary>
        /// Keeps the top row in range and the scroll bar shown only while rows don't fit.
        /// </summary>
        private void UpdateScrollBar(int rowCount)
        {
            bool needed = rowCount > ShownRows;
            this.topRow = needed ? Math.Max(0, Math.Min(this.topRow, rowCount - ShownRows)) : 0;
            this.scrollBar.Visible = needed;
            if (needed)
            {
                this.scrollBar.Value = 0;
                this.scrollBar.Maximum = rowCount - 1;
                this.scrollBar.LargeChange = ShownRows;
                this.scrollBar.Value = this.topRow;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            List<UltraTreeNode> rows = Rows();
            UpdateScrollBar(rows.Count);
            int rowHeight = RowHeight;
            int imageSize = rowHeight - 2;
            using (Font boldFont = new Font(Font, FontStyle.Bold))
                for (int row = this.topRow, y = 0; row < rows.Count && y < ClientSize.Height; row++, y += rowHeight)
                {
                    UltraTreeNode node = rows[row];
                    Override levelOverride = node.Level < this.nodeLevelOverrides.Count ?
                        this.nodeLevelOverrides[node.Level] : null;
                    int x = 2 + node.Level * Indent;
                    foreach (Image leftImage in node.LeftImages)
                    {
                        e.Graphics.DrawImage(leftImage, x, y + 1, imageSize, imageSize);
                        x += imageSize + 2;
                    }
                    Image image = null;
                    Color color = Color.Empty;
                    DefaultableBoolean bold = DefaultableBoolean.Default;
                    foreach (Appearance appearance in node.Appearances(levelOverride))
                    {
                        if (image == null)
                            image = appearance.Image;
                        if (color.IsEmpty)
                            color = appearance.ForeColor;
                        if (bold == DefaultableBoolean.Default)
                            bold = appearance.FontData.Bold;
                    }
                    if (image != null)
                        e.Graphics.DrawImage(image, x, y + 1, imageSize, imageSize);
                    if (image != null || node.Override.ReserveImageSpace == DefaultableBoolean.True ||
                        (levelOverride != null && levelOverride.ReserveImageSpace == DefaultableBoolean.True))
                        x += imageSize + 2;
                    Font font = bold == DefaultableBoolean.True ? boldFont : Font;
                    Rectangle textBounds = new Rectangle(new Point(x, y),
                        new Size(TextRenderer.MeasureText(node.Text, font).Width, rowHeight));
                    if (node == this.selectedNode && (Focused || !HideSelection))
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, textBounds);
                        color = SystemColors.HighlightText;
                    }
                    TextRenderer.DrawText(e.Graphics, node.Text, font, textBounds, color.IsEmpty ? ForeColor : color,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                    if (node == this.activeNode && Focused)
                        ControlPaint.DrawFocusRectangle(e.Graphics, textBounds);
                }
        }

        /// <summary>
        /// Only the mouse selects and activates nodes in this stub, since it handles no keys,
        /// whereas the real tree also moves the active node with the arrow keys.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            UltraTreeNode node = GetNodeFromPoint(e.X, e.Y);
            if (node != null)
            {
                node.Selected = true;
                ActiveNode = node;
            }
            this.pressedNode = e.Button == MouseButtons.Left ? node : null;
            this.pressedPoint = e.Location;
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Moving a pressed node farther than the system drag size starts a drag, once per press.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.pressedNode != null && e.Button == MouseButtons.Left &&
                (Math.Abs(e.X - this.pressedPoint.X) > SystemInformation.DragSize.Width / 2 ||
                Math.Abs(e.Y - this.pressedPoint.Y) > SystemInformation.DragSize.Height / 2))
            {
                this.pressedNode = null;
                if (SelectionDragStart != null)
                    SelectionDragStart(this, EventArgs.Empty);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.pressedNode = null;
            base.OnMouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            UltraTreeNode node = GetNodeFromPoint(e.X, e.Y);
            if (node != null && e.Button == MouseButtons.Left)
                node.Expanded = !node.Expanded;
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            this.topRow = Math.Max(0, Math.Min(this.topRow - e.Delta / 40, Rows().Count - ShownRows));
            Invalidate();
            base.OnMouseWheel(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            base.OnLostFocus(e);
        }
    }
}
