/*
 * Lets the user tick employees in a checked list, one by one, all at once, or by group. A group is
 * a manager, department, division, shift or location chosen from a drop-down tree, and Check then
 * ticks that group's members. Either Init overload stores the connection and calls MyInit, which
 * fills the tree and the list. Each top-level node's Tag holds a delegate that lists the group's
 * employees, and each child's Tag holds the group key. Employees are matched by display text
 * throughout, and any check change raises DirtyRaised.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using WellaRia;
using WelleFen;

namespace ZenlaBex
{
	public class ctlEmployeeChoose : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button btnCheck;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TreeView treeView1;
		protected System.Windows.Forms.GroupBox groupAdvanced;
		private System.Windows.Forms.Button button2;
		private System.Data.SqlClient.SqlConnection m_oConnection;
		private System.Windows.Forms.TextBox dropdownTree;
		/// <summary>
		/// This is set by MyInit, so GetEmployees, GetCheckedEmployeeIDs and the hide-inactive
		/// handler must run after Init.
		/// </summary>
		private EmployeeListItem[] m_oEmployeesArray;
		private System.Windows.Forms.Button btnChkAllEmp;
		private System.Windows.Forms.Button btnChkClearAllEmp;
		private System.Windows.Forms.CheckBox chkHideInactive;
		private System.Windows.Forms.CheckedListBox clbEmployees;
		
		#region delegates and events
		public event System.EventHandler DirtyRaised;	
		#endregion	
		#region public members
		public bool TreeViewVisible
		{
			set{ treeView1.Visible = value; }
		}
		#endregion
		#region public methods
		public EmployeeListItem[] GetEmployees()
		{
			return m_oEmployeesArray; 
		}
		/// <summary>
		/// Keys are found by matching each employee's Text against the checked entries. Two
		/// employees with the same name are both returned if that name is checked, and hidden
		/// inactive employees are never returned.
		/// </summary>
		public ArrayList GetCheckedEmployeeIDs()
		{
			ArrayList employeeIDs = new ArrayList();
			foreach(EmployeeListItem each in m_oEmployeesArray)
			{
				if (clbEmployees.CheckedItems.Contains(each.Text))
				{
					employeeIDs.Add(each.Key); 
				}
			}
			return employeeIDs;
		}
		#endregion
		#region protected and privates
		#region private variables
		protected bool dirty = false;
		private System.ComponentModel.Container components = null;
		#endregion

		#region private constructor and basic methods
		public ctlEmployeeChoose()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.btnCheck = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupAdvanced = new System.Windows.Forms.GroupBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.btnChkAllEmp = new System.Windows.Forms.Button();
            this.btnChkClearAllEmp = new System.Windows.Forms.Button();
            this.chkHideInactive = new System.Windows.Forms.CheckBox();
            this.clbEmployees = new System.Windows.Forms.CheckedListBox();
            this.button2 = new System.Windows.Forms.Button();
            this.dropdownTree = new System.Windows.Forms.TextBox();
            this.groupAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCheck
            // 
            this.btnCheck.Location = new System.Drawing.Point(8, 32);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(96, 24);
            this.btnCheck.TabIndex = 1;
            this.btnCheck.Text = "Check";
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.label1.Location = new System.Drawing.Point(112, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 24);
            this.label1.TabIndex = 2;
            this.label1.Text = "employees matching";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupAdvanced
            // 
            this.groupAdvanced.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                        this.treeView1,
                                                                                        this.btnChkAllEmp,
                                                                                        this.btnChkClearAllEmp,
                                                                                        this.chkHideInactive,
                                                                                        this.clbEmployees,
                                                                                        this.button2,
                                                                                        this.dropdownTree,
                                                                                        this.btnCheck,
                                                                                        this.label1});
            this.groupAdvanced.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupAdvanced.Location = new System.Drawing.Point(8, 8);
            this.groupAdvanced.Name = "groupAdvanced";
            this.groupAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.groupAdvanced.Size = new System.Drawing.Size(416, 272);
            this.groupAdvanced.TabIndex = 0;
            this.groupAdvanced.TabStop = false;
            this.groupAdvanced.Text = "Include employees checked below...";
            this.groupAdvanced.Enter += new System.EventHandler(this.groupAdvanced_Enter);
            // 
            // treeView1
            // 
            this.treeView1.HideSelection = false;
            this.treeView1.ImageIndex = -1;
            this.treeView1.Location = new System.Drawing.Point(224, 56);
            this.treeView1.Name = "treeView1";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
                                                                                   new System.Windows.Forms.TreeNode("Manager"),
                                                                                   new System.Windows.Forms.TreeNode("Department"),
                                                                                   new System.Windows.Forms.TreeNode("Division"),
                                                                                   new System.Windows.Forms.TreeNode("Shift"),
                                                                                   new System.Windows.Forms.TreeNode("Location")});
            this.treeView1.SelectedImageIndex = -1;
            this.treeView1.Size = new System.Drawing.Size(168, 192);
            this.treeView1.TabIndex = 5;
            this.treeView1.Visible = false;
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyUp);
            // 
            // btnChkAllEmp
            // 
            this.btnChkAllEmp.Location = new System.Drawing.Point(304, 88);
            this.btnChkAllEmp.Name = "btnChkAllEmp";
            this.btnChkAllEmp.Size = new System.Drawing.Size(96, 24);
            this.btnChkAllEmp.TabIndex = 7;
            this.btnChkAllEmp.Text = "Check all";
            this.btnChkAllEmp.Click += new System.EventHandler(this.btnChkAllEmp_Click);
            // 
            // btnChkClearAllEmp
            // 
            this.btnChkClearAllEmp.Location = new System.Drawing.Point(200, 88);
            this.btnChkClearAllEmp.Name = "btnChkClearAllEmp";
            this.btnChkClearAllEmp.Size = new System.Drawing.Size(96, 24);
            this.btnChkClearAllEmp.TabIndex = 6;
            this.btnChkClearAllEmp.Text = "Clear all";
            this.btnChkClearAllEmp.Click += new System.EventHandler(this.btnChkClearAllEmp_Click);
            // 
            // chkHideInactive
            // 
            this.chkHideInactive.Location = new System.Drawing.Point(8, 96);
            this.chkHideInactive.Name = "chkHideInactive";
            this.chkHideInactive.Size = new System.Drawing.Size(168, 24);
            this.chkHideInactive.TabIndex = 8;
            this.chkHideInactive.Text = "Hide inactive employees";
            this.chkHideInactive.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // clbEmployees
            // 
            this.clbEmployees.CheckOnClick = true;
            this.clbEmployees.Location = new System.Drawing.Point(8, 120);
            this.clbEmployees.MultiColumn = true;
            this.clbEmployees.Name = "clbEmployees";
            this.clbEmployees.Size = new System.Drawing.Size(392, 139);
            this.clbEmployees.TabIndex = 9;
            this.clbEmployees.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbEmployees_ItemCheck);
            // 
            // button2
            // 
            this.button2.Font = new System.Drawing.Font("Wingdings 3", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(2)));
            this.button2.Location = new System.Drawing.Point(368, 32);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(24, 24);
            this.button2.TabIndex = 4;
            this.button2.Text = "q";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // dropdownTree
            // 
            this.dropdownTree.Location = new System.Drawing.Point(224, 32);
            this.dropdownTree.Name = "dropdownTree";
            this.dropdownTree.Size = new System.Drawing.Size(144, 20);
            this.dropdownTree.TabIndex = 3;
            this.dropdownTree.Text = "< Select one >";
            this.dropdownTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dropdownTree_MouseDown);
            this.dropdownTree.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dropdownTree_KeyPress);
            // 
            // ctlEmployeeChoose
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.groupAdvanced});
            this.Name = "ctlEmployeeChoose";
            this.Size = new System.Drawing.Size(440, 288);
            this.Click += new System.EventHandler(this.ctlAdvancedFilter_Click);
            this.groupAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion
		#endregion
		#endregion
		/// <summary>
		/// Only the connection is used here; the filter arguments are ignored, and the list starts
		/// with nothing checked.
		/// </summary>
		public void Init(SqlConnection oConnection, 
			NullableID managerID, bool noManager, 
			NullableID departmentID, 
			NullableID divisionID,
			NullableID shiftID, 
			NullableID locationID)
		{
			m_oConnection = oConnection; 

			MyInit(new ArrayList()); 
		}
		public void Init(SqlConnection oConnection, 
			ArrayList employeeIDs)
		{
			m_oConnection = oConnection;
			MyInit(employeeIDs);
		}
		protected void MyInit(ArrayList employeeIDs)
		{
			// Sorting makes list indexes differ from m_oEmployeesArray order, which is why lookups
			// go by text rather than index.
			clbEmployees.Sorted = true;

			// first populate the tree
			TreeNode oParentNode;
			// MyInit neither opens nor closes m_oConnection itself.
			IListItem[] managers = Employees.ListManagers(m_oConnection);
			
			// The indexes 0 to 4 rely on the designer's node order: Manager, Department, Division,
			// Shift, Location.
			oParentNode = treeView1.Nodes[0];

			//create a function pointer delegate
			oParentNode.Tag = new SqlConnectionIntDelegateReturnListItemsDelegate(delegate(SqlConnection c, int id) { return Employees.ListInManager(c, id, TriState.True); }); 

			foreach(IListItem manager in managers)
			{
				TreeNode child = new TreeNode(manager.Text); 
				// btnCheck_Click unboxes this key as int, so the key must be a boxed int.
				child.Tag = manager.Key; 
				oParentNode.Nodes.Add(child);
			}
			
			
			oParentNode = treeView1.Nodes[1];  
			//create a function pointer delegate
			oParentNode.Tag = new SqlConnectionIntDelegateReturnListItemsDelegate(delegate(SqlConnection c, int id) { return Employees.ListInDepartment(c, id, TriState.True); }); 
			IListItem[] depts = Departments.ListAsListItems(m_oConnection, true); 
			foreach(IListItem dept in depts)
			{
				TreeNode child = new TreeNode(dept.Text); 
				child.Tag = dept.Key; 
				oParentNode.Nodes.Add(child);
			}

			oParentNode = treeView1.Nodes[2]; 
			//create a function pointer delegate
			oParentNode.Tag = new SqlConnectionIntDelegateReturnListItemsDelegate(delegate(SqlConnection c, int id) { return Employees.ListInDivision(c, id, TriState.True); }); 
			IListItem[] divisions = Divisions.List(m_oConnection);
			foreach(IListItem division in divisions)
			{
				TreeNode child = new TreeNode(division.Text); 
				child.Tag = division.Key; 
				oParentNode.Nodes.Add(child);
			}

			oParentNode = treeView1.Nodes[3]; 
			//create a function pointer delegate
			oParentNode.Tag = new SqlConnectionIntDelegateReturnListItemsDelegate(delegate(SqlConnection c, int id) { return Employees.ListInShift(c, id, TriState.True); }); 
			IListItem[] shifts = Shifts.List(m_oConnection);               
			foreach(IListItem shift in shifts)
			{
				TreeNode child = new TreeNode(shift.Text); 
				child.Tag = shift.Key; 
				oParentNode.Nodes.Add(child);
			}

			oParentNode = treeView1.Nodes[4]; 
			//create a function pointer delegate
			oParentNode.Tag = new SqlConnectionIntDelegateReturnListItemsDelegate(delegate(SqlConnection c, int id) { return Employees.ListAtLocation(c, id, TriState.True); }); 
			IListItem[] locations = Locations.ListAsListItems(m_oConnection, true); 
			foreach(IListItem location in locations)
			{
				TreeNode child = new TreeNode(location.Text); 
				child.Tag = location.Key; 
				oParentNode.Nodes.Add(child);
			}

			clbEmployees.Items.Clear(); 
			m_oEmployeesArray = Employees.ListAsEmployeeListItems(m_oConnection);
			foreach(EmployeeListItem each in m_oEmployeesArray)
			{
				// The entry starts checked when its key is in employeeIDs; Contains compares boxed
				// values with Equals, so the key types must match.
				clbEmployees.Items.Add(each.Text, employeeIDs.Contains(each.Key)); 
			}
			treeView1.ExpandAll();
			
			treeView1.BringToFront(); 
			groupAdvanced.SendToBack();
			// Changing this from its default of false raises CheckedChanged, which removes the
			// inactive employees just added.
			chkHideInactive.Checked = true; 
		}

		protected void dropdownTree_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			DropDownTreeView();
			// Marking the key as handled swallows the typed character, so the text box only opens
			// the tree and is never edited by typing.
			e.Handled = true; 
		}

		protected void button2_Click(object sender, System.EventArgs e)
		{
			if (treeView1.Visible)
			{
				treeView1.Visible = false; 
			}
			else
			{
				DropDownTreeView();
			}
		}
		protected void DropDownTreeView()
		{
			treeView1.Visible = true; 
			treeView1.SelectedNode = treeView1.Nodes[0]; 
			treeView1.Focus(); 
		}
		protected void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeView oTree = (TreeView)sender;
			TreeNode oNode = oTree.GetNodeAt(e.X, e.Y); 
			// A null Parent means a top-level group heading, which cannot be chosen.
			if (oNode != null && oNode.Parent != null)
			{
				//ensure its a leaf
				SelectNode(oNode); 
			}
		}
		protected void treeView1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
			{
				TreeView oTree = (TreeView)sender; 
				TreeNode oNode = oTree.SelectedNode;
				if (oNode != null && oNode.Parent != null)
				{
					//ensure its a leaf
					SelectNode(oNode); 
				}
				e.Handled = true; 
			}
		}
		protected void SelectNode(TreeNode node)
		{
			// For example, parent "Department" and leaf "Sales" give "Department=Sales". This text
			// is only shown; btnCheck_Click reads treeView1.SelectedNode instead.
			dropdownTree.Text = node.Parent.Text + "=" + node.Text;
			treeView1.Visible = false; 
			btnCheck.Enabled = true; 
		}
		protected void dropdownTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			treeView1.Visible = !treeView1.Visible;
		}
		protected void ctlAdvancedFilter_Click(object sender, System.EventArgs e)
		{
			treeView1.Visible = false;
		}

		/// <summary>
		/// Hiding removes the first entry with each inactive name, so their checks are lost.
		/// Showing appends them unchecked, and the sorted list places them alphabetically.
		/// </summary>
		protected void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			//remove/add those inactive people
			foreach(EmployeeListItem each in m_oEmployeesArray)
			{
				if (!each.Active)
				{
					if (chkHideInactive.Checked)
					{
						clbEmployees.Items.Remove(each.Text); 
					}
					else
					{
						clbEmployees.Items.Add(each.Text); 
					}
				}
			}
		}

		/// <summary>
		/// This checks all employees matching the treeview by actually checking them
		/// in the checkbox list below. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btnCheck_Click(object sender, System.EventArgs e)
		{
			TreeNode leaf = treeView1.SelectedNode;
			if (leaf == null || leaf.Parent == null)
			{
				return;
			}
			// The selected node must be a leaf whose Tag is an int group key.
			int leafID = (int)leaf.Tag; 
			SqlConnectionIntDelegateReturnListItemsDelegate pFunc = (SqlConnectionIntDelegateReturnListItemsDelegate)leaf.Parent.Tag;   

			IListItem[] oEmployees = null; 

			// Open throws if the connection is already open, so it must be closed when Check is
			// pressed.
			m_oConnection.Open();
			try
			{
				oEmployees = pFunc(m_oConnection, leafID);
			}
			finally
			{
				m_oConnection.Close(); 
			}

			//enumerate the listbox for emp's
			foreach(IListItem employee in oEmployees)
			{
				// Every entry sharing the employee's name is checked. Members hidden as inactive
				// are not in the list and stay unchecked.
				for(int x=0; x < clbEmployees.Items.Count; x++)
				{
					if (employee.Text == clbEmployees.Items[x].ToString())
					{
						// Each SetItemChecked raises ItemCheck, so DirtyRaised fires once per
						// entry changed.
						clbEmployees.SetItemChecked(x, true); 
					}
				}
			}
		}

		protected void btnChkClearAllEmp_Click(object sender, System.EventArgs e)
		{
			for(int x=0; x < clbEmployees.Items.Count; x++)
			{
				clbEmployees.SetItemChecked(x, false); 
			}
		}

		protected void btnChkAllEmp_Click(object sender, System.EventArgs e)
		{
			for(int x=0; x < clbEmployees.Items.Count; x++)
			{
				clbEmployees.SetItemChecked(x, true); 
			}
		}

		/// <summary>
		/// ItemCheck fires before the new state is applied, so a DirtyRaised handler reading
		/// CheckedItems still sees the old state.
		/// </summary>
		protected void clbEmployees_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			dirty = true;
			if (DirtyRaised != null)
			{
				DirtyRaised(this, new System.EventArgs());
			}
		}
		
		protected void ctlOrganizationFilter1_DirtyRaised(object sender, System.EventArgs e)
		{
			dirty = true;
			if (DirtyRaised != null)
			{
				DirtyRaised(this, new System.EventArgs());
			}
		}

		private void groupAdvanced_Enter(object sender, System.EventArgs e)
		{
		
		}
	}
}
