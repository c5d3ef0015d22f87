/*
 * Lists the active courses as checkable rows beside Check All and Uncheck All buttons, and reports
 * the checked rows as course IDs or as comma-separated names. Init must supply the Global before
 * any Requery overload that opens its own connection. All Requery paths end in the five-argument
 * overload, which reloads from Courses.ListActive and picks each row's check state from one ID, a
 * set of IDs, or neither.
 */
namespace SelriVel
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Data.SqlClient;
	using System.ComponentModel;
	using System.Windows.Forms;

	using WelleFen;
	using WellaRia;
	using QuaroTo;

	public class ctlCheckCourses : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.CheckedListBox clbCategories;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCheckAll;
		private System.ComponentModel.Container components = null;
		private Button btnUncheck;
		/// <summary>
		/// Set only by Init and used by the Requery overloads that open their own connection.
		/// </summary>
		private Global m_oGlobal;

		public ctlCheckCourses()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(Global global)
		{
			this.m_oGlobal = global;
		}

		private void btnCheckAll_Click(object sender, System.EventArgs e)
		{
			CheckAll(true);
		}

		private void btnUncheck_Click(object sender, System.EventArgs e)
		{
			CheckAll(false);
		}

		[System.ComponentModel.ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEmpty
		{
			get { return clbCategories.Items.Count == 0; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.clbCategories = new System.Windows.Forms.CheckedListBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnUncheck = new System.Windows.Forms.Button();
			this.btnCheckAll = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// clbCategories
			// 
			this.clbCategories.CheckOnClick = true;
			this.clbCategories.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clbCategories.IntegralHeight = false;
			this.clbCategories.Name = "clbCategories";
			this.clbCategories.Size = new System.Drawing.Size(232, 192);
			this.clbCategories.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnUncheck);
			this.panel1.Controls.Add(this.btnCheckAll);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(232, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(104, 192);
			this.panel1.TabIndex = 1;
			// 
			// btnUncheck
			// 
			this.btnUncheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUncheck.Location = new System.Drawing.Point(8, 32);
			this.btnUncheck.Name = "btnUncheck";
			this.btnUncheck.Size = new System.Drawing.Size(96, 24);
			this.btnUncheck.TabIndex = 1;
			this.btnUncheck.Text = "&Uncheck All";
			this.btnUncheck.Click += new System.EventHandler(this.btnUncheck_Click);
			// 
			// btnCheckAll
			// 
			this.btnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCheckAll.Location = new System.Drawing.Point(8, 0);
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnCheckAll.TabIndex = 0;
			this.btnCheckAll.Text = "&Check All";
			this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
			// 
			// ctlCheckCourses
			// 
			this.Controls.Add(this.clbCategories);
			this.Controls.Add(this.panel1);
			this.Name = "ctlCheckCourses";
			this.Size = new System.Drawing.Size(336, 192);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The forwarding handler stays attached here, so subscribers may be notified once per row.
		/// </summary>
		private void CheckAll(bool check)
		{
			for(int i=0;i<clbCategories.Items.Count;i++)
			{
				clbCategories.SetItemChecked(i, check);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public bool IsAllSelected
		{
			get
			{
				// An empty list counts as all selected.
				bool isSelected = true;
				for(int i=0; i<clbCategories.Items.Count; i++)
				{
					if(clbCategories.GetItemChecked(i) == false)
					{
						isSelected = false;
						break;
					}
				}
				return isSelected;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public string SelectedCourses
		{
			get
			{
				string types = "";
				foreach(object item in clbCategories.CheckedItems)
				{
					IListItem type = (IListItem)item;
					if(types.Length > 0)
						types += ", ";
					types += type.Text;
				}
				return types;
			}
		}

		/// <summary>
		/// With no ID and no list, every row comes back checked.
		/// </summary>
		public void Requery()
		{
			using(SqlConnection openConnection = m_oGlobal.OpenConnection())
				this.Requery(openConnection, NullableInt.Null, null);
		}
		public void Requery(NullableInt typeID)
		{
			using(SqlConnection openConnection = m_oGlobal.OpenConnection())
				this.Requery(openConnection, typeID, null);
		}
		public void Requery(int[] typeIDs)
		{
			// An empty array leaves every row unchecked.
			using(SqlConnection openConnection = m_oGlobal.OpenConnection())
				this.Requery(openConnection, null, new ArrayList(typeIDs));
		}
		public event EventHandler ItemCheck;
		/// <summary>
		/// The list raises ItemCheck before it applies the new state, so GetCourseIDs called from a
		/// subscriber returns the old selection.
		/// </summary>
		private void ItemCheckHandler(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if(ItemCheck != null) ItemCheck(this, new EventArgs());
		}

		public void Requery(SqlConnection openConnection)
		{
			// Reads the checked course IDs before the rows are cleared, so courses that are still
			// active after the reload stay checked.
			this.Requery(openConnection, NullableInt.Null, new ArrayList(GetCourseIDs()));
		}
		public void Requery(SqlConnection openConnection, NullableInt typeID, ArrayList typeIDs)
		{
			IListItem[] list = Courses.ListActive(openConnection, NullableInt.Null);

			// Detached for the rebuild, so clearing and re-adding rows does not notify ItemCheck
			// subscribers.
			clbCategories.ItemCheck -= new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckHandler);
			clbCategories.Items.Clear();
			// BinarySearch needs ascending order; on an unsorted list it could miss a key that is
			// present.
			if(typeIDs != null) typeIDs.Sort();
			foreach(IListItem course in list)
			{
				// A row is checked when both selectors are absent, when typeID equals its Key, or
				// when the sorted typeIDs contains its Key. For typeIDs {9, 4}, only keys 4 and 9
				// are checked.
				clbCategories.Items.Add(course, ((typeIDs == null && (typeID == null || typeID.IsNull)) || (typeID != null && typeID.Equals(course.Key)) || typeIDs != null && typeIDs.BinarySearch(course.Key) >= 0));
			}
			clbCategories.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckHandler);
		}

		public bool AreAllCoursesSelected()
		{
			// Also true when the list is empty.
			return clbCategories.CheckedItems.Count == clbCategories.Items.Count;
		}
		public int[] GetCourseIDs()
		{
			ArrayList typeIDs = new ArrayList();
			foreach(object item in clbCategories.CheckedItems)
			{
				IListItem type = (IListItem)item;
				typeIDs.Add(type.Key);
			}

			// Every Key must be an int for this cast to succeed; the IDs follow row order.
			return (int[])typeIDs.ToArray(typeof(int));
		}
		public string GetCourses()
		{
			System.Text.StringBuilder types = new System.Text.StringBuilder("", 256);
			foreach(object item in clbCategories.CheckedItems)
			{
				IListItem type = (IListItem)item;
				if(types.Length > 0)
					types.Append(", ");
				types.Append(type.Text);
			}
			return types.ToString();
		}
	}
}
