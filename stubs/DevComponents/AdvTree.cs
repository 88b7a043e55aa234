// Stand-in for DevComponents DotNetBar's AdvTree: a Windows Forms TreeView with node levels, tags,
// selection, in-place rename and their events (only the members this project calls).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.AdvTree
{
    public delegate void AdvTreeNodeEventHandler(object sender, AdvTreeNodeEventArgs e);
    public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);
    public delegate void TreeNodeMouseEventHandler(object sender, TreeNodeMouseEventArgs e);

    public class AdvTreeNodeEventArgs : EventArgs
    {
        public AdvTreeNodeEventArgs(Node node) { Node = node; }
        public Node Node { get; private set; }
    }

    /// <summary>The text cell of a node; Parent is the node that owns it.</summary>
    public class Cell
    {
        public Cell(Node parent) { Parent = parent; }
        public Node Parent { get; private set; }
    }

    public class CellEditEventArgs : EventArgs
    {
        public CellEditEventArgs(Cell cell, string newText) { Cell = cell; NewText = newText; }
        public Cell Cell { get; private set; }
        public string NewText { get; set; }
        public bool Cancel { get; set; }
    }

    public class TreeNodeMouseEventArgs : MouseEventArgs
    {
        public TreeNodeMouseEventArgs(Node node, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Node = node;
        }
        public Node Node { get; private set; }
    }

    public class NodeConnector : Component
    {
        public NodeConnector() { }
        public NodeConnector(IContainer container) { container.Add(this); }
        /// <summary>
        /// Only stored: this stub draws the plain TreeView lines, whereas DotNetBar's AdvTree
        /// paints its node connectors in this colour.
        /// </summary>
        public Color LineColor { get; set; }
    }

    /// <summary>The child nodes of a tree or a node, seen as Node.</summary>
    public class NodeCollection : IEnumerable
    {
        private readonly TreeNodeCollection nodes;

        public NodeCollection(TreeNodeCollection nodes) { this.nodes = nodes; }

        public Node this[int index] { get { return (Node)nodes[index]; } }
        public int Count { get { return nodes.Count; } }
        public int Add(Node node) { return nodes.Add(node); }
        public void Clear() { nodes.Clear(); }
        public IEnumerator GetEnumerator() { return nodes.GetEnumerator(); }
    }

    public class Node : TreeNode
    {
        public Node() { }
        public Node(string text) : base(text) { }

        public new NodeCollection Nodes { get { return new NodeCollection(base.Nodes); } }

        /// <summary>Starts an in-place rename; the tree raises BeforeCellEdit and AfterCellEdit.</summary>
        public new void BeginEdit()
        {
            if (TreeView != null)
                TreeView.LabelEdit = true;
            base.BeginEdit();
        }
    }

    public class AdvTree : TreeView
    {
        public AdvTree()
        {
            HideSelection = false;
        }

        public event AdvTreeNodeEventHandler AfterNodeSelect;
        public event CellEditEventHandler BeforeCellEdit;
        public event CellEditEventHandler AfterCellEdit;
        public event TreeNodeMouseEventHandler NodeMouseDown;
        public event TreeNodeMouseEventHandler NodeDoubleClick;

        public new NodeCollection Nodes { get { return new NodeCollection(base.Nodes); } }

        public new Node SelectedNode
        {
            get { return base.SelectedNode as Node; }
            set { base.SelectedNode = value; }
        }

        public new Node GetNodeAt(Point pt) { return base.GetNodeAt(pt) as Node; }

        public NodeConnector NodesConnector { get; set; }
        /// <summary>
        /// Only stored: nodes keep the plain TreeView look, unlike DotNetBar's AdvTree, which
        /// renders them with this style.
        /// </summary>
        public DevComponents.DotNetBar.ElementStyle NodeStyle { get; set; }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (AfterNodeSelect != null)
                AfterNodeSelect(this, new AdvTreeNodeEventArgs(e.Node as Node));
        }

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnBeforeLabelEdit(e);
            CellEditEventArgs args = new CellEditEventArgs(new Cell(e.Node as Node), e.Node.Text);
            if (BeforeCellEdit != null)
                BeforeCellEdit(this, args);
            if (args.Cancel)
            {
                e.CancelEdit = true;
                LabelEdit = false;
            }
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            LabelEdit = false;
            // A null label means the edit was abandoned: the node keeps its text.
            if (e.Label == null || e.CancelEdit)
                return;
            CellEditEventArgs args = new CellEditEventArgs(new Cell(e.Node as Node), e.Label);
            if (AfterCellEdit != null)
                AfterCellEdit(this, args);
            if (args.Cancel)
                e.CancelEdit = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Node node = GetNodeAt(e.Location);
            if (node != null && NodeMouseDown != null)
                NodeMouseDown(this, new TreeNodeMouseEventArgs(node, e));
        }

        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseDoubleClick(e);
            Node node = e.Node as Node;
            if (node != null && NodeDoubleClick != null)
                NodeDoubleClick(this, new TreeNodeMouseEventArgs(node, e));
        }
    }
}
