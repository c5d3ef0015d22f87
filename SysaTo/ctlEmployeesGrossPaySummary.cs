/*
 * Shows a two-column list of employee names and gross pay, and sends an edit of the selected row
 * to a compensation dialog. Init stores a closed connection and empties the list, and Requery then
 * appends one row per call. EditObject opens the connection only while it counts the selected
 * employee's compensations, closes it, and then picks the add, update or list dialog from that
 * count.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data.SqlClient;

using WellaRia;
using PrisaTia;
using WelleFen;
using ObveMex;
using SelriVel;

namespace SysaTo
{
	public class ctlEmployeesGrossPaySummary : ctlAxDetail
	{

		private System.Windows.Forms.ColumnHeader colEmployeeName;
		private System.Windows.Forms.ColumnHeader colEmployeeGrossPay;
		private System.Data.SqlClient.SqlConnection m_oConnection;
		/// <summary>
		/// Holds the ID of the last compensation seen by the most recent EditObject loop, and is
		/// read only when that loop counted at least one.
		/// </summary>
		private int m_oCompensationID;
		private int Count = 0;
		private System.ComponentModel.IContainer components = null;
	
		public ctlEmployeesGrossPaySummary()
		{
			InitializeComponent();
		}
		public void Init(SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
			lvItems.Items.Clear();
		}
		/// <summary>
		/// Requery appends without clearing, so calling it twice for the same employee shows two
		/// rows; only Init empties the list.
		/// </summary>
		public void Requery(int employeeID, string employeeName, decimal employeeGrossPay)
		{
			ListViewItem item = lvItems.Items.Add(employeeName);
			item.Tag = employeeID;
			item.SubItems.Add(employeeGrossPay.ToString());
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.colEmployeeName = new System.Windows.Forms.ColumnHeader();
			this.colEmployeeGrossPay = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colEmployeeName,
				this.colEmployeeGrossPay
			});
			this.lvItems.Size = new System.Drawing.Size(360, 240);
			this.btnDelete.Location = new System.Drawing.Point(368, 64);
			this.btnDelete.Visible = false;
			this.btnEdit.Enabled = true;
			this.btnEdit.Location = new System.Drawing.Point(368, 0);
			this.btnAdd.Location = new System.Drawing.Point(368, 96);
			this.btnAdd.Visible = false;
			this.colEmployeeName.Text = "Name";
			this.colEmployeeName.Width = 240;
			this.colEmployeeGrossPay.Text = "Gross Pay";
			this.colEmployeeGrossPay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colEmployeeGrossPay.Width = 120;
			// 
			// ctlEmployeesGrossPaySummary
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnDelete,
				this.btnEdit,
				this.btnAdd,
				this.lvItems});
			this.Name = "ctlEmployeesGrossPaySummary";
			this.Size = new System.Drawing.Size(464, 240);
			this.Load += new System.EventHandler(this.ctlEmployeesGrossPaySummary_Load);
			this.ResumeLayout(false);
		}
		#endregion
		
		#region Abstract Methods
		protected override void EditObject()
		{
			m_oConnection.Open();
			try
			{
				// Get the compensation ID for the employee - if more than one then take to list page, if only one take to
				// compensation form.
			
				EmployeeCompensationSelect[] EmployeeCompensation = EmployeeCompensations.List(m_oConnection, SelectedInt);
				// Count is a field, so it must be reset here; otherwise a second edit would add to
				// the previous employee's total.
				Count = 0;
				foreach(EmployeeCompensationSelect compensation in EmployeeCompensation)
				{
					
					Count = Count + 1;
					// This is overwritten on each pass, so with three compensations it ends
					// holding the third one's ID.
					m_oCompensationID = compensation.CompensationID;
				}
			}
			finally
			{
				// The connection is closed before any dialog opens, so each dialog receives it
				// closed.
				m_oConnection.Close();
			}
			
			if(Count == 1)
			{
				frmEmployeeCompensation frmEmployeeCompensation = new frmEmployeeCompensation();
				frmEmployeeCompensation.ShowDialogForUpdate(this, "$", m_oConnection, m_oCompensationID);
			}
			else if (Count > 1)
			{

				// Yes edits only the compensation captured last in the loop, and any other answer
				// opens the full list for the employee.
				DialogResult rc = StandardMsgs.Ask(this, "Do you want to edit the current record only ?", "Edit");
				if(rc == DialogResult.Yes)
				{
					frmEmployeeCompensation frmEmployeeCompensation = new frmEmployeeCompensation();
					frmEmployeeCompensation.ShowDialogForUpdate(this, "$", m_oConnection, m_oCompensationID);
				}
				else 
				{
					frmEmployeeCompensationsList frmEmployeeCompensationsList = new frmEmployeeCompensationsList();
					frmEmployeeCompensationsList.ShowDialog(this, m_oConnection,SelectedInt);
				}
			}
			else
			{
				// With zero compensations there is nothing to update, so the add form opens for
				// SelectedInt.
				frmEmployeeCompensation frmEmployeeCompensation = new frmEmployeeCompensation();
				frmEmployeeCompensation.ShowDialogForAdd(this,"$",m_oConnection,SelectedInt);
			}
		}
		#endregion
		private void ctlEmployeesGrossPaySummary_Load(object sender, System.EventArgs e)
		{
		}
	}

}
