/*
 * Lets the user pick employees by moving rows between an "available" list and a "selected" list.
 * Init must be called first: it creates the AsyncRequery, shares its filter object with ctlFilter1
 * and starts the first load. ListAvailableEmployees runs AsyncRequery.Work on a new thread.
 * timer1_Tick then polls for completion on the UI thread and adds the results to lvAvailable in
 * chunks. Two hashtables keyed by employee Key mirror what each list holds, and the Add/Remove
 * helpers update a list and its table together. Button and drag moves raise SelectionsChanged;
 * SetEmployeeIDs does not.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using PrisaTia;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace SelriVel
{
	public class ctlEmployeesList : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ColumnHeader colName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView lvAvailable;
		private System.Windows.Forms.ListView lvSelected;
		private SelriVel.ctlFilter ctlFilter1;
		private System.Windows.Forms.Button btnSelectAll;
		private System.Windows.Forms.Button btnUnselectAll;
		private System.Windows.Forms.Button btnSelectOne;
		private System.Windows.Forms.Button btnUnselectOne;
		private System.Windows.Forms.ColumnHeader colName2;
		private System.Windows.Forms.ColumnHeader colEmpNum;
		private System.Windows.Forms.ColumnHeader colDOB;
		private System.Windows.Forms.ColumnHeader colSSN;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label3;
		private Global m_oGlobal;

		/// <summary>
		/// Employee Key to the ListViewItem now in lvSelected. timer1_Tick checks it to skip
		/// employees already selected, and GetEmployeeIDs returns its keys.
		/// </summary>
		private Hashtable m_oSelectedListViewItemsHashedByEmployeeID = new Hashtable();
		/// <summary>
		/// Employee Key to the ListViewItem now in lvAvailable. SetEmployeeIDs uses it to move
		/// items that are already loaded instead of fetching them from the database again.
		/// </summary>
		private Hashtable m_oAvailableListItemHashedByEmployeeID = new Hashtable();
		private AsyncRequery m_oAsyncRequery;
		public bool Initialized = false;
		/// <summary>
		/// Index into m_oAsyncRequery.Employees of the next record timer1_Tick will add. Zero marks
		/// the first tick of a load, which clears the available table and suspends layout.
		/// </summary>
		private int m_iAddIndex = 0;
		public ctlEmployeesList()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// ctlFilter passes this option to its criteria dialog when the link is clicked.
			ctlFilter1.AdvancedCriteriaOption = AdvancedCriteriaOptionEnum.DisableAdvancedOption;
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
			m_oAsyncRequery = new AsyncRequery(global);

			// The filter control gets the same criteria object the worker reads, so edits made in
			// the filter dialog are what the next Work call queries.
			ctlFilter1.Init(global, m_oAsyncRequery.Filter);
			
			ListAvailableEmployees();
			Initialized = true;
		}

		private void ctlFilter1_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			ListAvailableEmployees();
		}

		public event System.EventHandler SelectionsChanged;
		private void MaybeRaiseDirty()
		{
			if(SelectionsChanged != null)
			{
				SelectionsChanged(this, new System.EventArgs());
			}
		}

		/// <summary>
		/// The panel stays disabled until the last chunk is added, so no move can run against a
		/// half-filled list. The first poll comes after 500 ms.
		/// </summary>
		private void ListAvailableEmployees()
		{
			label2.Text = "Available Employees (Refreshing...)";
			panel1.Enabled = false;
			m_iAddIndex = 0;
			Thread thread = new Thread(new ThreadStart(m_oAsyncRequery.Work));
			thread.Start();

			lvAvailable.Items.Clear();
			timer1.Interval = 500;
			timer1.Enabled = true;
		}
		/// <summary>
		/// Returns until the worker reports Completed. A worker exception is rethrown here on the
		/// UI thread after the panel is re-enabled. Each tick adds at most 500 records and skips
		/// employees already selected; for 1200 records the ticks add 500, 500 and 200, with 50 ms
		/// between them.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if(m_oAsyncRequery.Completed == false)
			{
				return;
			}
			timer1.Enabled = false;
			if(m_oAsyncRequery.Exception != null)
			{
				panel1.Enabled = true;
				label2.Text = "Available Employees";
				throw new ApplicationException(m_oAsyncRequery.Exception.Message, m_oAsyncRequery.Exception);
			}
			if(m_iAddIndex == 0)
			{
				m_oAvailableListItemHashedByEmployeeID.Clear();

				lvAvailable.SuspendLayout();
			}
			for(int iLoopCount = 500; ((iLoopCount > 0) && (m_iAddIndex < m_oAsyncRequery.Employees.Length)); iLoopCount--)
			{
				PersonListItem oPerson = m_oAsyncRequery.Employees[m_iAddIndex];
				if(m_oSelectedListViewItemsHashedByEmployeeID.Contains(oPerson.Key) == false)
				{
					ListViewItem item = CreateListViewItem(oPerson);
					AddItemToAvailable(item);
				}
				m_iAddIndex++;
			}
			// All records are added, so layout resumes and the controls unlock; otherwise the
			// timer is re-armed for the next chunk.
			if(m_iAddIndex >= m_oAsyncRequery.Employees.Length)
			{
				lvAvailable.ResumeLayout(true);
				panel1.Enabled = true;
				label2.Text = "Available Employees";
			}
			else
			{
				timer1.Interval = 50;
				timer1.Enabled = true;
			}
		}

		/// <summary>
		/// Sub-items hold employee number, DOB and SSN; lvAvailable has only a Name column, so only
		/// lvSelected shows them. Tag carries the PersonListItem that the Add/Remove helpers read
		/// for the key.
		/// </summary>
		ListViewItem CreateListViewItem(PersonListItem employee)
		{
			ListViewItem oItem = new ListViewItem(employee.Text);
			oItem.SubItems.Add(employee.EmployeeNumber);
			oItem.SubItems.Add(employee.DOB.ToShortDateYYString(""));
			oItem.SubItems.Add(employee.SSN);
			oItem.Tag = employee;
			return oItem;
		}

		/// <summary>
		/// Returns the selected keys in Hashtable order, not list order; with nothing selected the
		/// result is an empty array.
		/// </summary>
		public int[] GetEmployeeIDs()
		{
			ArrayList ary = new ArrayList();
			foreach(Int32 key in m_oSelectedListViewItemsHashedByEmployeeID.Keys)
			{
				ary.Add(key);
			}
			return (int[])ary.ToArray(typeof(System.Int32));
		}

		/// <summary>
		/// Adds the given IDs to the current selection without removing any. IDs already in
		/// lvAvailable are moved; IDs in neither list are fetched from the database in one batch.
		/// IDs already selected are ignored.
		/// </summary>
		public void SetEmployeeIDs(int[] employees)
		{
			ArrayList available = new ArrayList();
			ArrayList getEmployees = new ArrayList();
			foreach(int iEmployeeID in employees)
			{
				if(m_oAvailableListItemHashedByEmployeeID.Contains(iEmployeeID))
				{
					// Guards against moving the same item twice when an ID repeats in the input.
					if(available.Contains(m_oAvailableListItemHashedByEmployeeID[iEmployeeID]) == false)
					{
						available.Add(m_oAvailableListItemHashedByEmployeeID[iEmployeeID]);
					}
				}
				else if(m_oSelectedListViewItemsHashedByEmployeeID.Contains(iEmployeeID) == false)
				{
					getEmployees.Add(iEmployeeID);
				}
			}
			foreach(ListViewItem oItem in available)
			{
				RemoveItemFromAvailable(oItem);
				AddItemToSelected(oItem);
			}
			// If this runs while a load is still filling lvAvailable, records not yet added are
			// fetched here. timer1_Tick will then skip them because they are in the selected
			// table.
			if(getEmployees.Count > 0)
			{
				PersonListItem[] employees2;
				using(SqlConnection cn = m_oGlobal.OpenConnection())
				{
					int iBatch = Batches.Prepare(cn, (int[])getEmployees.ToArray(typeof(System.Int32)));
					employees2 = People.ListAsItems(cn, iBatch);
				}
				foreach(PersonListItem oEmployee in employees2)
				{
					// Repeated input IDs can return the same employee more than once; this check
					// keeps one row per key.
					if(m_oSelectedListViewItemsHashedByEmployeeID.Contains(oEmployee.Key) == false)
					{
						ListViewItem oItem = CreateListViewItem(oEmployee);
						AddItemToSelected(oItem);
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lvAvailable = new System.Windows.Forms.ListView();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.lvSelected = new System.Windows.Forms.ListView();
			this.colName2 = new System.Windows.Forms.ColumnHeader();
			this.colEmpNum = new System.Windows.Forms.ColumnHeader();
			this.colDOB = new System.Windows.Forms.ColumnHeader();
			this.colSSN = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnUnselectAll = new System.Windows.Forms.Button();
			this.btnSelectOne = new System.Windows.Forms.Button();
			this.btnUnselectOne = new System.Windows.Forms.Button();
			this.ctlFilter1 = new SelriVel.ctlFilter();
			this.label3 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvAvailable
			// 
			this.lvAvailable.AllowDrop = true;
			this.lvAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lvAvailable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.colName});
			this.lvAvailable.FullRowSelect = true;
			this.lvAvailable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvAvailable.HideSelection = false;
			this.lvAvailable.Location = new System.Drawing.Point(0, 16);
			this.lvAvailable.Name = "lvAvailable";
			this.lvAvailable.Size = new System.Drawing.Size(184, 272);
			this.lvAvailable.TabIndex = 10;
			this.lvAvailable.View = System.Windows.Forms.View.Details;
			this.lvAvailable.DragOver += new System.Windows.Forms.DragEventHandler(this.lvAvailable_DragOver);
			this.lvAvailable.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvAvailable_ItemDrag);
			this.lvAvailable.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvAvailable_DragDrop);
			// 
			// colName
			// 
			this.colName.Text = "Name";
			this.colName.Width = 160;
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSelectAll.Location = new System.Drawing.Point(192, 120);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(96, 24);
			this.btnSelectAll.TabIndex = 60;
			this.btnSelectAll.Text = "Select All >>";
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			// 
			// lvSelected
			// 
			this.lvSelected.AllowDrop = true;
			this.lvSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lvSelected.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.colName2,
																						 this.colEmpNum,
																						 this.colDOB,
																						 this.colSSN});
			this.lvSelected.FullRowSelect = true;
			this.lvSelected.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvSelected.HideSelection = false;
			this.lvSelected.Location = new System.Drawing.Point(296, 16);
			this.lvSelected.Name = "lvSelected";
			this.lvSelected.Size = new System.Drawing.Size(408, 296);
			this.lvSelected.TabIndex = 90;
			this.lvSelected.View = System.Windows.Forms.View.Details;
			this.lvSelected.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragDrop);
			this.lvSelected.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvSelected_DragEnter);
			this.lvSelected.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvSelected_ItemDrag);
			// 
			// colName2
			// 
			this.colName2.Text = "Name";
			this.colName2.Width = 160;
			// 
			// colEmpNum
			// 
			this.colEmpNum.Text = "Employee #";
			this.colEmpNum.Width = 90;
			// 
			// colDOB
			// 
			this.colDOB.Text = "DOB";
			this.colDOB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// colSSN
			// 
			this.colSSN.Text = "SSN";
			this.colSSN.Width = 72;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(296, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.TabIndex = 80;
			this.label1.Text = "Selected Employees";
			this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// label2
			// 
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(184, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Available Employees";
			this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// btnUnselectAll
			// 
			this.btnUnselectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnUnselectAll.Location = new System.Drawing.Point(192, 152);
			this.btnUnselectAll.Name = "btnUnselectAll";
			this.btnUnselectAll.Size = new System.Drawing.Size(96, 24);
			this.btnUnselectAll.TabIndex = 70;
			this.btnUnselectAll.Text = "<< Unselect All";
			this.btnUnselectAll.Click += new System.EventHandler(this.btnUnselectAll_Click);
			// 
			// btnSelectOne
			// 
			this.btnSelectOne.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSelectOne.Location = new System.Drawing.Point(192, 40);
			this.btnSelectOne.Name = "btnSelectOne";
			this.btnSelectOne.Size = new System.Drawing.Size(96, 24);
			this.btnSelectOne.TabIndex = 40;
			this.btnSelectOne.Text = "Select >";
			this.btnSelectOne.Click += new System.EventHandler(this.btnSelectOne_Click);
			// 
			// btnUnselectOne
			// 
			this.btnUnselectOne.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnUnselectOne.Location = new System.Drawing.Point(192, 72);
			this.btnUnselectOne.Name = "btnUnselectOne";
			this.btnUnselectOne.Size = new System.Drawing.Size(96, 24);
			this.btnUnselectOne.TabIndex = 50;
			this.btnUnselectOne.Text = "< Unselect";
			this.btnUnselectOne.Click += new System.EventHandler(this.btnUnselectOne_Click);
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.ctlFilter1.Location = new System.Drawing.Point(0, 288);
			this.ctlFilter1.Name = "ctlFilter1";
			this.ctlFilter1.Size = new System.Drawing.Size(272, 24);
			this.ctlFilter1.TabIndex = 30;
			this.ctlFilter1.SelectionChangeCommitted += new System.EventHandler(this.ctlFilter1_SelectionChangeCommitted);
			// 
			// label3
			// 
			this.label3.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label3.Location = new System.Drawing.Point(0, 484);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(208, 16);
			this.label3.TabIndex = 20;
			this.label3.Text = "Show available employees where...";
			this.label3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// timer1
			// 
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lvSelected,
																				 this.btnSelectOne,
																				 this.label3,
																				 this.lvAvailable,
																				 this.btnUnselectAll,
																				 this.ctlFilter1,
																				 this.btnUnselectOne,
																				 this.label2,
																				 this.btnSelectAll,
																				 this.label1});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(704, 312);
			this.panel1.TabIndex = 91;
			// 
			// ctlEmployeesList
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1});
			this.Name = "ctlEmployeesList";
			this.Size = new System.Drawing.Size(704, 312);
			this.Load += new System.EventHandler(this.ctlEmployeesList_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnSelectOne_Click(object sender, System.EventArgs e)
		{
			if(lvAvailable.SelectedItems.Count == 0)
			{
				PrisaTia.StandardMsgs.Warn(this, "Click at least one employee in the \"Available Employees\" list and try again. You can also drag and drop employees.", "Nothing Selected");
				return;
			}
			SelectOne();
		}

		/// <summary>
		/// Copies SelectedItems first because removing items from lvAvailable changes the
		/// collection being enumerated.
		/// </summary>
		void SelectOne()
		{
			ArrayList move = new ArrayList();
			foreach(ListViewItem lvi in lvAvailable.SelectedItems)
			{
				move.Add(lvi);
			}
			foreach(ListViewItem lvi in move)
			{
				RemoveItemFromAvailable(lvi);
				AddItemToSelected(lvi);
			}
			MaybeRaiseDirty();
		}

		private void btnUnselectOne_Click(object sender, System.EventArgs e)
		{
			if(lvSelected.SelectedItems.Count == 0)
			{
				PrisaTia.StandardMsgs.Warn(this, "Click at least one employee in the \"Selected Employees\" list and try again. You can also drag and drop employees.", "Nothing Selected");
				return;
			}
			UnselectOne();
		}

		/// <summary>
		/// Unselected items are inserted at index 0, so they appear at the top of lvAvailable.
		/// </summary>
		void UnselectOne()
		{
			ArrayList move = new ArrayList();
			foreach(ListViewItem lvi in lvSelected.SelectedItems)
			{
				move.Add(lvi);
			}
			foreach(ListViewItem lvi in move)
			{
				RemoveItemFromSelected(lvi);
				AddItemToAvailable(lvi, 0);
			}
			MaybeRaiseDirty();
		}
		private void btnSelectAll_Click(object sender, System.EventArgs e)
		{
			ArrayList move = new ArrayList();
			foreach(ListViewItem lvi in lvAvailable.Items)
			{
				move.Add(lvi);
			}
			// The list and its table are cleared in bulk instead of removing each item.
			lvAvailable.Items.Clear();
			m_oAvailableListItemHashedByEmployeeID.Clear();
			foreach(ListViewItem lvi in move)
			{
				AddItemToSelected(lvi);
			}
			MaybeRaiseDirty();
		}

		private void btnUnselectAll_Click(object sender, System.EventArgs e)
		{
			ArrayList move = new ArrayList();
			foreach(ListViewItem lvi in lvSelected.Items)
			{
				move.Add(lvi);
			}
			foreach(ListViewItem lvi in move)
			{
				RemoveItemFromSelected(lvi);
			}
			// Counting the index up puts the items back at the top of lvAvailable in the same
			// order they had in lvSelected.
			int iIndex = 0;
			foreach(ListViewItem lvi in move)
			{
				AddItemToAvailable(lvi, iIndex++);
			}
			MaybeRaiseDirty();
		}

		private void AddItemToAvailable(ListViewItem oItem, int index)
		{
			lvAvailable.Items.Insert(index, oItem);
			PersonListItem oEmployee = (PersonListItem)oItem.Tag;
			m_oAvailableListItemHashedByEmployeeID[oEmployee.Key] = oItem;
		}

		private void AddItemToAvailable(ListViewItem oItem)
		{
			lvAvailable.Items.Add(oItem);
			PersonListItem oEmployee = (PersonListItem)oItem.Tag;
			m_oAvailableListItemHashedByEmployeeID[oEmployee.Key] = oItem;
		}

		/// <summary>
		/// Clearing Selected first means a moved item does not arrive highlighted in lvSelected.
		/// </summary>
		private void AddItemToSelected(ListViewItem oItem)
		{
			oItem.Selected = false;
			lvSelected.Items.Add(oItem);
			PersonListItem oEmployee = (PersonListItem)oItem.Tag;
			m_oSelectedListViewItemsHashedByEmployeeID[oEmployee.Key] = oItem;
		}

		private void RemoveItemFromAvailable(ListViewItem oItem)
		{
			lvAvailable.Items.Remove(oItem);
			PersonListItem oEmployee = (PersonListItem)oItem.Tag;
			m_oAvailableListItemHashedByEmployeeID.Remove(oEmployee.Key);
		}
		private void RemoveItemFromSelected(ListViewItem oItem)
		{
			oItem.Selected = false;
			lvSelected.Items.Remove(oItem);
			PersonListItem oEmployee = (PersonListItem)oItem.Tag;
			m_oSelectedListViewItemsHashedByEmployeeID.Remove(oEmployee.Key);
		}

		// ---------------- Async Object ---------------
		class AsyncRequery
		{
			/// <summary>
			/// Each field below is read and written under lock(this), because Work runs on a
			/// separate thread while the UI thread polls these properties.
			/// </summary>
			System.Exception m_oException = null;
			bool m_fCompleted = false;

			public Global m_oGlobal;
			FilterCriteriaEmployees m_oFilter;
			/// <summary>
			/// Written by Work without the lock; timer1_Tick reads it only after Completed is true
			/// and Exception is null.
			/// </summary>
			public PersonListItem[] Employees;

			public System.Exception Exception
			{
				get
				{
					System.Exception oReturn;
					lock(this)
					{
						oReturn = m_oException;
					}
					return oReturn;
				}
			}
			public bool Completed
			{
				get
				{
					bool fReturn;
					lock(this)
					{
						fReturn = m_fCompleted;
					}
					return fReturn;
				}
			}
			public FilterCriteriaEmployees Filter
			{
				get
				{
					FilterCriteriaEmployees oReturn;
					lock(this)
					{
						oReturn = m_oFilter;
					}
					return oReturn;
				}
			}
			public AsyncRequery(Global global)
			{
				m_oGlobal = global;
				m_oFilter = FilterCriteriaEmployees.Active2;
			}
			/// <summary>
			/// Each call resets the flags and then queries using the current filter. Any exception
			/// is stored rather than thrown, because nothing on this thread handles it. Completed
			/// becomes true on success and on failure alike.
			/// </summary>
			public void Work()
			{
				lock(this)
				{
					m_fCompleted = false;
					m_oException = null;
				}
				try
				{
					using(SqlConnection cn = m_oGlobal.OpenConnection())
					{
						int iBatch = m_oFilter.Batch(cn);
						Employees = People.ListAsItems(cn, iBatch);
					}
				}
				catch(System.Exception ex)
				{
					lock(this)
					{
						m_oException = ex;
					}
				}
				lock(this)
				{
					m_fCompleted = true;
				}
			}
		}
		/// <summary>
		/// Scales the designer column widths by the DPI ratio; for example, a ratio of 1.25 turns a
		/// width of 160 into 200.
		/// </summary>
		private void ctlEmployeesList_Load(object sender, System.EventArgs e)
		{
			float fSY = WindowUtilities.GetDPIRatioX();
			foreach(ColumnHeader ch in this.lvAvailable.Columns)
			{
				ch.Width = (int)(ch.Width * fSY);
			}
			foreach(ColumnHeader ch in this.lvSelected.Columns)
			{
				ch.Width = (int)(ch.Width * fSY);
			}
		}

		private void lvAvailable_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			lvAvailable.DoDragDrop(e.Item, DragDropEffects.Move);
		}

		private void lvAvailable_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		}

		private void lvSelected_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// Marks the dropped item as selected, then SelectOne moves every selected item in
		/// lvAvailable.
		/// </summary>
		private void lvSelected_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			ListViewItem lvi = e.Data as ListViewItem;
			if(lvi != null)
			{
				lvi.Selected = true;
			}
			SelectOne();
		}

		private void lvSelected_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			lvSelected.DoDragDrop(e.Item, DragDropEffects.Move);
		}

		/// <summary>
		/// Does the reverse of lvSelected_DragDrop, with UnselectOne moving every selected item in
		/// lvSelected.
		/// </summary>
		private void lvAvailable_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			ListViewItem lvi = e.Data as ListViewItem;
			if(lvi != null)
			{
				lvi.Selected = true;
			}
			UnselectOne();
		}
	}
}
