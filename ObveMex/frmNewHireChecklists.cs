/*
 * Shows an employee's new hire checks in an editable grid and writes the edits back when the form
 * closes. ShowDialog reads the title, the user's rights and the employee's checks over one
 * connection and fills the grid. When the employee has no checks and the user may write, it also
 * adds the company's checks as unsaved rows. On closing, pending grid edits are committed, and if
 * any rows were added or modified, Save writes them in grid order within one transaction.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// One employee's new hire checklist: each check with the date it was completed. An employee
	/// without a checklist starts from the company's new hire checklist. Closing saves the
	/// changed and added checks in one transaction; a failed save keeps the dialog open.
	/// </summary>
	public class frmNewHireChecklists : System.Windows.Forms.Form
	{
		private PrisaTia.ctlAxGridX ctlChecks;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		private int m_iEmployeeID;

		public frmNewHireChecklists()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int employeeID)
		{
			m_oGlobal = global;
			m_iEmployeeID = employeeID;
			ReadWriteEnum permission;
			EmployeeChecklistNewHireSelect[] checks;
			ChecklistItemX[] template = new ChecklistItemX[0];
			using (SqlConnection connection = global.OpenConnection())
			{
				Text = "New Hire Checklist for " + People.GetFullNameFromPersonID(connection, employeeID);
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWEnum.NewHireChecklist, employeeID);
				checks = (permission & ReadWriteEnum.Read) != 0 ? EmployeeChecklistNewHires.List(connection, employeeID) : new EmployeeChecklistNewHireSelect[0];
				// The company's checks are loaded only for an employee with no checks yet and only
				// for a user who may write, because those rows are saved on close.
				if (checks.Length == 0 && (permission & ReadWriteEnum.Write) != 0)
					template = ChecklistNewHires.List(connection);
			}
			// Maps the read/write right onto the grid: without read everything is denied, read
			// plus write allows read, write and create, and read alone allows only read.
			ctlChecks.SetPermission((permission & ReadWriteEnum.Read) == 0 ? ReadWriteCreateDeleteEnum.Denied
				: (permission & ReadWriteEnum.Write) != 0 ? ReadWriteCreateDeleteEnum.Read | ReadWriteCreateDeleteEnum.Write | ReadWriteCreateDeleteEnum.Create
				: ReadWriteCreateDeleteEnum.Read);
			ctlChecks.AllowDelete = false;
			ctlChecks.Unbind();
			foreach (EmployeeChecklistNewHireSelect check in checks)
				ctlChecks.Table.Rows.Add(new object[] { check.CheckID, check.Check, check.Completed.Value });
			ctlChecks.Bind();
			// The company's checks are added as new rows, so closing saves them for the employee.
			foreach (ChecklistItemX item in template)
				ctlChecks.Table.Rows.Add(new object[] { DBNull.Value, item.Check, DBNull.Value });
			ShowDialog(owner);
		}

		/// <summary>
		/// Builds the record for one grid row: column 1 is the check text and column 2 the
		/// completion date, which may be DBNull; order is the row's position in the grid.
		/// </summary>
		private EmployeeChecklistNewHire GetObjectFromColumnValues(DataRow row, int order)
		{
			EmployeeChecklistNewHire check = new EmployeeChecklistNewHire();
			check.EmployeeID = NullableInt.Int(m_iEmployeeID);
			check.Check = (string)row[1];
			check.Completed = new NullableDate(row[2]);
			check.Order = order;
			return check;
		}

		private void Save()
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = connection.BeginTransaction();
				try
				{
					// order counts every row, including unchanged ones, so a saved row's order
					// matches its position; for rows A unchanged, B modified and C added, B is
					// updated with order 1 and C inserted with order 2.
					int order = 0;
					foreach (DataRow row in ctlChecks.Table.Rows)
					{
						if (row.RowState == DataRowState.Added)
							row[0] = GetObjectFromColumnValues(row, order).Insert(transaction);
						else if (row.RowState == DataRowState.Modified)
							GetObjectFromColumnValues(row, order).Update(transaction, (int)row[0]);
						order++;
					}
					transaction.Commit();
				}
				catch
				{
					try { transaction.Rollback(); } catch { }
					throw;
				}
			}
			// AcceptChanges runs only after the commit, so after a failed save the rows stay Added
			// or Modified and the next close tries them again.
			ctlChecks.Table.AcceptChanges();
		}

		private void frmNewHireChecklists_Closing(object sender, CancelEventArgs e)
		{
			ctlChecks.EndCurrentEdit();
			if (ctlChecks.GetChanges(DataViewRowState.ModifiedCurrent | DataViewRowState.Added).Length == 0)
				return;
			try
			{
				Save();
			}
			catch (SqlException ex)
			{
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				e.Cancel = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlChecks = new PrisaTia.ctlAxGridX();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlChecks
			// 
			this.ctlChecks.Columns.Add("CheckID", typeof(int));
			DataGridTextBoxColumnStyle styCheck = new DataGridTextBoxColumnStyle("Check");
			styCheck.SetLongWidth();
			this.ctlChecks.AddColumnAndStyle(styCheck, typeof(string), false, "").MaxLength = 100;
			this.ctlChecks.AddColumnAndStyle(new DataGridDateTimeColumnStyle("Completed", true), typeof(object), true, DBNull.Value);
			this.ctlChecks.AlternatingBackColor = System.Drawing.Color.Lavender;
			this.ctlChecks.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlChecks.Location = new System.Drawing.Point(8, 8);
			this.ctlChecks.Name = "ctlChecks";
			this.ctlChecks.Size = new System.Drawing.Size(448, 264);
			this.ctlChecks.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(360, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// frmNewHireChecklists
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(464, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlChecks, this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmNewHireChecklists";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Hire Checklist";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmNewHireChecklists_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
