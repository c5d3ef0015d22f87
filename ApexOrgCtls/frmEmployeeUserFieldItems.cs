/*
 * Opens a modal dialog for one employee's secondary organisation rows. ShowDialog reads the
 * employee's name and the current user's organisational permission on a single connection, which
 * is closed before display. It then sets the control's rights and the OK button, and loads the
 * rows, in that order. OK closes only when the control's save reports success, and Cancel closes
 * without saving.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace ApexOrgCtls
{
	/// <summary>
	/// The person's secondary organisation list (frmPerson's organisation panel link): hosts
	/// ctlEmployeeUserFieldItems for one employee and saves it on OK.
	/// </summary>
	public class frmEmployeeUserFieldItems : System.Windows.Forms.Form
	{
		private ctlEmployeeUserFieldItems ctlEmployeeUserFieldItems1;
		private Button btnOK;
		private Button btnCancel;

		public frmEmployeeUserFieldItems()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global, int employeeID)
		{
			ReadWriteEnum permission;
			using (SqlConnection cn = global.OpenConnection())
			{
				this.Text = "Secondary Organization for " + People.GetFullNameFromPersonID(cn, employeeID);
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(cn, PermissionAttributeRWEnum.Organizational, employeeID);
			}
			// Writing the organisation lets the rows be added and removed as well.
			ctlEmployeeUserFieldItems1.SetPermission((permission & ReadWriteEnum.Write) != 0
				? ReadWriteCreateDeleteEnum.All
				: (ReadWriteCreateDeleteEnum)(int)(permission & ReadWriteEnum.Read));
			// Without write permission OK stays disabled, so the user can only cancel.
			btnOK.Enabled = (permission & ReadWriteEnum.Write) != 0;
			ctlEmployeeUserFieldItems1.Init(global);
			ctlEmployeeUserFieldItems1.Requery(employeeID);
			base.ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A failed save leaves the dialog open with the edits in place.
			if (ctlEmployeeUserFieldItems1.Save())
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlEmployeeUserFieldItems1 = new ctlEmployeeUserFieldItems();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.ctlEmployeeUserFieldItems1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ctlEmployeeUserFieldItems1.Location = new System.Drawing.Point(8, 8);
			this.ctlEmployeeUserFieldItems1.Name = "ctlEmployeeUserFieldItems1";
			this.ctlEmployeeUserFieldItems1.Size = new System.Drawing.Size(400, 216);
			this.ctlEmployeeUserFieldItems1.TabIndex = 0;
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.Location = new System.Drawing.Point(208, 232);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(312, 232);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 264);
			this.Controls.AddRange(new Control[] {this.btnCancel, this.btnOK, this.ctlEmployeeUserFieldItems1});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmployeeUserFieldItems";
			this.ShowInTaskbar = false;
			this.Text = "Secondary Organization";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
