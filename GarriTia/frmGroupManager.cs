/*
 * Lets the user pick employees and one manager choice, then writes that manager to every picked
 * employee inside one SQL transaction. ShowDialog stores the Global and fills both lists before
 * the form opens, and btnOK_Click and Save depend on that stored Global. After a commit, the
 * people sync's RaiseDirtyIfClean is called.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace GarriTia
{
	/// <summary>
	/// Gives a group of employees one manager (or none): the employees are picked in the list,
	/// and OK writes the new manager for all of them in one transaction.
	/// </summary>
	public class frmGroupManager : System.Windows.Forms.Form
	{
		private SelriVel.ctlEmployeesList ctlEmployees;
		private System.Windows.Forms.Label lblManager;
		private SelriVel.ctlSelectEmployee ctlManager;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;

		public frmGroupManager()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Callers must use this overload rather than the plain ShowDialog, because this is the
		/// only place that sets m_oGlobal for Save.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			ctlEmployees.Init(global);
			// Any active employee can become the group's manager, as in the person window.
			using (SqlConnection connection = global.OpenConnection())
				ctlManager.Requery(connection, "<No Manager>");
			ShowDialog(owner);
		}

		/// <summary>
		/// Writes the manager for every chosen employee; nothing is written when one fails.
		/// </summary>
		private void Save(int[] employeeIDs, NullableInt managerID)
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = connection.BeginTransaction();
				try
				{
					foreach (int employeeID in employeeIDs)
						Employees.UpdateManager(transaction, employeeID, managerID);
					transaction.Commit();
				}
				catch
				{
					// A failing rollback is swallowed so that the original error, not the rollback
					// error, is what gets rethrown to btnOK_Click.
					try { transaction.Rollback(); } catch { }
					throw;
				}
			}
			// Reached only after Commit; any exception leaves the method before the sync is
			// touched.
			m_oGlobal.Syncs.PeopleSync.RaiseDirtyIfClean();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			int[] employeeIDs = ctlEmployees.GetEmployeeIDs();
			if (employeeIDs.Length == 0)
			{
				StandardMsgs.Warn(this, "Choose the employees whose manager changes.", "No Employees");
				return;
			}
			try
			{
				Save(employeeIDs, ctlManager.SelectedID);
			}
			catch (SqlException ex)
			{
				// Only SqlException is reported here, and returning keeps the dialog open so the
				// user can retry; other exception types propagate out of the handler.
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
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
			this.ctlEmployees = new SelriVel.ctlEmployeesList();
			this.lblManager = new System.Windows.Forms.Label();
			this.ctlManager = new SelriVel.ctlSelectEmployee();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlEmployees
			// 
			this.ctlEmployees.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlEmployees.Location = new System.Drawing.Point(8, 8);
			this.ctlEmployees.Name = "ctlEmployees";
			this.ctlEmployees.Size = new System.Drawing.Size(560, 320);
			this.ctlEmployees.TabIndex = 0;
			// 
			// lblManager
			// 
			this.lblManager.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.lblManager.Location = new System.Drawing.Point(8, 340);
			this.lblManager.Name = "lblManager";
			this.lblManager.Size = new System.Drawing.Size(96, 21);
			this.lblManager.Text = "New Manager";
			this.lblManager.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlManager
			// 
			this.ctlManager.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.ctlManager.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlManager.Location = new System.Drawing.Point(104, 340);
			this.ctlManager.Name = "ctlManager";
			this.ctlManager.Size = new System.Drawing.Size(240, 21);
			this.ctlManager.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(368, 372);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(472, 372);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmGroupManager
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 404);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlEmployees, this.lblManager, this.ctlManager, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmGroupManager";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Change Manager for Group";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
