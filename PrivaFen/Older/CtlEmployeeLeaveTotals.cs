/*
 * Shows one employee's leave per type as of a date: hours available, accumulated and scheduled, an
 * annualized accrual, and the accrual rate with its period. The constructor builds the fixed
 * column layout once, and each Requery refills rows for the stored or given employee and date.
 * Rows are filled only when the base class permission includes Read. Each fill rebuilds the type
 * mask from the returned types and subscribes to the leave sync if one was supplied, so matching
 * notifications refill the grid.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using TorreRix;
using WellaRia;
using PrisaTia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Employee leave.
	/// </summary>
	public class ctlEmployeeLeaveTotals : ctlAxGrid, IRequeryLeave
	{
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Employee whose leave is shown; stored by every Requery that takes one, even when Read
        /// permission is missing.
        /// </summary>
        private int m_iEmployeeID;
		private SqlConnection m_oConnection;
        private DateTime m_dtDate;
		private RequeryLeaveSync m_oLeaveSync;
        /// <summary>
        /// OR of the TypeID of each row shown; a notification must share a bit with it.
        /// </summary>
        private int m_iTypeMask;
		public ctlEmployeeLeaveTotals()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            AllowNew = false;
            AllowDelete = false;

			// Column 0 holds the type name and the five columns added below are indexes 1 to 5, in
			// the order rows assign them.
			Columns.Add("Type of Leave", typeof(System.String));
            DataGridTextRO columnRO;
            System.Drawing.Graphics oGraphics = this.CreateGraphics();
            columnRO = new DataGridTextRO();
            columnRO.ReadOnly = true;
            columnRO.HeaderText = "Available (Hrs)";
            columnRO.MappingName = "Available";
            columnRO.Alignment = HorizontalAlignment.Center;
            // Each width is the header text's measured width plus 4 pixels.
            columnRO.Width = oGraphics.MeasureString(columnRO.HeaderText, dataGrid1.Font).ToSize().Width + 4;
			AddColumnAndStyle(columnRO, typeof(System.String));
            columnRO = new DataGridTextRO();
            columnRO.ReadOnly = true;
            columnRO.HeaderText = "Accumulated";
            columnRO.MappingName = "Accumulated";
            columnRO.Alignment = HorizontalAlignment.Center;
            columnRO.Width = oGraphics.MeasureString(columnRO.HeaderText, dataGrid1.Font).ToSize().Width + 4;
			AddColumnAndStyle(columnRO, typeof(System.String));
            columnRO = new DataGridTextRO();
            columnRO.ReadOnly = true;
            columnRO.HeaderText = "Scheduled";
            columnRO.MappingName = "Scheduled";
            columnRO.Alignment = HorizontalAlignment.Center;
            columnRO.Width = oGraphics.MeasureString(columnRO.HeaderText, dataGrid1.Font).ToSize().Width + 4;
            AddColumnAndStyle(columnRO, typeof(System.String));
            columnRO = new DataGridTextRO();
            columnRO.ReadOnly = true;
            columnRO.HeaderText = "Annualized Accrual";
            columnRO.MappingName = "AnnualizedRate";
            columnRO.Alignment = HorizontalAlignment.Center;
            columnRO.Width = oGraphics.MeasureString(columnRO.HeaderText, dataGrid1.Font).ToSize().Width + 4;
            AddColumnAndStyle(columnRO, typeof(System.String));
            columnRO = new DataGridTextRO();
            columnRO.ReadOnly = true;
            columnRO.HeaderText = "Accrual (Hrs)";
            columnRO.MappingName = "Accrual";
            columnRO.Alignment = HorizontalAlignment.Center;
            // Sized from a sample of a long rate and period, so accrual cells fit the column.
            columnRO.Width = oGraphics.MeasureString("9999.99 Semiannually", dataGrid1.Font).ToSize().Width + 4;
            AddColumnAndStyle(columnRO, typeof(System.String));
            oGraphics.Dispose();

            RowHeaderColumnIndex = 0;
            RowHeaderWidth = 120;
        }
		/// <summary>
		/// Stores only the connection and sync; the employee and date come from the Requery
		/// overloads.
		/// </summary>
		public void Init(SqlConnection closedConnection, RequeryLeaveSync leaveSync)
		{
			m_oConnection = closedConnection;
			m_oLeaveSync = leaveSync;
		}
		public void RequeryBCEntryChanged(RequeryLeaveArgs newArg, RequeryLeaveArgs oldArg)
		{
			if (DoRequeryLeaveArgsMatch(newArg) || DoRequeryLeaveArgsMatch(oldArg))
			{
				Requery();
			}
		}
		public void RequeryBCEntryAdded(RequeryLeaveArgs [] newArgs)
		{
			bool match = false;
			
			foreach (RequeryLeaveArgs arg in newArgs)
			{
				match = DoRequeryLeaveArgsMatch(arg);
				if (match)
				{
					break;
				}
			}
			
			if (match)
			{
				Requery();
			}
		}
		/// <summary>
		/// Only the employee and the type mask are tested. An entry's start is not compared with
		/// m_dtDate, so a change on any date for this employee rebuilds the grid.
		/// </summary>
		private bool DoRequeryLeaveArgsMatch(RequeryLeaveArgs arg)
		{
			bool match = false;

			if (arg != null)
			{
				match = arg.EmployeeID == m_iEmployeeID;
                if (match)
                {
                    match = (arg.TypeMask & m_iTypeMask) != 0;
                }
			}

			return match;
		}

		// IRequery
		public void Requery()
		{
			// The finally keeps the connection closed between calls, even when the rebuild throws.
			m_oConnection.Open();
			try 
			{
				Requery(m_oConnection);
			} 
			finally
			{
				m_oConnection.Close();
			}
		}
		/// <summary>
		/// Reuses the stored employee and date, which is how notifications rebuild without
		/// arguments.
		/// </summary>
		public void Requery(SqlConnection openConnection)
		{
			Requery(openConnection, m_iEmployeeID, m_dtDate);
		}
        public void Requery(int employeeID, DateTime date)
        {
            m_iEmployeeID = employeeID;
            m_dtDate = date;
            Requery();
        }

		public void Requery(SqlConnection openConnection, int employeeID, DateTime date)
		{
            m_iEmployeeID = employeeID;

            // Without Read permission the date, caption, rows and mask keep their previous values.
            if ((m_iPermission & WelleFen.Permission.Read) != 0)
            {
                m_dtDate = date;
                LeaveTypeXSummary[] aAccumulated = EmployeeLeaves.SummarizeAccruedLeaveForEmployee(openConnection, employeeID, date);

                Caption = "Leave as of " + date.ToShortDateString();

                // Rebuilt only from the types returned for this employee and date.
                m_iTypeMask = 0;
                // Rows are added while unbound and the table is bound again once all are in.
                Unbind();
                DataRow row;
                foreach (LeaveTypeXSummary item in aAccumulated)
                {
                    row = Table.NewRow();
                    row[0] = item.Type;
                    row[1] = DateUtilities.ConvertSecondsToHoursText(item.Available, HoursFormat.Decimal);
                    row[2] = DateUtilities.ConvertSecondsToHoursText(item.Accumulated, HoursFormat.Decimal);
                    row[3] = DateUtilities.ConvertSecondsToHoursText(item.Scheduled, HoursFormat.Decimal);
                    row[4] = DateUtilities.ConvertSecondsToHoursText(item.AnnualizedRate, HoursFormat.Decimal);
                    // A zero rate is shown empty; otherwise the hours text is followed by the
                    // period name.
                    row[5] = (item.Rate == 0 ? "" : (DateUtilities.ConvertSecondsToHoursText(item.Rate) + " " + item.Period));
                    Rows.Add(row);
                    m_iTypeMask |= item.TypeID;
                }
                Bind();

                // Subscribes only when a sync was given to Init, so without one this grid never
                // refills on its own.
                if (m_oLeaveSync != null)
                {
                    m_oLeaveSync.Subscribe(this);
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
				if(m_oLeaveSync != null)
				{
					m_oLeaveSync.Unsubscribe(this);
				}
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
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.AccessibleName = "DataGrid";
            this.dataGrid1.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
            // 
            // lblTitle
            // 
            this.lblTitle.Text = "Unused Leave, Scheduled Leave, and Accrual as of ";
            this.Caption = "Unused Leave, Scheduled Leave, and Accrual as of ";
            // 
            // ctlEmployeeLeaveTotals
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.dataGrid1,
            this.lblTitle});
            this.Name = "ctlEmployeeLeaveTotals";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
