// Stand-in for the AdvancedDataGridView library (a DataGridView with nested rows). Each node is a row of
// the grid; a child row is placed under its parent and indented in the tree column. All nodes stay
// expanded: the stand-in draws no expand/collapse glyphs and no node images.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AdvancedDataGridView
{
    public class TreeGridView : DataGridView
    {
        public TreeGridView()
        {
            Nodes = new TreeGridNodeCollection(this, null);
        }

        public TreeGridNodeCollection Nodes { get; private set; }

        public ImageList ImageList { get; set; }
    }

    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        public Image DefaultNodeImage { get; set; }
    }

    public class TreeGridNode : DataGridViewRow
    {
        internal int Level;

        public TreeGridNode()
        {
            Nodes = new TreeGridNodeCollection(null, this);
        }

        public TreeGridNodeCollection Nodes { get; private set; }

        public int ImageIndex { get; set; }

        internal int LastRowIndex
        {
            get { return Nodes.Count == 0 ? Index : Nodes[Nodes.Count - 1].LastRowIndex; }
        }
    }

    public class TreeGridNodeCollection
    {
        private readonly TreeGridView grid;
        private readonly TreeGridNode owner;
        private readonly List<TreeGridNode> nodes = new List<TreeGridNode>();

        internal TreeGridNodeCollection(TreeGridView grid, TreeGridNode owner)
        {
            this.grid = grid;
            this.owner = owner;
        }

        public int Count { get { return nodes.Count; } }

        public TreeGridNode this[int index] { get { return nodes[index]; } }

        public TreeGridNode Add(params object[] values)
        {
            TreeGridView view = grid ?? (TreeGridView)owner.DataGridView;
            TreeGridNode node = new TreeGridNode();
            node.CreateCells(view);
            node.SetValues(values);
            int rowIndex = owner == null ? view.Rows.Count : owner.LastRowIndex + 1;
            view.Rows.Insert(rowIndex, node);
            node.Level = owner == null ? 0 : owner.Level + 1;
            foreach (DataGridViewColumn column in view.Columns)
            {
                if (column is TreeGridColumn)
                    view.Rows[rowIndex].Cells[column.Index].Style.Padding = new Padding(node.Level * 16, 0, 0, 0);
            }
            nodes.Add(node);
            return (TreeGridNode)view.Rows[rowIndex]; // Mono's grid may hold its own copy of the inserted row
        }

        public void Clear()
        {
            foreach (TreeGridNode node in nodes)
            {
                node.Nodes.Clear();
                if (node.DataGridView != null)
                    node.DataGridView.Rows.Remove(node);
            }
            nodes.Clear();
        }
    }
}
