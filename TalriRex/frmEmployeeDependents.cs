/*
 * Shows one employee's dependents in a modal dialog whose rights come from the employee's benefits
 * permission. ShowDialog reads that permission and the employee's name over one connection and
 * maps it onto read, write, create and delete. It then initializes the list control, applies the
 * permission, fills it and shows the form.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace TalriRex
{
	/// <summary>
	/// One employee's dependents, opened from the employee's benefits list.
	/// </summary>
	public class frmEmployeeDependents : Form
	{
		private System.Windows.Forms.Button btnClose;
		private ctlEmployeeDependents ctlEmployeeDependents1;
		private System.ComponentModel.Container components = null;

		public frmEmployeeDependents()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The dependents follow the employee's benefits rights: read and write as given, and
		/// writers may also add and remove dependents.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, int employeeID)
		{
			ReadWriteEnum rights;
			using (SqlConnection connection = global.OpenConnection())
			{
				rights = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWEnum.EmployeeBenefits, employeeID);
				Text = People.GetFullNameFromPersonID(connection, employeeID) + " - Dependents";
			}
			// Mapping example: Read alone gives Read; Read plus Write gives all four flags; no
			// rights leaves None.
			ReadWriteCreateDeleteEnum permission = ReadWriteCreateDeleteEnum.None;
			if ((rights & ReadWriteEnum.Read) != 0)
				permission |= ReadWriteCreateDeleteEnum.Read;
			if ((rights & ReadWriteEnum.Write) != 0)
				permission |= ReadWriteCreateDeleteEnum.Write | ReadWriteCreateDeleteEnum.Create | ReadWriteCreateDeleteEnum.Delete;

			ctlEmployeeDependents1.Init(global);
			ctlEmployeeDependents1.SetPermission(permission);
			// Requery receives only the employee ID, so the control loads its rows itself after
			// the connection above has been disposed.
			ctlEmployeeDependents1.Requery(employeeID);
			ShowDialog(owner);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.ctlEmployeeDependents1 = new ctlEmployeeDependents();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(480, 264);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// ctlEmployeeDependents1
			// 
			this.ctlEmployeeDependents1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlEmployeeDependents1.Location = new System.Drawing.Point(8, 8);
			this.ctlEmployeeDependents1.Name = "ctlEmployeeDependents1";
			this.ctlEmployeeDependents1.Size = new System.Drawing.Size(568, 248);
			this.ctlEmployeeDependents1.TabIndex = 0;
			// 
			// frmEmployeeDependents
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(584, 295);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnClose,
				this.ctlEmployeeDependents1});
			this.MinimizeBox = false;
			this.Name = "frmEmployeeDependents";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dependents";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
