/*
 * Shows one employee's time entries for a period picked in a date-range filter, on top of the
 * button grid control. The first Requery(int) call, made while EmployeeID is still null, loads the
 * employee's timecard schema ID and whether the current user may change it. It also fills the
 * filter's period options, applies the schema and enables the schema picker to match. Each call
 * then stores the ID for the parameterless Requery, which lists that employee's entries between
 * the selected period's Start and Stop. Afterwards the ID is recorded as EmployeeID and as the
 * default for new rows.
 */
using System;
using WellaRia;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using SelriVel;
using QuaroTo;

namespace RalveVelCtls
{
	/// <summary>
	/// Summary description for ctlTimeEmployee.
	/// </summary>
	public class ctlTimeEmployee : ctlTimeButtons
	{
		private System.Windows.Forms.Label lblTimecardFilter;
		private SelriVel.ctlSelectDateRange ctlTimecardFilter;

		/// <summary>
		/// Employee that the parameterless Requery lists entries for; it is set before that call,
		/// so the query already uses the new ID.
		/// </summary>
		private int m_iEmployeeIDtoRequery = 0;
		/// <summary>
		/// Stays null until the first Requery(int) finishes, so the schema setup runs only on that
		/// first call and later calls for another employee skip it.
		/// </summary>
		private NullableInt m_oEmployeeID = new NullableInt();
		public NullableInt EmployeeID{ get{ return m_oEmployeeID; } }



		private System.ComponentModel.Container components = null;

		public ctlTimeEmployee()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Requery( int employeeID)
		{
			if( m_oEmployeeID.IsNull )
			{
				int iSchemaID;
				bool canUpdateSchema;
				using(SqlConnection oConnection = m_oGlobal.OpenConnection() )
				{
					iSchemaID = Employees.GetTimecardSchemaID(oConnection, employeeID);
					canUpdateSchema = Permissions.GetPermissionOnAttributeForCurrentUser(oConnection, WellaRia.PermissionAttributeWEnum.xTimecardSchemaID, employeeID);
				}
				ctlTimecardFilter.FillOptionsForTimeCards(m_oGlobal);
				SetSchema(iSchemaID);
				// The picker's Enabled state also decides, in SaveAlso, whether the schema choice
				// is written back.
				ctlSchema.Enabled = canUpdateSchema;
			} // if

			m_iEmployeeIDtoRequery = employeeID;
			Requery();
			// EmployeeID and the column default are updated only after the query returns, so an
			// exception during loading leaves them at the previous employee.
			m_oEmployeeID.ID = m_iEmployeeIDtoRequery;
			m_oEmployeeIDColumn.DefaultValue = m_oEmployeeID;
		} // Requery

		protected override void SaveAlso( SqlTransaction transaction)
		{
			// The schema ID is written in the same transaction as the save only when the user was
			// allowed to change it.
			if( ctlSchema.Enabled )
				Employees.UpdateTimecardSchemaID(transaction, m_oEmployeeID.ID, ctlSchema.SelectedInt);
		} // SaveAlso

		[ReadOnly(true), Browsable(false)]
		public SelriVel.PeriodOption SelectedPeriod { get{ return ctlTimecardFilter.SelectedPeriod; } }
		
		protected override void Requery()
		{
			// The selected period supplies the Start and Stop dates passed to the entry filter
			// below.
			PeriodOption oOption = ctlTimecardFilter.SelectedPeriod;

			// first, change the titles on the grid to match the current detail level
			RepaintColumns();

			// then get the data
			EmployeeTimeSelect[] aoEmployeeTime;
			using(SqlConnection oConnection = m_oGlobal.OpenConnection() )
				aoEmployeeTime = EmployeeTimes.List(oConnection, 
					new WellaRia.EmployeeTimeFilter(m_iEmployeeIDtoRequery, oOption.Start, oOption.Stop));

			// custom display
			base.Requery(aoEmployeeTime);
			SetRateFromChangedEmployeeProject(NullableInt.Int(m_iEmployeeIDtoRequery), NullableInt.Null, 0, null);
		} // Requery

		#region range selected
		private void ctlTimecardFilter_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// Pending edits are saved before the grid is refilled for the newly chosen period.
			if( Dirty )
				Save();
			Requery();
		}
		#endregion

		#region required dispose and generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				} // if
			} // if
			base.Dispose(disposing);
		} // Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTimecardFilter = new System.Windows.Forms.Label();
			this.ctlTimecardFilter = new SelriVel.ctlSelectDateRange();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(352, 96);
			this.btnDelete.Text = "&Delete Entry";
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(352, 64);
			this.btnAdd.Text = "&Add Time";
			// 
			// ctlSchema
			// 
			this.ctlSchema.Location = new System.Drawing.Point(88, 32);
			this.ctlSchema.Size = new System.Drawing.Size(200, 21);
			// 
			// btnSchemas
			// 
			this.btnSchemas.Location = new System.Drawing.Point(296, 32);
			// 
			// dataGrid1
			// 
			this.dataGrid1.Location = new System.Drawing.Point(0, 64);
			this.dataGrid1.Size = new System.Drawing.Size(344, 232);
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(0, 32);
			this.lblTitle.Size = new System.Drawing.Size(88, 21);
			this.lblTitle.Text = "Time schema";
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(0, 64);
			this.panel1.Size = new System.Drawing.Size(344, 232);
			// 
			// lblTimecardFilter
			// 
			this.lblTimecardFilter.Name = "lblTimecardFilter";
			this.lblTimecardFilter.Size = new System.Drawing.Size(88, 22);
			this.lblTimecardFilter.TabIndex = 10;
			this.lblTimecardFilter.Text = "Show entries for";
			this.lblTimecardFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTimecardFilter
			// 
			this.ctlTimecardFilter.Location = new System.Drawing.Point(88, 0);
			this.ctlTimecardFilter.Name = "ctlTimecardFilter";
			this.ctlTimecardFilter.Size = new System.Drawing.Size(200, 22);
			this.ctlTimecardFilter.TabIndex = 20;
			this.ctlTimecardFilter.SelectionChangeCommitted += new System.EventHandler(this.ctlTimecardFilter_SelectionChangeCommitted);
			// 
			// ctlTimeEmployee
			// 
			this.Caption = "Time schema";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnSchemas,
																		  this.lblTimecardFilter,
																		  this.ctlTimecardFilter,
																		  this.ctlSchema,
																		  this.panel1,
																		  this.dataGrid1,
																		  this.lblTitle,
																		  this.btnAdd,
																		  this.btnDelete});
			this.ControlsTop = 64;
			this.Name = "ctlTimeEmployee";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	} // class ctlTimeEmployee
} // namespace
