/*
 * A panel of combo boxes for a person's place in the organisation. Init loads the lookup controls
 * and the company's labels. SetPermission enables the boxes and decides whether the delegated
 * manager row appears. Requery fills the lists and clears the dirty flags, after which the host
 * sets the ID properties. User changes set one of two flags and raise DirtyRaised, so the host can
 * save the organisation and the delegated manager separately. Every change to which rows show goes
 * through LayoutRows, which restacks them and reports the new height.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;
using SelriVel;

namespace InstantHR
{
	/// <summary>
	/// The person window's organisation panel: manager, department, division, location, shift,
	/// the company's own organisation field with its secondary list, and the delegated manager.
	/// DirtyOrg covers the first six (saved as EmployeeOrg), DirtyDelegatedManager the last
	/// (saved as EmployeeDelegatedManager). Rows that are hidden take no room, and
	/// PreferredHeight is the height of the rows shown.
	/// </summary>
	public class ctlOrganization2 : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Vertical step per row: a 21-pixel box plus a 3-pixel gap.
		/// </summary>
		private const int RowHeight = 24;

		private Label lblManager;
		private Label lblDepartment;
		private Label lblDivision;
		private Label lblLocation;
		private Label lblShift;
		private Label lblUserField;
		private Label lblDelegatedManager;
		private ctlSelectEmployee ctlManager;
		private ctlSelectDepartment ctlDepartment;
		private ctlSelectDivision ctlDivision;
		private ctlSelectLocation ctlLocation;
		private ctlSelectShift ctlShift;
		private ctlAxCombo ctlUserField;
		private LinkLabel lnkSecondaryOrg;
		private ctlSelectEmployee ctlDelegatedManager;
		private System.ComponentModel.Container components = null;

		private Global m_oGlobal;
		private bool m_fDirtyOrg = false;
		private bool m_fDirtyDelegatedManager = false;
		/// <summary>
		/// False until Init, so a freshly built panel hides the user field row and its Secondary
		/// link.
		/// </summary>
		private bool m_fShowUserField = false;
		/// <summary>
		/// Shown by default, and hidden only once SetPermission receives NoPermission.
		/// </summary>
		private bool m_fShowDelegatedManager = true;
		/// <summary>
		/// Starts at 0, so the first LayoutRows, in the constructor, always sets it. With the
		/// defaults that is five rows plus the delegated manager row: 6 × 24 = 144.
		/// </summary>
		private int m_iPreferredHeight = 0;

		public event EventHandler DirtyRaised;
		public event EventHandler PreferredHeightChanged;
		public event EventHandler SecondaryOrgListClicked;

		public ctlOrganization2()
		{
			InitializeComponent();
			LayoutRows();
		}

		/// <summary>
		/// The user field row shows only when the company has named its organisation field.
		/// </summary>
		public void Init(Global global)
		{
			m_oGlobal = global;
			ctlDepartment.Init(global);
			ctlDivision.Init(global);
			ctlLocation.Init(global);
			ctlShift.Init(global);
			lblDivision.Text = global.CompanySettings.DivisionLabel;
			lblUserField.Text = global.CompanySettings.OrgUserLabel;
			// An empty OrgUserLabel hides both the user field row and the Secondary link on the
			// LayoutRows call below.
			m_fShowUserField = global.CompanySettings.OrgUserLabel.Length > 0;
			LayoutRows();
		}

		/// <summary>
		/// The organisation rows follow the organisational permission, the delegated manager row
		/// its own permission.
		/// </summary>
		public void SetPermission(ReadWriteEnum orgPermission, ReadWriteEnum delegatedManagerPermission)
		{
			// Only the WriteAllowed bit allows editing. Read-only rights leave the boxes visible
			// but disabled.
			bool write = (orgPermission & ReadWriteEnum.WriteAllowed) != 0;
			ctlManager.Enabled = ctlDepartment.Enabled = ctlDivision.Enabled = ctlLocation.Enabled
				= ctlShift.Enabled = ctlUserField.Enabled = write;
			// The link stays usable with read-only rights, because it only raises
			// SecondaryOrgListClicked for the host to handle.
			lnkSecondaryOrg.Enabled = orgPermission != ReadWriteEnum.NoPermission;
			ctlDelegatedManager.Enabled = (delegatedManagerPermission & ReadWriteEnum.WriteAllowed) != 0;
			// Read-only rights keep the row, disabled. Only NoPermission removes it, and
			// PreferredHeight then drops by 24.
			m_fShowDelegatedManager = delegatedManagerPermission != ReadWriteEnum.NoPermission;
			LayoutRows();
		}

		/// <summary>
		/// Lists the employees for the manager and delegated manager boxes, with managerID selected
		/// (no manager selects &lt;None&gt;); anyText, when given, heads the manager list. With
		/// requeryLists the department, division, location, shift and user field lists are read
		/// again too. The panel is clean afterwards.
		/// </summary>
		public void Requery(NullableInt managerID, string anyText, bool requeryLists)
		{
			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// "<None>" heads the list to stand for no manager. When managerID is null, that
				// entry is selected explicitly.
				ctlManager.Requery(cn, managerID, "<None>", anyText);
				if(managerID.IsNull)
					ctlManager.SelectNone();
				// The delegated manager list is always reloaded with nothing selected, and the
				// host sets DelegatedManagerID afterwards.
				ctlDelegatedManager.Requery(cn, new NullableID(), "<None>");
				ctlDelegatedManager.SelectNone();
				if(requeryLists)
				{
					ctlDepartment.Requery(cn);
					ctlDivision.Requery(cn);
					ctlLocation.Requery(cn);
					ctlShift.Requery(cn);
					// The list is rebuilt from scratch so repeated requeries do not duplicate
					// entries. Index 0 is then the "<Not Specified>" entry.
					ctlUserField.Clear();
					ctlUserField.AddItem("<Not Specified>");
					ctlUserField.AddItems(UserFieldItems.List(cn, UserFieldEnum.Company));
					ctlUserField.SelectedIndex = 0;
				}
			}
			// Clears both flags, so earlier edits no longer count once the lists have been
			// reloaded.
			Dirty = false;
		}

		public int PreferredHeight
		{
			get { return m_iPreferredHeight; }
		}

		public bool DirtyOrg
		{
			get { return m_fDirtyOrg; }
		}

		public bool DirtyDelegatedManager
		{
			get { return m_fDirtyDelegatedManager; }
		}

		/// <summary>
		/// Reading is true if either part changed, and setting writes both flags at once.
		/// </summary>
		public bool Dirty
		{
			get { return m_fDirtyOrg || m_fDirtyDelegatedManager; }
			set { m_fDirtyOrg = m_fDirtyDelegatedManager = value; }
		}

		public NullableInt ManagerID
		{
			get { return ctlManager.SelectedID; }
		}

		/// <summary>
		/// Setting these from code does not mark the panel dirty. Only SelectionChangeCommitted,
		/// which fires for choices the user makes, calls the dirty handlers.
		/// </summary>
		public int DepartmentID
		{
			get { return ctlDepartment.SelectedInt; }
			set { ctlDepartment.SelectedInt = value; }
		}

		public int DivisionID
		{
			get { return ctlDivision.SelectedInt; }
			set { ctlDivision.SelectedInt = value; }
		}

		public int LocationID
		{
			get { return ctlLocation.SelectedInt; }
			set { ctlLocation.SelectedInt = value; }
		}

		public int ShiftID
		{
			get { return ctlShift.SelectedInt; }
			set { ctlShift.SelectedInt = value; }
		}

		public NullableInt UserFieldID
		{
			get { return ctlUserField.SelectedID; }
			set { ctlUserField.SelectedID = value; }
		}

		public NullableInt DelegatedManagerID
		{
			get { return ctlDelegatedManager.SelectedID; }
			set { ctlDelegatedManager.SelectedID = value; }
		}

		/// <summary>
		/// Wired to all six organisation boxes in InitializeComponent.
		/// </summary>
		private void SetDirtyOrg(object sender, EventArgs e)
		{
			m_fDirtyOrg = true;
			if(DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		/// <summary>
		/// Wired only to the delegated manager box, so its changes never set DirtyOrg.
		/// </summary>
		private void SetDirtyDelegatedManager(object sender, EventArgs e)
		{
			m_fDirtyDelegatedManager = true;
			if(DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		private void lnkSecondaryOrg_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if(SecondaryOrgListClicked != null)
				SecondaryOrgListClicked(this, EventArgs.Empty);
		}

		/// <summary>
		/// Stacks the shown rows from the top and raises PreferredHeightChanged when their height
		/// changes.
		/// </summary>
		private void LayoutRows()
		{
			int top = 0;
			top = PlaceRow(lblManager, ctlManager, true, top);
			top = PlaceRow(lblDepartment, ctlDepartment, true, top);
			top = PlaceRow(lblDivision, ctlDivision, true, top);
			top = PlaceRow(lblLocation, ctlLocation, true, top);
			top = PlaceRow(lblShift, ctlShift, true, top);
			lnkSecondaryOrg.Visible = m_fShowUserField;
			// Positioned from the user field row's top before that row is stacked, 3 pixels lower
			// than the box.
			lnkSecondaryOrg.Top = top + 3;
			top = PlaceRow(lblUserField, ctlUserField, m_fShowUserField, top);
			top = PlaceRow(lblDelegatedManager, ctlDelegatedManager, m_fShowDelegatedManager, top);
			// With all seven rows shown this gives 7 × 24 = 168, the designed height. Hiding the
			// user field and delegated manager rows gives 5 × 24 = 120.
			if(top != m_iPreferredHeight)
			{
				m_iPreferredHeight = top;
				if(PreferredHeightChanged != null)
					PreferredHeightChanged(this, EventArgs.Empty);
			}
		}

		private static int PlaceRow(Label label, Control box, bool visible, int top)
		{
			// A label and its box always share visibility. A hidden row returns top unchanged, so
			// the next row moves up into its place.
			label.Visible = box.Visible = visible;
			if(!visible)
				return top;
			label.Top = box.Top = top;
			return top + RowHeight;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private Label NewLabel(string name, string text, int tabIndex)
		{
			Label label = new Label();
			label.Location = new System.Drawing.Point(0, 0);
			label.Name = name;
			label.Size = new System.Drawing.Size(104, 21);
			label.TabIndex = tabIndex;
			label.Text = text;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			return label;
		}

		private void PlaceBox(ctlAxCombo box, string name, int tabIndex, EventHandler changed)
		{
			// The x of 112 leaves 8 pixels after the 104-wide labels, and the anchor stretches
			// each box with the panel's width.
			box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			box.DropDownStyle = ComboBoxStyle.DropDownList;
			box.Location = new System.Drawing.Point(112, 0);
			box.Name = name;
			box.Size = new System.Drawing.Size(200, 21);
			box.TabIndex = tabIndex;
			box.SelectionChangeCommitted += changed;
		}

		/// <summary>
		/// Every row is created at top 0, and LayoutRows sets the real positions. The user field
		/// box is narrowed to 128 so that, from x 112, it ends at 240. That leaves 8 pixels before
		/// the Secondary link at 248, which ends at 312, the panel's width.
		/// </summary>
		private void InitializeComponent()
		{
			EventHandler org = new EventHandler(this.SetDirtyOrg);
			this.lblManager = NewLabel("lblManager", "&Manager", 0);
			this.ctlManager = new ctlSelectEmployee();
			PlaceBox(this.ctlManager, "ctlManager", 1, org);
			this.lblDepartment = NewLabel("lblDepartment", "&Department", 2);
			this.ctlDepartment = new ctlSelectDepartment();
			PlaceBox(this.ctlDepartment, "ctlDepartment", 3, org);
			this.lblDivision = NewLabel("lblDivision", "Di&vision", 4);
			this.ctlDivision = new ctlSelectDivision();
			PlaceBox(this.ctlDivision, "ctlDivision", 5, org);
			this.lblLocation = NewLabel("lblLocation", "&Location", 6);
			this.ctlLocation = new ctlSelectLocation();
			PlaceBox(this.ctlLocation, "ctlLocation", 7, org);
			this.lblShift = NewLabel("lblShift", "S&hift", 8);
			this.ctlShift = new ctlSelectShift();
			PlaceBox(this.ctlShift, "ctlShift", 9, org);
			this.lblUserField = NewLabel("lblUserField", "", 10);
			this.ctlUserField = new ctlAxCombo();
			PlaceBox(this.ctlUserField, "ctlUserField", 11, org);
			this.ctlUserField.Width = 128;
			this.lnkSecondaryOrg = new LinkLabel();
			this.lnkSecondaryOrg.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.lnkSecondaryOrg.Location = new System.Drawing.Point(248, 0);
			this.lnkSecondaryOrg.Name = "lnkSecondaryOrg";
			this.lnkSecondaryOrg.Size = new System.Drawing.Size(64, 16);
			this.lnkSecondaryOrg.TabIndex = 12;
			this.lnkSecondaryOrg.TabStop = true;
			this.lnkSecondaryOrg.Text = "Secondary";
			this.lnkSecondaryOrg.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSecondaryOrg_LinkClicked);
			this.lblDelegatedManager = NewLabel("lblDelegatedManager", "Dele&gated Mgr.", 13);
			this.ctlDelegatedManager = new ctlSelectEmployee();
			PlaceBox(this.ctlDelegatedManager, "ctlDelegatedManager", 14, new EventHandler(this.SetDirtyDelegatedManager));
			this.SuspendLayout();
			this.Controls.AddRange(new Control[] {
				this.lblManager, this.ctlManager, this.lblDepartment, this.ctlDepartment,
				this.lblDivision, this.ctlDivision, this.lblLocation, this.ctlLocation,
				this.lblShift, this.ctlShift, this.lblUserField, this.ctlUserField, this.lnkSecondaryOrg,
				this.lblDelegatedManager, this.ctlDelegatedManager});
			this.Name = "ctlOrganization2";
			this.Size = new System.Drawing.Size(312, 168);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
