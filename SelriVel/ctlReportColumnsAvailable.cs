using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using PrisaTia;

namespace SelriVel
{
	/// <summary>
	/// Tree of the columns available for a report, shown under "All" and under their groups.
	/// </summary>
	public class ctlReportColumnsAvailable : System.Windows.Forms.UserControl
	{
		#region other members.
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private ReportColumnCollection m_oReportColumns;
		private System.Windows.Forms.TreeNode m_oAllNode;

		/// <summary>
		/// Maps the FieldID to a TreeNode Hashtable.If a column is available to 2 different trees, there may be 2 nodes
		/// in the Hashtable.
		/// </summary>
		private System.Collections.Hashtable m_oNodesHashedByColumnID = new System.Collections.Hashtable();
		private System.Collections.Hashtable m_oNodeForGroup = new System.Collections.Hashtable();
		#endregion

		#region Constructor
		public ctlReportColumnsAvailable()
		{
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Every column gets two nodes, one under "All" and a clone under its group. Both are kept
		/// under its FieldID so that later code can reach every node of one column.
		/// </summary>
		public void Requery(ReportColumnCollection reportColumns)
		{
			// display it hierarchically.
			m_oReportColumns = reportColumns;
			// sorted by column name for the root folder.
			ArrayList oRootNodes = new ArrayList();
			Hashtable oGroups = new Hashtable();

			// Display all columns under the root for the time being.
			m_oNodesHashedByColumnID.Clear();
			foreach(ReportColumn oColumn in reportColumns)
			{
				m_oNodesHashedByColumnID[oColumn.FieldID] = new ArrayList();
				TreeNode oNode = new TreeNode(oColumn.Caption, (int) TVNodeImageEnum.Column, (int) TVNodeImageEnum.Column);
				oNode.Tag = oColumn;
				((ArrayList)m_oNodesHashedByColumnID[oColumn.FieldID]).Add(oNode);
				this.InsertNodeAlphabetically(oRootNodes, oNode);
				if (!oGroups.Contains(oColumn.Group))
				{
					// If not already in the collection, add a TreeNode for this group.
					oGroups[oColumn.Group] = new ArrayList();
				}
				// A TreeNode can belong to only one parent, so the group copy must be a clone and
				// not the same node.
				TreeNode oGroupNode = (TreeNode) oNode.Clone();
				((ArrayList) oGroups[oColumn.Group]).Add(oGroupNode);
				((ArrayList) m_oNodesHashedByColumnID[oColumn.FieldID]).Add(oGroupNode);
			}
			m_oNodeForGroup.Clear();
			treeView1.Nodes.Clear();
			m_oAllNode = new TreeNode("All", (int) TVNodeImageEnum.ClosedFolder, (int) TVNodeImageEnum.OpenFolder, (TreeNode[]) oRootNodes.ToArray(typeof(TreeNode)));
			treeView1.Nodes.Add(m_oAllNode);
			// display the groups.
			foreach (System.String sGroup in reportColumns.Groups)
			{
				// Assumes every group in reportColumns.Groups has at least one column; otherwise
				// oGroups holds nothing for it and the cast returns null.
				ArrayList oNodeChildren = (ArrayList) oGroups[sGroup];
				TreeNode oGroupNode = new TreeNode(sGroup,
					(int) TVNodeImageEnum.ClosedFolder,
					(int) TVNodeImageEnum.OpenFolder,
					(TreeNode[]) oNodeChildren.ToArray(typeof(TreeNode)));
				treeView1.Nodes.Add(oGroupNode);
				m_oNodeForGroup[sGroup] = oGroupNode;
			}
		}

		private void InsertColumn(ReportColumn column)
		{
			WelleFen.Debug.AssertIfNull(column, "column");
			// Each insert also appends to the FieldID entry of m_oNodesHashedByColumnID, so that
			// entry must already exist, as Requery creates it.
			InsertNodeAlphabetically(m_oAllNode, column);
			// find the place to put it in the tree.
			TreeNode oGroupNode = (TreeNode) m_oNodeForGroup[column.Group];
			// The column's group must already have a node, which only groups listed at the last
			// Requery have.
			WelleFen.Debug.AssertIfNull(oGroupNode, "oGroupNode", "group", column.Group);
			InsertNodeAlphabetically(oGroupNode, column);
		}

		public bool IsColumnSelected()
		{
			TreeNode oSelectedNode = this.treeView1.SelectedNode;
			// Folder nodes have a null Tag, so selecting them does not count as a column.
			return oSelectedNode != null && oSelectedNode.Tag != null;
		}

		public ReportColumn GetSelectedColumn()
		{
			TreeNode oSelectedNode = this.treeView1.SelectedNode;
			WelleFen.Debug.AssertIfNull(oSelectedNode, "oSelectedNode");
			ReportColumn oColumn = (ReportColumn) oSelectedNode.Tag;
			WelleFen.Debug.AssertIfNull(oColumn, "oColumn");
			return oColumn;
		}

		/// <summary>
		/// Inserts the column into the specified position and adds it to the hashed object,
		/// so when drag and drop is called, no questions will be asked.
		/// </summary>
		/// <param name="parentNode"></param>
		/// <param name="column"></param>
		private void InsertNodeAlphabetically(TreeNode parentNode, ReportColumn column)
		{
			// The loop stops at the first sibling whose text sorts at or after the caption, so a
			// new caption lands before any equal one. For example, "B" goes between "A" and "C".
			TreeNode oNode = parentNode.FirstNode;
			while (oNode != null)
			{
				// Comparison uses String.CompareTo, which follows the current culture.
				if (oNode.Text.CompareTo(column.Caption) >= 0)
				{
					// stop here
					break;
				}
				oNode = oNode.NextNode;
			}
			TreeNode oNewNode = new TreeNode(column.Caption, (int) TVNodeImageEnum.Column, (int) TVNodeImageEnum.Column);
			oNewNode.Tag = column;
			if (oNode == null)
			{
				parentNode.Nodes.Add(oNewNode);
			}
			else
			{
				parentNode.Nodes.Insert(oNode.Index, oNewNode);
			}
			((ArrayList) m_oNodesHashedByColumnID[column.FieldID]).Add(oNewNode);
		}

		/// <summary>
		/// Inserts the node into the array in an alphabetical location. 
		/// </summary>
		/// <param name="nodes"></param>
		/// <param name="node"></param>
		private void InsertNodeAlphabetically(ArrayList nodes, TreeNode node)
		{
			int i = 0;
			for (i = 0; i < nodes.Count; i++)
			{
				TreeNode oCon = (TreeNode) nodes[i];
				// The same rule as the tree version: the node goes before the first entry equal to
				// or greater than it, so the list stays sorted.
				if (oCon.Text.CompareTo(node.Text) >= 0)
				{
					break;
				}
			}
			if (i >= nodes.Count)
			{
				nodes.Add(node);
			}
			else
			{
				nodes.Insert(i, node);
			}
		}

		private void treeView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A drag that started in this tree is refused. Any other drop of a report column is
			// reported as Move, which tells the source list to delete its item.
			if (!m_fDragging && e.Data.GetDataPresent(typeof(ReportColumn)))
			{				
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}

		}

