/*
 * Gathers the filters for an attendance history report in a fixed modal dialog: an employee, a
 * leave type, a reporting period and whether earned leave is shown. A ShowDialog overload briefly
 * opens the caller's connection to fill the period, employee and type controls, then closes it and
 * shows the form. Changing the employee or type re-checks whether the earned-leave checkbox can be
 * used. Preview reopens the same connection and loads matching rows into a table. It then either
 * shows a titled report under the owner's MDI parent or says nothing matched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using WellaRia;
using TorreRix;
using ZenlaBex;
using SelriVel;

namespace ZenlaBex
{
	public class frmAttendanceHistoryFilter : System.Windows.Forms.Form
	{
		private ctlFilterList ctlFilterList1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnPreview;

		/// <summary>
		/// Null until a ShowDialog overload runs. Preview opens it again, so the form must be
		/// opened through one of those overloads.
		/// </summary>
		private SqlConnection m_oConnection;
		private SelriVel.ctlSelectEmployee ctlSelectEmployee1;
		private System.Windows.Forms.Label label2;
		private SelriVel.ctlSelectLeaveType ctlType;
		private System.Windows.Forms.CheckBox chkShowEarned;
		private System.ComponentModel.Container components = null;
 
		public frmAttendanceHistoryFilter()
		{
			InitializeComponent();
		}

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
		#region Designer Stuff
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlFilterList1 = new ctlFilterList();
			this.ctlType = new ctlSelectLeaveType();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.chkShowEarned = new System.Windows.Forms.CheckBox();
			this.ctlSelectEmployee1 = new ctlSelectEmployee();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlFilterList1
			// 
			this.ctlFilterList1.Location = new System.Drawing.Point(8, 80);
			this.ctlFilterList1.Name = "ctlFilterList1";
			this.ctlFilterList1.Noun = "history";
			this.ctlFilterList1.SelectedRadio = WellaRia.HistoryRadioEnum.StandardRange;
			this.ctlFilterList1.Size = new System.Drawing.Size(392, 104);
			this.ctlFilterList1.TabIndex = 5;
			this.ctlFilterList1.Verb = "List";
			// 
			// ctlType
			// 
			this.ctlType.Location = new System.Drawing.Point(64, 40);
			this.ctlType.Name = "ctlType";
			this.ctlType.Size = new System.Drawing.Size(176, 21);
			this.ctlType.TabIndex = 3;
			this.ctlType.TypeID = 0;
			this.ctlType.SelectionChangeCommitted += new System.EventHandler(this.Check_btnPreview);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Show";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(200, 192);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(304, 192);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 7;
			this.btnPreview.Text = "Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// chkShowEarned
			// 
			this.chkShowEarned.Location = new System.Drawing.Point(248, 40);
			this.chkShowEarned.Name = "chkShowEarned";
			this.chkShowEarned.Size = new System.Drawing.Size(120, 24);
			this.chkShowEarned.TabIndex = 4;
			this.chkShowEarned.Text = "Show earned leave";
			// 
			// ctlSelectEmployee1
			// 
			this.ctlSelectEmployee1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectEmployee1.Location = new System.Drawing.Point(64, 8);
			this.ctlSelectEmployee1.Name = "ctlSelectEmployee1";
			this.ctlSelectEmployee1.SelectedIndex = -1;
			this.ctlSelectEmployee1.SelectedInt = 0;
			this.ctlSelectEmployee1.SelectedValue = null;
			this.ctlSelectEmployee1.Size = new System.Drawing.Size(176, 21);
			this.ctlSelectEmployee1.TabIndex = 1;
			this.ctlSelectEmployee1.SelectionChangeCommitted += new System.EventHandler(this.Check_btnPreview);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 24);
			this.label2.TabIndex = 0;
			this.label2.Text = "Employee";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// frmAttendanceHistoryFilter
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 223);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.ctlSelectEmployee1);
			this.Controls.Add(this.chkShowEarned);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ctlType);
			this.Controls.Add(this.ctlFilterList1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAttendanceHistoryFilter";
			this.ShowInTaskbar = false;
			this.Text = "Attendance History Filter";
			this.ResumeLayout(false);

		}
		#endregion

		public void ShowDialog( IWin32Window owner, SqlConnection connection, PeriodOptionEnum selectedOption, NullableID personID, NullableID typeID, bool showEarned )
		{
			m_oConnection = connection;
			// The caller owns the connection and must pass it closed. It stays open only while the
			// three lists load, and is closed again before the dialog shows.
			m_oConnection.Open();
			try
			{
				ctlFilterList1.Init( m_oConnection, selectedOption );
				ctlSelectEmployee1.Requery( m_oConnection, personID );
				ctlType.Requery( m_oConnection, typeID, SelectLeaveTypeOptionEnum.LeaveAll | SelectLeaveTypeOptionEnum.TardinessAll );
			}
			finally
			{
				m_oConnection.Close();
			}

			chkShowEarned.Checked = showEarned;
			// With one argument this resolves to the base Form.ShowDialog, so it blocks until the
			// dialog closes and its DialogResult is dropped.
			this.ShowDialog( owner );
		}

		public void ShowDialog( IWin32Window owner, SqlConnection connection, PeriodOptionEnum selectedOption, NullableID personID )
		{
			// Opens with no leave type picked and earned leave hidden.
			this.ShowDialog( owner, connection, selectedOption, personID, new NullableID(), false );
		}

		private void EnableDisableCheckbox()
		{
			LeaveTypeX type = ctlType.SelectedType;
			// TypeID Int32.MaxValue marks the combined leave-and-tardiness entry, which is not a
			// LeaveType and must not be cast. Earned leave can be toggled only for that entry or
			// for a paid type.
			chkShowEarned.Enabled = ( type != null ) && ( ( type.TypeID == Int32.MaxValue ) || ( ( LeaveType ) type ).Paid );
		}

/// <summary>
/// The period, employee and type are read from the controls at click time, not from the values
/// passed to ShowDialog.
/// </summary>
private void btnPreview_Click(object sender, System.EventArgs e)
{
	DateTime start, end;
	ctlFilterList1.GetPeriod( out start, out end );
	EmployeeOrgFilter filter = new EmployeeOrgFilter();
	ctlSelectEmployee1.SelectedID.CopyTo( filter.EmployeeID );

	m_oConnection.Open();
	DataTable dt;
	try
	{
		IDataReader itemsReader = EmployeeLeaves.ListAsDataReader( m_oConnection, start, end, ctlType.SelectedID.ID, chkShowEarned.Checked, filter );
		// The reader is copied into a table while the connection is still open, because it cannot
		// be read once the connection closes.
		dt = Data.ConvertDataReaderToDataTable( itemsReader );
	}
	finally
	{
		m_oConnection.Close();
	}

	// With no rows the dialog stays open so the filters can be changed and tried again.
	if ( dt.Rows.Count > 0 )
	{
		// The parent is looked up before this dialog closes.
		System.Windows.Forms.Form parent = WindowUtilities.GetMDIParent( this.Owner );
		LeaveTypeX type = ctlType.SelectedType;
		string typeName;
		string typeTitle;
		// A null selection and the combined entry share the same wording, so the cast below only
		// runs for a real single type.
		if ( ( type == null ) || ( type.TypeID == Int32.MaxValue ) )
		{
			typeName = "Leave and Tardiness";
			typeTitle = "Leave";
		}
		else
		{
			typeName = ( ( LeaveType ) type ).Type;
			typeTitle = ( ( LeaveType ) type ).Type;
		}

		// For example, with no type picked and the checkbox enabled but unchecked, the title is
		// "Leave and Tardiness History, " plus the period text plus " (Earned Leave Hidden)".
		string newTitle = typeName + " History, " + ctlFilterList1.GetPeriodText();
		// The suffix is added only when the checkbox applies and is unchecked.
		if ( ( chkShowEarned.Enabled ) && ( ! chkShowEarned.Checked ) )
		{
			newTitle = newTitle + " (Earned " + typeTitle + " Hidden)";
		}
		AttendanceHistoryReport report = new AttendanceHistoryReport();
		report.Run( dt, newTitle );

		frmReportViewer viewer = new frmReportViewer();
		// The viewer is shown modeless under the parent, so it stays open after this dialog
		// closes.
		this.Close();
		viewer.Show( parent, report );
	}
	else
	{
		StandardMsgs.Inform( "Nothing met your criteria.", "Empty report" );
	}	
}

		/// <summary>
		/// Both the employee and type selectors route here. The ShowDialog overloads never call
		/// EnableDisableCheckbox, so the checkbox keeps its designer state until one of these
		/// events fires.
		/// </summary>
		private void Check_btnPreview(object sender, System.EventArgs e)
		{
			EnableDisableCheckbox();
		}

	}
}
