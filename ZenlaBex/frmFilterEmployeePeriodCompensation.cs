/*
 * Filter dialog that adds a sort choice and a descending checkbox to the inherited
 * employee-and-period filter, then produces a compensation history report. ShowDialog reads the
 * saved sort settings, preselects them, and hands off to the base dialog. When the base calls
 * OpenReportAfterVerifyingEmployeeSelection, the code loads the employee's name and compensation
 * rows for the chosen period. It then writes the sort choice back to the user settings, runs the
 * report with a sort expression and shows it in a viewer under the MDI parent.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using PrisaTia;
using WelleFen;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterEmployeePeriodCompensation.
	/// </summary>
	public class frmFilterEmployeePeriodCompensation : frmFilterEmployeePeriod
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboSort;
		private System.Windows.Forms.CheckBox chkDescending;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Maps each EmployeeCompensationFieldEnum to its SortColumn, so a saved setting can find
		/// the matching combo item.
		/// </summary>
		private System.Collections.Hashtable m_oItemsHashedByField = new System.Collections.Hashtable();

		public frmFilterEmployeePeriodCompensation()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			cboSort.Items.Clear();
			foreach ( SortColumn oColumn in new SortColumn[] {
							new SortColumn( EmployeeCompensationFieldEnum.AnnualizedPay, "Annualized Pay", "Annualized Base" ),

							new SortColumn( EmployeeCompensationFieldEnum.EmploymentStatus, "Employment Status", "Employment Status" ),
							new SortColumn( EmployeeCompensationFieldEnum.FLSAStatus, "FLSA Status", "FLSA Status" ),
							new SortColumn( EmployeeCompensationFieldEnum.Position, "Job Title", "Job Title" ),
							new SortColumn( EmployeeCompensationFieldEnum.Note, "Note", "Note" ),
							new SortColumn( EmployeeCompensationFieldEnum.OtherCompensation, "Other Compensation", "Other Compensation" ),
							new SortColumn( EmployeeCompensationFieldEnum.PositionStatus, "Position Status", "Position Status" ),
							new SortColumn( EmployeeCompensationFieldEnum.Start, "Start Date", "Start" )
						 } )
			{
				cboSort.Items.Add( oColumn );
				m_oItemsHashedByField[oColumn.ColumnID] = oColumn;
			}
			// Index 7 is the last of the eight entries, Start Date, which stays selected if the
			// saved setting matches nothing.
			cboSort.SelectedIndex = 7;
		}

		public void ShowDialog( IWin32Window owner, QuaroTo.Global global, NullableInt personID, SelectedPeriod period )
		{
			MyShowDialog(owner, global, personID, period, global.UserSettings.EmploymentHistorySortColumn, global.UserSettings.EmploymentHistorySortDescending );
		}

		private void MyShowDialog( IWin32Window owner, QuaroTo.Global global, NullableInt personID, SelectedPeriod period, EmployeeCompensationFieldEnum sortField, bool sortDesc )
		{
			// If the saved field has no entry, the lookup yields null and the combo keeps its
			// current selection.
			SortColumn sortColumn = m_oItemsHashedByField[sortField] as SortColumn;
			if ( sortColumn != null )
				cboSort.SelectedItem = sortColumn;

			chkDescending.Checked = sortDesc;
			base.ShowDialog( owner, global, personID, period );
		}

		protected override void OpenReportAfterVerifyingEmployeeSelection()
		{
			
			DateTime startDate,endDate;
			GetPeriod ( out startDate , out endDate);
			DataTable data = default(System.Data.DataTable);
			string employeeName = null;

			using (System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
			{

				employeeName = People.GetFullNameFromPersonID( cn, EmployeeID.ID );
				using (IDataReader rd = EmployeeCompensations.ListAsDataReader( cn, EmployeeID.ID, startDate, endDate ))
					data = Data.ConvertDataReaderToDataTable( rd );
			}

			// Lets pending window messages run after the database work and before a message box or
			// report appears.
			System.Windows.Forms.Application.DoEvents();

			// With no rows, the user is told and the method returns, leaving the dialog open and
			// the sort settings unchanged.
			if ( data.Rows.Count == 0 )
			{
				StandardMsgs.Inform( this, "No compensation entries match your criteria.", "Empty Report" );
				return;
			}

			rptEmployeeCompensation report = new rptEmployeeCompensation();
			// The report caption is the employee name, with ", " and the period text appended
			// unless all periods are selected.
			string period = employeeName;
			if ( ! ctlPeriod.IsAllSelected )
				period += ", " + ctlPeriod.GetPeriodText();

			// The sort expression is the bracketed data column plus an optional " DESC". For
			// example, Annualized Pay descending gives "[Annualized Base] DESC". The plain "Start"
			// is used only when no item is selected. Settings are saved here, so they persist only
			// when a report is actually produced.
			string sortClause = "Start";
			SortColumn sortColumn = cboSort.SelectedItem as SortColumn;
			if ( sortColumn != null )
			{
				sortClause = "[" + sortColumn.Column + "]";
				m_oGlobal.UserSettings.EmploymentHistorySortColumn = sortColumn.ColumnID;
			}
			m_oGlobal.UserSettings.EmploymentHistorySortDescending = chkDescending.Checked;
			if ( chkDescending.Checked )
				sortClause += " DESC";

			report.Run( data, sortClause, m_oGlobal.CompanySettings.Currency, period );

			frmReportViewer viewer = new frmReportViewer();
			// The MDI parent is taken from Owner before Close runs, and the viewer is then shown
			// under that parent.
			System.Windows.Forms.Form parent = WindowUtilities.GetMDIParent( (Control)this.Owner );

			Close();
			viewer.Show( parent, report );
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cboSort = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chkDescending = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Visible = true;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(304, 216);
			this.btnClose.TabIndex = 110;
			this.btnClose.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 216);
			this.btnPreview.TabIndex = 100;
			this.btnPreview.Visible = true;
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.Visible = true;
			// 
			// label3
			// 
			this.label3.Visible = true;
			// 
			// cboSort
			// 
			this.cboSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSort.Location = new System.Drawing.Point(56, 176);
			this.cboSort.Name = "cboSort";
			this.cboSort.Size = new System.Drawing.Size(136, 21);

			this.cboSort.TabIndex = 25;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 176);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 21);

			this.label1.TabIndex = 20;
			this.label1.Text = "&Sort by";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkDescending
			// 
			this.chkDescending.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDescending.Location = new System.Drawing.Point(200, 176);
			this.chkDescending.Name = "chkDescending";
			this.chkDescending.TabIndex = 30;
			this.chkDescending.Text = "Descending";
			// 
			// frmFilterEmployeePeriodCompensation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 248);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.btnClose,
																																	this.btnPreview,
																																	this.ctlEmployeeID,
																																	this.label3,
																																	this.ctlPeriod,
																																	this.chkDescending,
																																	this.label1,
																																	this.cboSort});
			this.Name = "frmFilterEmployeePeriodCompensation";
			this.Text = "Position and Compensation History";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Combo item for one sort option. ToString supplies the text shown in the list, while
		/// Column holds the data column named in the sort expression. These can differ: "Annualized
		/// Pay" sorts on "Annualized Base". ColumnID is the key stored in the user settings.
		/// </summary>
		class SortColumn
		{
			string m_tDescription;
			public string Column;
			public EmployeeCompensationFieldEnum ColumnID;
			public SortColumn( EmployeeCompensationFieldEnum columnID, string description, string column )
			{
				m_tDescription = description;
				Column = column;
				ColumnID = columnID;
			}
			public override string ToString()
			{
				return m_tDescription;
			}
		}
	}
}