		/// <summary>
		/// Aids in dragging and dropping.
		/// </summary>
		private bool m_fDragging = false;

		private void treeView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// hint as to what node is selected.
			TreeNode oTreeNode = (TreeNode) e.Item;
			// The node is selected first so that the selection events fire before the drag begins.
			this.treeView1.SelectedNode = oTreeNode;
			ReportColumn oColumn = oTreeNode.Tag as ReportColumn;
			if (oColumn != null) // some tree nodes are just for grouping.
			{
				m_fDragging = true;
				// The tree only offers Copy, so the available list never loses a node to a drop.
				DoDragDrop(oColumn, DragDropEffects.Copy);
				m_fDragging = false;
			}
		}

		private void treeView1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		}

		#region Event ColumnSelected
		/// <summary>
		/// This event fires when users select a column. The sender is this object.
		/// 
		/// If this list is selected, the corresponding entry in the selected list has to be deselected.
		/// </summary>
		public event EventHandler SelectedColumn;

		/// <summary>
		/// This event fires when the user selects the empty header. The sender is this object.
		/// 
		/// To keep things simple, this object should just de-select the the corresponding item in the other list
		/// also do nothing else.
		/// </summary>
		public event EventHandler SelectedNoColumn;

		#endregion

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node == null || e.Node.Tag == null)
			{
				// notify the event handler that no column is selected.
				if (SelectedNoColumn != null)
				{
					SelectedNoColumn(this, new EventArgs());
				}
			}
			else
			{
				if (SelectedColumn != null)
				{
					SelectedColumn(this, new EventArgs());
				}
			}
		}

		/// <summary>
		///  Pass on a message. This should be handled at a higher level
		///  as notify adding columns.
		/// </summary>
		public event EventHandler RequestSelectColumn;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
				
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctlReportColumnsAvailable));
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.AllowDrop = true;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.FullRowSelect = true;
			this.treeView1.HideSelection = false;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(320, 320);
			this.treeView1.TabIndex = 0;
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
			this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
			this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(19, 19);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255)));
			// 
			// ctlReportColumnsAvailable
			// 
			this.Controls.Add(this.treeView1);
			this.Name = "ctlReportColumnsAvailable";
			this.Size = new System.Drawing.Size(320, 320);
			this.ResumeLayout(false);

		}
		#region Enums
		/// <summary>
		/// Icons
		/// </summary>
		private enum TVNodeImageEnum
		{
			/// <summary>
			/// The order of these values must match the order of the images in imageList1, because
			/// they are used as image indexes.
			/// </summary>
			ClosedFolder,
			OpenFolder,
			Column
		}
		#endregion

		private void treeView1_DoubleClick(object sender, System.EventArgs e)
		{
			TreeNode oNode = this.treeView1.SelectedNode;
			// When double clicked, check if there's any item being selected in
			// the treeview, if yes, then notify the event handler.
			if (oNode != null && RequestSelectColumn != null && oNode.Tag != null)
			{
				RequestSelectColumn(this, new EventArgs());
			}
		}
	}
}
