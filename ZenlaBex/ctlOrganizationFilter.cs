/*
 * Shows five organization filter drop-downs (manager, department, division, shift and location),
 * each with a label, and reads back what the user picked. Init fills each visible box through the
 * open connection passed in, selects the given IDs and restacks the visible boxes, hiding at most
 * one box named by a GroupByFieldEnum. SaveUserSettings copies the current selections into a
 * UserSettings object and skips the field hidden at Init, so Init must run first. The ID and text
 * properties read straight from the boxes. A committed selection change in any box, or a click on
 * any box but the manager box, raises DirtyRaised once until IsDirty is reset.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using SelriVel;
using WellaRia;
using TorreRix;
using WelleFen;

namespace ZenlaBex
{
	// =============================================================================
	// Class:		ctlOrganizationFilter
	// Purpose:		For the specified filters, it fills the lists.
	// =============================================================================
	public class ctlOrganizationFilter : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.Label lblLocation;
		protected System.Windows.Forms.Label lblShift;
		protected System.Windows.Forms.Label lblDivision;
		protected System.Windows.Forms.Label lblDepartment;
		protected System.Windows.Forms.Label lblManager;
		protected SelriVel.ctlSelectLocation ctlLocation;
		protected SelriVel.ctlSelectDivision ctlDivision;
		protected SelriVel.ctlSelectEmployee ctlManager;
		protected SelriVel.ctlSelectShift ctlShift;
		protected SelriVel.ctlSelectDepartment ctlDepartment;
		/// <summary>
		/// The field whose box Init hid. SaveUserSettings reads it to leave that setting alone.
		/// Until Init runs, it holds the enum's default value.
		/// </summary>
		private WellaRia.GroupByFieldEnum m_iHiddenField;

		#region Used to show when a value has changed in this control
		// -------------------------------------------------------------------
		// Events (DirtyRaised) and delegates
		// -------------------------------------------------------------------
		#region Events (DirtyRaised) and delegates

		public bool IsDirty
		{
			get
			{
				return this.dirty;
			}
			// Setting this to false re-arms DirtyRaised for the next change.
			set { this.dirty = value; }
		}

		/// <summary>
		/// Starts false, so the first change after construction raises DirtyRaised.
		/// </summary>
		private bool dirty = false;

		//event is just a delegate with added modifiers
		public event EventHandler DirtyRaised;

		/// <summary>
		/// Raises DirtyRaised only on the first change. Later changes stay silent until IsDirty is
		/// set back to false. The flag is set after the event, so handlers still see IsDirty as
		/// false.
		/// </summary>
		private void SetDirty(System.Object sender, System.EventArgs e)
		{
			if (!dirty)
			{
				// The event is null when nothing has subscribed, so it is only invoked when a
				// handler exists.
				if(this.DirtyRaised != null)
					this.DirtyRaised(this, new EventArgs());
				dirty = true;
			}
		}
		#endregion
		#endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlOrganizationFilter() : base()
		{
			// Builds the boxes at fixed designer positions, 24 pixels apart. Init later moves them
			// with its own 4-pixel gap.
			InitializeComponent();
		}

		/// <summary>
		/// Fills the boxes from the filters saved in settings and hides the box for hiddenField.
		/// </summary>
		public void Init(SqlConnection openConnection, UserSettings settings, GroupByFieldEnum hiddenField)
		{
			// Passes the six saved filter values on to the full overload, unchanged.
			this.Init(openConnection, settings.FilterManagerID, settings.FilterManagerIDNone, settings.FilterDepartmentID, settings.FilterDivisionID, settings.FilterShiftID, settings.FilterLocationID, hiddenField);
		}

		/// <summary>
		/// Same as above with nothing hidden, so all five boxes show.
		/// </summary>
		public void Init(SqlConnection openConnection, UserSettings settings)
		{
			this.Init(openConnection, settings.FilterManagerID, settings.FilterManagerIDNone, settings.FilterDepartmentID, settings.FilterDivisionID, settings.FilterShiftID, settings.FilterLocationID, GroupByFieldEnum.None);
		}

		public void Init(SqlConnection openConnection, NullableID managerID, bool noManager, NullableID departmentID, NullableID divisionID, NullableID shiftID, NullableID locationID)
		{
			this.Init(openConnection, managerID, noManager, departmentID, divisionID, shiftID, locationID, WellaRia.GroupByFieldEnum.None);
		}

		/// <summary>
		/// Visible boxes are stacked from the top with a 4-pixel gap, so a hidden box leaves no
		/// hole. With 21-pixel boxes and nothing hidden, the tops are 0, 25, 50, 75 and 100. With
		/// Department hidden, Division moves up to 25.
		/// </summary>
		public void Init(SqlConnection openConnection, NullableID managerID, bool noManager, NullableID departmentID, NullableID divisionID, NullableID shiftID, NullableID locationID, GroupByFieldEnum hiddenField)
		{
			// Running top edge for the next visible box. It grows only when a box is shown.
			int top = 0;

			// Kept so SaveUserSettings leaves the saved value of the hidden field unchanged.
			m_iHiddenField = hiddenField;
			
			// Manager
			if(hiddenField == GroupByFieldEnum.Manager)
			{
				this.ctlManager.Visible = false;
			}
			else
			{
				this.ctlManager.Visible = true;
				// Only the manager box gets a "<NONE>" entry besides "<ANY>". The none choice is
				// applied after Requery, since Requery sets the selection from managerID.
				ctlManager.Requery(openConnection, managerID, "<NONE>", "<ANY>");
				// With noManager true, the "<NONE>" entry replaces whatever Requery selected from
				// managerID.
				if(noManager)
					ctlManager.SelectNone();
				ctlManager.Top = top;
				// The label takes the same top as its box so the pair stays on one row. The
				// label's visibility is not changed here.
				lblManager.Top = top;
				// Next top is this box's bottom plus the 4-pixel gap. For a 21-pixel box at top 0,
				// the next top is 25.
				top = top + ctlManager.Height + 4;
			}
			
			if(hiddenField == GroupByFieldEnum.Department)
			{
				this.ctlDepartment.Visible = false;
			}
			else
			{
				this.ctlDepartment.Visible = true;
				// Unlike the manager box, the other four boxes get only the "<ANY>" entry and no
				// "<NONE>" entry.
				ctlDepartment.Requery(openConnection, departmentID, "<ANY>");
				ctlDepartment.Top = top;
				lblDepartment.Top = top;
				top = top + ctlDepartment.Height + 4;
			}
			
			if(hiddenField == GroupByFieldEnum.Division)
			{
				this.ctlDivision.Visible = false;
			}
			else
			{
				this.ctlDivision.Visible = true;
				ctlDivision.Requery(openConnection, divisionID, "<ANY>");
				ctlDivision.Top = top;
				lblDivision.Top = top;
				top = top + ctlDivision.Height + 4;
			}
			
			if(hiddenField == GroupByFieldEnum.Shift)
			{
				this.ctlShift.Visible = false;
			}
			else
			{
				this.ctlShift.Visible = true;
				ctlShift.Requery(openConnection, shiftID, "<ANY>");
				ctlShift.Top = top;
				lblShift.Top = top;
				top = top + ctlShift.Height + 4;
			}
			
			if(hiddenField == GroupByFieldEnum.Location)
			{
				this.ctlLocation.Visible = false;
			}
			else
			{
				this.ctlLocation.Visible = true;
				ctlLocation.Requery(openConnection, locationID, "<ANY>");
				ctlLocation.Top = top;
				lblLocation.Top = top;
				top = top + ctlLocation.Height + 4;
			}
		}

		/// <summary>
		/// Writes only the fields whose boxes were shown. A hidden field keeps the value already
		/// stored in settings.
		/// </summary>
		public void SaveUserSettings(UserSettings settings)
		{
			if(m_iHiddenField != GroupByFieldEnum.Manager)
			{
				// A "no manager" choice is stored as the flag plus an empty ID.
				if(this.NoManager)
				{
					settings.FilterManagerIDNone = true;
					settings.FilterManagerID = new NullableID();
				}
				else
				{
					settings.FilterManagerIDNone = false;
					settings.FilterManagerID = this.ManagerID;
				}
			}
			if(m_iHiddenField != GroupByFieldEnum.Department)
				settings.FilterDepartmentID = this.DepartmentID;
			if(m_iHiddenField != GroupByFieldEnum.Division)
				settings.FilterDivisionID = this.DivisionID;
			if(m_iHiddenField != GroupByFieldEnum.Location)
				settings.FilterLocationID = this.LocationID;
			if(m_iHiddenField != GroupByFieldEnum.Manager)
				settings.FilterManagerID = this.ManagerID;
			if(m_iHiddenField != GroupByFieldEnum.Shift)
				settings.FilterShiftID = this.ShiftID;
		}

		public bool NoManager
		{
			get
			{
				// True when the manager box has its "<NONE>" entry selected. ManagerID alone
				// cannot show this, because a none choice is saved with an empty ID.
				return this.ctlManager.IsNoneSelected;
			}
		}

		public NullableID ManagerID
		{
			get
			{
				return this.ctlManager.SelectedID;
			}
		}

		public NullableID DepartmentID
		{
			get
			{
				return this.ctlDepartment.SelectedID;
			}
		}

		public NullableID DivisionID
		{
			get
			{
				return this.ctlDivision.SelectedID;
			}
		}

		public NullableID ShiftID
		{
			get
			{
				return this.ctlShift.SelectedID;
			}
		}

		public NullableID LocationID
		{
			get
			{
				return this.ctlLocation.SelectedID;
			}
		}

		/// <summary>
		/// Empty when "no manager" is chosen or the selection has no ID, so callers can skip the
		/// manager part of a caption.
		/// </summary>
		public string Manager
		{
			get
			{
				// NoManager is checked first, so the "<NONE>" entry never reaches a caption,
				// whatever SelectedID holds.
				if(this.NoManager || this.ctlManager.SelectedID.IsNull)
					return "";
				else
					return this.ctlManager.SelectedText;
			}
		}

		/// <summary>
		/// Empty when the selection has no ID. The Division, Shift and LocationText properties
		/// follow the same rule.
		/// </summary>
		public string Department
		{
			get
			{
				if(this.ctlDepartment.SelectedID.IsNull)
					return "";
				else
					return this.ctlDepartment.SelectedText;
			}
		}

		public string Division
		{
			get
			{
				if(this.ctlDivision.SelectedID.IsNull)
					return "";
				else
					return this.ctlDivision.SelectedText;
			}
		}

		public string Shift
		{
			get
			{
				if(this.ctlShift.SelectedID.IsNull)
					return "";
				else
					return this.ctlShift.SelectedText;
			}
		}

		public string LocationText
		{
			get
			{
				if(this.ctlLocation.SelectedID.IsNull)
					return "";
				else
					return this.ctlLocation.SelectedText;
			}
		}


		protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose frees the container. A finalizer call, with disposing
			// false, skips it and goes straight to the base class.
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
			this.lblLocation = new System.Windows.Forms.Label();
			this.lblShift = new System.Windows.Forms.Label();
			this.lblDivision = new System.Windows.Forms.Label();
			this.lblDepartment = new System.Windows.Forms.Label();
			this.lblManager = new System.Windows.Forms.Label();
			this.ctlLocation = new SelriVel.ctlSelectLocation();
			this.ctlDivision = new SelriVel.ctlSelectDivision();
			this.ctlManager = new SelriVel.ctlSelectEmployee();
			this.ctlShift = new SelriVel.ctlSelectShift();
			this.ctlDepartment = new SelriVel.ctlSelectDepartment();
			this.SuspendLayout();
			// 
			// lblLocation
			// 
			this.lblLocation.Location = new System.Drawing.Point(0, 96);
			this.lblLocation.Name = "lblLocation";
			this.lblLocation.Size = new System.Drawing.Size(72, 21);
			this.lblLocation.TabIndex = 8;
			this.lblLocation.Text = "&Location";
			this.lblLocation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblShift
			// 
			this.lblShift.Location = new System.Drawing.Point(0, 72);
			this.lblShift.Name = "lblShift";
			this.lblShift.Size = new System.Drawing.Size(72, 21);
			this.lblShift.TabIndex = 6;
			this.lblShift.Text = "&Shift";
			this.lblShift.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblDivision
			// 
			this.lblDivision.Location = new System.Drawing.Point(0, 48);
			this.lblDivision.Name = "lblDivision";
			this.lblDivision.Size = new System.Drawing.Size(72, 21);
			this.lblDivision.TabIndex = 4;
			this.lblDivision.Text = "Di&vision";
			this.lblDivision.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblDepartment
			// 
			this.lblDepartment.Location = new System.Drawing.Point(0, 24);
			this.lblDepartment.Name = "lblDepartment";
			this.lblDepartment.Size = new System.Drawing.Size(72, 21);
			this.lblDepartment.TabIndex = 2;
			this.lblDepartment.Text = "&Department";
			this.lblDepartment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblManager
			// 
			this.lblManager.Location = new System.Drawing.Point(0, 0);
			this.lblManager.Name = "lblManager";
			this.lblManager.Size = new System.Drawing.Size(72, 21);
			this.lblManager.TabIndex = 0;
			this.lblManager.Text = "&Manager";
			this.lblManager.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlLocation
			// 
			this.ctlLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlLocation.Location = new System.Drawing.Point(72, 96);
			this.ctlLocation.Name = "ctlLocation";
			this.ctlLocation.SelectedIndex = -1;
			this.ctlLocation.SelectedInt = 0;
			this.ctlLocation.SelectedValue = null;
			this.ctlLocation.Size = new System.Drawing.Size(176, 21);
			this.ctlLocation.TabIndex = 9;
			this.ctlLocation.Click += new System.EventHandler(this.SetDirty);
			this.ctlLocation.SelectionChangeCommitted += new System.EventHandler(this.SetDirty);
			// 
			// ctlDivision
			// 
			this.ctlDivision.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlDivision.Location = new System.Drawing.Point(72, 48);
			this.ctlDivision.Name = "ctlDivision";
			this.ctlDivision.SelectedIndex = -1;
			this.ctlDivision.SelectedInt = 0;
			this.ctlDivision.SelectedValue = null;
			this.ctlDivision.Size = new System.Drawing.Size(176, 21);
			this.ctlDivision.TabIndex = 5;
			this.ctlDivision.Click += new System.EventHandler(this.SetDirty);
			this.ctlDivision.SelectionChangeCommitted += new System.EventHandler(this.SetDirty);
			// 
			// ctlManager
			// 
			this.ctlManager.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlManager.Location = new System.Drawing.Point(72, 0);
			this.ctlManager.Name = "ctlManager";
			this.ctlManager.SelectedIndex = -1;
			this.ctlManager.SelectedInt = 0;
			this.ctlManager.SelectedValue = null;
			this.ctlManager.Size = new System.Drawing.Size(176, 21);
			this.ctlManager.TabIndex = 1;
			this.ctlManager.SelectionChangeCommitted += new System.EventHandler(this.SetDirty);
			// 
			// ctlShift
			// 
			this.ctlShift.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlShift.Location = new System.Drawing.Point(72, 72);
			this.ctlShift.Name = "ctlShift";
			this.ctlShift.SelectedIndex = -1;
			this.ctlShift.SelectedInt = 0;
			this.ctlShift.SelectedValue = null;
			this.ctlShift.Size = new System.Drawing.Size(176, 21);
			this.ctlShift.TabIndex = 7;
			this.ctlShift.Click += new System.EventHandler(this.SetDirty);
			this.ctlShift.SelectionChangeCommitted += new System.EventHandler(this.SetDirty);
			// 
			// ctlDepartment
			// 
			this.ctlDepartment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlDepartment.Location = new System.Drawing.Point(72, 24);
			this.ctlDepartment.Name = "ctlDepartment";
			this.ctlDepartment.SelectedIndex = -1;
			this.ctlDepartment.SelectedInt = 0;
			this.ctlDepartment.SelectedValue = null;
			this.ctlDepartment.Size = new System.Drawing.Size(176, 21);
			this.ctlDepartment.TabIndex = 3;
			this.ctlDepartment.Click += new System.EventHandler(this.SetDirty);
			this.ctlDepartment.SelectionChangeCommitted += new System.EventHandler(this.SetDirty);
			// 
			// ctlOrganizationFilter
			// 
			this.Controls.Add(this.ctlLocation);
			this.Controls.Add(this.ctlDivision);
			this.Controls.Add(this.ctlManager);
			this.Controls.Add(this.ctlShift);
			this.Controls.Add(this.ctlDepartment);
			this.Controls.Add(this.lblLocation);
			this.Controls.Add(this.lblShift);
			this.Controls.Add(this.lblDivision);
			this.Controls.Add(this.lblDepartment);
			this.Controls.Add(this.lblManager);
			this.Name = "ctlOrganizationFilter";
			this.Size = new System.Drawing.Size(248, 120);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
