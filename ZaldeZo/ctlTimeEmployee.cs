/*
 * A user control that shows and edits one employee's time entries for a date range chosen in a
 * filter, building on ctlTimeButtons. Requery(int) loads the employee's timecard schema and the
 * current user's right to change it, then calls the parameterless Requery. That Requery reads the
 * period from the filter, fetches the matching entries and hands them to the base class. Changing
 * the filter saves pending edits and reloads, and SaveAlso writes the schema using the transaction
 * it is given.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using SelriVel;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZaldeZo
{
	public class ctlTimeEmployee : ctlTimeButtons
	{
		private System.Windows.Forms.Label lblTimecardFilter;
		private ctlSelectDateRange ctlTimecardFilter;

		/// <summary>
		/// EmployeeID returns this same instance, so callers see its ID change on later loads.
		/// </summary>
		private NullableInt m_oEmployeeID      = new NullableInt();
		/// <summary>
		/// Holds the employee that the parameterless Requery loads, including when the filter
		/// handler reloads with the last value.
		/// </summary>
		private int         m_iEmployeeIDtoRequery;

		public NullableInt EmployeeID { get { return m_oEmployeeID; } }

		private System.ComponentModel.Container components = null;

		public ctlTimeEmployee()
		{
			InitializeComponent();
		}

		public void Requery( int employeeID )
		{
			// The schema and permission setup runs whenever a different employee is loaded.
			// The filter setup runs only while no employee is loaded.
			if( m_oEmployeeID.IsNull || m_oEmployeeID.ID != employeeID )
			{
				int  schemaID;
				bool permittedToChange;
				using( SqlConnection cn = m_oGlobal.OpenConnection() )
				{
					schemaID          = Employees.GetTimecardSchemaID( cn, employeeID );
					permittedToChange = Permissions.GetPermissionOnAttributeForCurrentUser( cn, PermissionAttributeWEnum.TimecardSchema, employeeID );
				}

				// On the first load the filter gets its options here, before Requery reads
				// SelectedPeriod.
				if( m_oEmployeeID.IsNull )
					ctlTimecardFilter.FillOptionsForTimeCards( m_oGlobal );
				SetSchema( schemaID );
				ctlSchema.Enabled = permittedToChange;
			}
			// The ID is staged because the parameterless Requery reads it. EmployeeID stays null
			// until the first load finishes.
			m_iEmployeeIDtoRequery = employeeID;
			Requery();
			m_oEmployeeID.ID = m_iEmployeeIDtoRequery;
			// New rows default to this employee.
			m_oEmployeeIDColumn.DefaultValue = m_oEmployeeID;
		}

		protected override void SaveAlso( SqlTransaction transaction )
		{
			// The schema is written only when the user may change it, because Requery enables
			// ctlSchema from that permission.
			if( ctlSchema.Enabled )
				Employees.UpdateTimecardSchemaID( transaction, m_oEmployeeID.ID, ctlSchema.SelectedInt );
		}

		/// <summary>
		/// This is hidden from the designer so the read-only period is never serialized.
		/// </summary>
		[ReadOnly(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public PeriodOption SelectedPeriod
		{
			get { return ctlTimecardFilter.SelectedPeriod; }
		}

		protected override void Requery()
		{
			PeriodOption period = ctlTimecardFilter.SelectedPeriod;
			RepaintColumns();
			EmployeeTimeSelect[] times;
			using( SqlConnection cn = m_oGlobal.OpenConnection() )
				times = EmployeeTimes.List( cn, new EmployeeTimeFilter( m_iEmployeeIDtoRequery, period.Start, period.Stop ) );
			base.Requery( times );
			SetRateFromChangedEmployeeProject( NullableInt.Int( m_iEmployeeIDtoRequery ), NullableInt.Null, 0, null );
		}

		private void ctlTimecardFilter_SelectionChangeCommitted( object sender, System.EventArgs e )
		{
			// Unsaved edits are saved before the rows are reloaded for the new period.
			if( Dirty ) Save();
			// Reuses the staged employee ID, so the current employee is reloaded for the new
			// period.
			Requery();
		}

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



		/// <summary>
		/// Places the filter label and date range control below the schema row and wires the
		/// filter's commit event to the reload handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTimecardFilter = new System.Windows.Forms.Label();
			this.ctlTimecardFilter = new SelriVel.ctlSelectDateRange();
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(528, 88);
			this.btnDelete.Text = "&Delete Entry";
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(528, 56);
			this.btnAdd.Text = "&Add Time";
			// 
			// ctlSchema
			// 
			this.ctlSchema.BackColor = System.Drawing.SystemColors.ControlDark;
			this.ctlSchema.Location = new System.Drawing.Point(88, 0);
			this.ctlSchema.Size = new System.Drawing.Size(200, 21);
			this.ctlSchema.TabIndex = 1;
			// 
			// btnSchemas
			// 
			this.btnSchemas.BackColor = System.Drawing.SystemColors.ControlDark;
			this.btnSchemas.Location = new System.Drawing.Point(292, 0);
			this.btnSchemas.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Size = new System.Drawing.Size(88, 21);
			// 
			// pnlHost
			// 
			this.pnlHost.Location = new System.Drawing.Point(0, 56);
			this.pnlHost.Size = new System.Drawing.Size(520, 240);
			this.pnlHost.TabIndex = 20;
			// 
			// lblTimecardFilter
			// 
			this.lblTimecardFilter.Location = new System.Drawing.Point(0, 24);
			this.lblTimecardFilter.Name = "lblTimecardFilter";
			this.lblTimecardFilter.Size = new System.Drawing.Size(88, 22);
			this.lblTimecardFilter.TabIndex = 10;
			this.lblTimecardFilter.Text = "Show entries for";
			this.lblTimecardFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTimecardFilter
			// 
			this.ctlTimecardFilter.Location = new System.Drawing.Point(88, 24);
			this.ctlTimecardFilter.Name = "ctlTimecardFilter";
			this.ctlTimecardFilter.Size = new System.Drawing.Size(200, 22);
			this.ctlTimecardFilter.TabIndex = 2012;
			this.ctlTimecardFilter.SelectionChangeCommitted += new System.EventHandler(this.ctlTimecardFilter_SelectionChangeCommitted);
			// 
			// ctlTimeEmployee
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnAdd,
																		  this.btnDelete,
																		  this.label2,
																		  this.pnlHost,
																		  this.btnSchemas,
																		  this.lblTimecardFilter,
																		  this.ctlTimecardFilter,
																		  this.ctlSchema});
			this.Name = "ctlTimeEmployee";
			this.Size = new System.Drawing.Size(624, 296);
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
