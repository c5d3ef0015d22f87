/*
 * A user control that acts like a combo box whose drop-down is a tree of employee groupings. A
 * text box and button form the 24-pixel top row, and the control grows to 216 pixels to show the
 * tree below. Init rebuilds the tree from the database and tags each leaf with a SelectedFilter,
 * keeping the previous choice when an equal filter still exists. A mouse click or Enter on a node
 * goes through SelectNode, which updates the text, collapses the tree and raises
 * SelectionChangeCommitted.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace ZenlaBex
{ 
	/// <summary>
	/// Summary description for ComboBoxListView.
	/// </summary>
	public class ctlComboBoxListView : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.TextBox dropdownTree;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds the Manager, Department, Division, Shift and Location heading nodes, so that mouse
		/// clicks on them are ignored. The All node is not added, so it stays clickable.
		/// </summary>
		private System.Collections.ArrayList m_oGroupingNodes = new System.Collections.ArrayList();
		/// <summary>
		/// The last chosen node; it is replaced, not cleared, when Init rebuilds the tree.
		/// </summary>
		private TreeNode m_oSelectedNode;

		public ctlComboBoxListView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Null before any selection, or when the chosen node has no SelectedFilter tag, as with a
		/// heading node.
		/// </summary>
		public SelectedFilter SelectedFilter
		{
			get {
				SelectedFilter s = null;
				if (m_oSelectedNode != null)
					s = m_oSelectedNode.Tag as SelectedFilter;
				return s;
			}
		}

		/// <summary>
		/// Selects only the first node whose filter equals the old one, and does so without raising
		/// the event, so rebuilding the list never looks like a user choice.
		/// </summary>
		private void MaybeSelectNode(TreeNode node, SelectedFilter oldFilter, SelectedFilter newFilter, ref bool selected)
		{
			if (!selected)
			{
				if (oldFilter != null && oldFilter.Equals(newFilter))
				{
					SelectNode(node,false);
					selected = true;
				}
			}
		}

		/// <summary> 
		/// Initializes the List.
		/// </summary>
		public void Init(SqlConnection openConnection, bool all)
		{
			// Remember the old filter
			SelectedFilter oldFilter = SelectedFilter;
			SelectedFilter newFilter;
			// The old filter was read above before the nodes are cleared; after the clear,
			// m_oSelectedNode still points at a removed node until a selection is made.
			bool selected = false;
			TreeNodeCollection root = treeView1.Nodes;
			// Reset the list of groupings
			this.m_oGroupingNodes.Clear();
			// Clear out the list	
			root.Clear();
			TreeNode group;
			if (all)
			{
				group= root.Add("All");
				// The All node carries the Active filter with ID 0 and no delegate, so choosing it
				// lists only active employees.
				newFilter = new SelectedFilter(SelectedFilterEnum.Active,null,0);
				group.Tag = newFilter;
				MaybeSelectNode(group,oldFilter,newFilter,ref selected);
			}
			group = root.Add("Manager");
			TreeNode t;
			// Each grouping repeats one pattern: leaf text comes from ListItem.Text and the filter
			// ID from Key. A manager with Key 42, for instance, gets SelectedFilter(Manager,
			// ListInManager, 42).
			ListItem[] list = Employees.ListManagers(openConnection);
			this.m_oGroupingNodes.Add(group);
			foreach (ListItem l in list)
			{
				t = group.Nodes.Add(l.Text);
				newFilter = new SelectedFilter(SelectedFilterEnum.Manager, new SqlConnectionIntDelegateReturnListItemsDelegate(Employees.ListInManager),l.Key);
				t.Tag = newFilter;
				MaybeSelectNode(t,oldFilter,newFilter,ref selected);
			}
			group = root.Add("Department");
			list = Departments.ListAsListItems(openConnection, true);
			this.m_oGroupingNodes.Add(group);
			foreach (ListItem l in list)
			{
				t = group.Nodes.Add(l.Text);
				newFilter = new SelectedFilter(SelectedFilterEnum.Department, 
                    new SqlConnectionIntDelegateReturnListItemsDelegate(Employees.ListInDepartment),l.Key);
				t.Tag = newFilter;
				MaybeSelectNode(t,oldFilter,newFilter,ref selected);
			}
			group = root.Add("Division");
			this.m_oGroupingNodes.Add(group);
			list = Divisions.List(openConnection);
			foreach (ListItem l in list)
			{
				t = group.Nodes.Add(l.Text);
				newFilter = new SelectedFilter(SelectedFilterEnum.Division, 
                    new SqlConnectionIntDelegateReturnListItemsDelegate(Employees.ListInDivision),l.Key);
				t.Tag = newFilter;
				MaybeSelectNode(t,oldFilter,newFilter,ref selected);
			}

			group = root.Add("Shift");
			this.m_oGroupingNodes.Add(group);
			list = Shifts.ListAsItems(openConnection);
			foreach (ListItem l in list)
			{
				t = group.Nodes.Add(l.Text);
				newFilter = new SelectedFilter(SelectedFilterEnum.Shift, 
                    new SqlConnectionIntDelegateReturnListItemsDelegate(Employees.ListInShift), l.Key);
				t.Tag = newFilter;
				MaybeSelectNode(t,oldFilter,newFilter,ref selected);
			}

			group = root.Add("Location");
			this.m_oGroupingNodes.Add(group);
			list = Locations.ListAsListItems(openConnection, true);
			foreach (ListItem l in list)
			{
				t = group.Nodes.Add(l.Text);
				newFilter = new SelectedFilter(SelectedFilterEnum.Location, 
                    new SqlConnectionIntDelegateReturnListItemsDelegate(Employees.ListAtLocation), l.Key);
                t.Tag = newFilter;
				MaybeSelectNode(t,oldFilter,newFilter,ref selected);
			}
			treeView1.ExpandAll();
			// Brings the tree above the button and text box. If nothing matched, root[0] is
			// chosen: the All node when all is true, otherwise the Manager heading, whose missing
			// Tag makes SelectedFilter null.
			treeView1.BringToFront();  
			// If no selection show the root node
			if (!selected && root.Count > 0)
				SelectNode(root[0],false);
		}
		#region Treeview Handling
		/// <summary>
		/// The height of 216 is the 24-pixel top row plus the 192-pixel tree. With an empty tree
		/// (before Init), Nodes[0] throws ArgumentOutOfRangeException.
		/// </summary>
		protected void DropDownTreeView()
		{
			this.Height = 216;
            treeView1.Visible = true;
            if (m_oSelectedNode == null)
                treeView1.SelectedNode = treeView1.Nodes[0];
            else
                treeView1.SelectedNode = m_oSelectedNode;
			treeView1.Focus();
		}
		#endregion
		#region Events

		/// <summary>
		/// The button toggles the drop-down: it collapses an open tree and opens a closed one.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			if (treeView1.Visible)
			{
				this.Height = 24;
				treeView1.Visible = false;
			}
			else
			{
				this.DropDownTreeView();
			}
		}
       
		/// <summary>
		/// Any key except Escape opens the tree. Marking every key handled keeps typed characters
		/// out of the text box, so its text changes only through SelectNode.
		/// </summary>
		private void dropdownTree_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar != (char)27)
			{
				this.DropDownTreeView();
			}
			e.Handled = true;
		}

		/// <summary>
		/// The toggle happens only when the tree's current node has a Tag, so clicks do nothing
		/// before Init or while a heading node is highlighted.
		/// </summary>
		private void dropdownTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeNode selected = treeView1.SelectedNode;
			object tag = selected == null ? null : selected.Tag;
			if (tag != null)
			{
				treeView1.Visible = !treeView1.Visible;
				if (treeView1.Visible)
					this.Height = 216;
				else
					this.Height = 24;
			}
		}

		#endregion

		/// <summary>
		/// Enter commits only nodes that have a parent, so the root-level All node can be chosen by
		/// mouse but not by keyboard. Escape collapses without changing the selection.
		/// </summary>
		private void treeView1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				TreeView selectedTree = (TreeView) sender;
				TreeNode selectedNode = selectedTree.SelectedNode;
				if (selectedNode != null && selectedNode.Parent != null)
				{
					SelectNode(selectedNode,true);
				}
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Escape)
			{
				treeView1.Visible = false;
				this.Height = 24;
			}
		}
		
		/// <summary>
		/// Raised only for user choices from the mouse or Enter, never from Init.
		/// </summary>
		public event EventHandler SelectionChangeCommitted;

		protected void SelectNode(TreeNode node,bool raiseEvent)
		{
			// A leaf under Department named Sales shows "Department=Sales"; a root-level node
			// shows only its own text.
			dropdownTree.Text = (node.Parent == null) ? node.Text : node.Parent.Text + "=" + node.Text;
			treeView1.Visible = false;
			this.Height = 24;
            m_oSelectedNode = node;
			if (raiseEvent)
			{
				if (this.SelectionChangeCommitted != null)
					SelectionChangeCommitted(this,new EventArgs());
			}
		}

		/// <summary>
		/// Leaving the control collapses the tree but keeps the current selection.
		/// </summary>
		private void ctlComboBoxListView_Leave(object sender, System.EventArgs e)
		{
			treeView1.Visible = false;
			this.Height = 24;
		}

		/// <summary>
		/// Hiding the control collapses it, so it reappears at its 24-pixel closed height.
		/// </summary>
		private void ctlComboBoxListView_VisibleChanged(object sender, System.EventArgs e)
		{
			if (!this.Visible)
			{
				treeView1.Visible = false;
				this.Height = 24;
			}
		}

		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeView selectedTree = (TreeView) sender;
			// Hit-tests the click position, and heading nodes are excluded by reference, so only
			// leaves and All can be committed with the mouse.
			TreeNode selectedNode = selectedTree.GetNodeAt(e.X, e.Y);
			if (selectedNode != null && !m_oGroupingNodes.Contains(selectedNode))
				SelectNode(selectedNode,true);
		}
		#region Code Generated by the Windows Form Designer
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.button2 = new System.Windows.Forms.Button();
			this.dropdownTree = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.treeView1.HideSelection = false;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(0, 24);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.ShowRootLines = false;
			this.treeView1.Size = new System.Drawing.Size(168, 192);
			this.treeView1.TabIndex = 2;
			this.treeView1.Visible = false;
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyUp);
			// 
			// button2
			// 
			this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button2.Font = new System.Drawing.Font("Wingdings 3", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(2)));
			this.button2.Location = new System.Drawing.Point(144, 0);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(24, 24);
			this.button2.TabIndex = 1;
			this.button2.Text = "q";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// dropdownTree
			// 
			this.dropdownTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dropdownTree.Name = "dropdownTree";
			this.dropdownTree.Size = new System.Drawing.Size(144, 20);
			this.dropdownTree.TabIndex = 0;
			this.dropdownTree.Text = "< Select one >";
			this.dropdownTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dropdownTree_MouseDown);
			this.dropdownTree.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dropdownTree_KeyPress);
			// 
			// ctlComboBoxListView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.treeView1,
																		  this.button2,
																		  this.dropdownTree});
			this.Name = "ctlComboBoxListView";
			this.Size = new System.Drawing.Size(168, 216);
			this.VisibleChanged += new System.EventHandler(this.ctlComboBoxListView_VisibleChanged);
			this.Leave += new System.EventHandler(this.ctlComboBoxListView_Leave);
			this.ResumeLayout(false);

		}
		#endregion
	} 
}
