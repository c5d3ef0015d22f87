/*
 * Collects an employee's starting balances of unused leave hours, one grid row per leave type.
 * Rows come from the leave type list and cannot be added or deleted. The type name serves as the
 * row header, and only the hours column has an editing style. Save writes one earned-leave credit
 * for each type whose hours were changed to a positive value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using WellaRia;

namespace PrivaFen
{
	public class ctlLeaveInitial : PrisaTia.ctlAxGrid
	{
		private System.ComponentModel.Container components = null;

		public ctlLeaveInitial()
		{
			InitializeComponent();
			// Column 0 is TypeID, 1 is the type name and 2 is unused hours stored as seconds; Save
			// reads them by these indexes and names.
			Columns.Add("TypeID", typeof(int));
			Columns.Add("Type", typeof(string));

			PrisaTia.DataGridHoursColumnStyle oHoursColumnStyle = new PrisaTia.DataGridHoursColumnStyle("Unused Hours");
			oHoursColumnStyle.Minimum = 0;
			AddColumnAndStyle(oHoursColumnStyle, typeof(int));
			AllowNew = false;
			AllowDelete = false;
			RowHeaderColumnIndex = 1;
			RowHeaderWidth = 160;
		}

		public void InitWithOpenConnection(System.Data.SqlClient.SqlConnection openConnection)
		{
			WellaRia.LeaveTypeX [] adata = WellaRia.LeaveTypes.List(openConnection, true);
			this.Unbind();
			foreach (WellaRia.LeaveTypeX item in adata)
				this.Rows.Add(new object[] {item.TypeID, item.Type, 0});
			this.Bind();
		}

		/// <summary>
		/// The hire form passes its Global as well; the list needs only the connection.
		/// </summary>
		public void InitWithOpenConnection(System.Data.SqlClient.SqlConnection openConnection, QuaroTo.Global global)
		{
			InitWithOpenConnection(openConnection);
		}

		public void Save(System.Data.SqlClient.SqlTransaction transaction, int employeeID, System.DateTime effective)
		{
			// Only rows in the Modified state are read, and rows set back to 0 or less are
			// skipped. For example, entering 40 hours for a type inserts a credit of 144000
			// seconds, noted as Beginning Earned followed by the type name.
			System.Data.DataRow [] items = Table.Select("", "", System.Data.DataViewRowState.ModifiedCurrent);
			foreach (System.Data.DataRow item in items)
			{
				int seconds = (int)item[2];
				if (seconds > 0)
				{
					WellaRia.EmployeeLeaveEarned o = new WellaRia.EmployeeLeaveEarned();
					o.CreditSeconds = seconds;
					o.Effective = effective;
					o.EmployeeID = employeeID;
					o.Note = "Beginning Earned " + (string)item["Type"];
					o.TypeID = (int)item["TypeID"];
					o.Insert(transaction, true);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			// 
			// ctlLeaveInitial
			// 
			this.Name = "ctlLeaveInitial";
			this.Size = new System.Drawing.Size(376, 408);

		}
	}
}
