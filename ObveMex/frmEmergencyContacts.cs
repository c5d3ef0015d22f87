/*
 * Modal dialog for one employee's emergency contacts. It titles itself with the employee's full
 * name, reads the current user's permission on that employee's emergency contacts, then hands the
 * permission, the shared Global and the employee ID to the embedded contacts control before
 * showing itself. The OK button only closes the dialog through its DialogResult, and the form
 * itself saves nothing.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;  
using System.Data.SqlClient;
using QuaroTo;
using WelleFen;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// Dialog showing the emergency contacts of an employee.
	/// </summary>
	public class frmEmergencyContacts : System.Windows.Forms.Form
	{
		private ctlEmergencyContacts ctlEmergencyContacts1;
		private System.Windows.Forms.Button btnSave;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmEmergencyContacts()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The connection is held only for the name and permission lookups and is disposed before
		/// the control is set up. The control then gets the permission, then Init, then Requery for
		/// the employee.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, int employeeID)
		{
			ReadWriteCreateDeleteEnum rwcdPermission;

			using (SqlConnection oConnection = global.OpenConnection())
			{
				Text = "Emergency Contacts for " + WellaRia.People.GetFullNameFromPersonID(oConnection, employeeID);

				rwcdPermission = WellaRia.Permissions.GetPermissionOnAttributeForCurrentUser
					(oConnection, PermissionAttributeRWCDEnum.EmergencyContacts, employeeID);
			}

			ctlEmergencyContacts1.SetPermission(rwcdPermission);

			ctlEmergencyContacts1.Init(global);
			ctlEmergencyContacts1.Requery(employeeID);

			base.ShowDialog(owner);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmEmergencyContacts));
			this.ctlEmergencyContacts1 = new ctlEmergencyContacts();
			this.btnSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlEmergencyContacts1
			// 
			this.ctlEmergencyContacts1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
			this.ctlEmergencyContacts1.Location = new System.Drawing.Point(8, 8);
			this.ctlEmergencyContacts1.Name = "ctlEmergencyContacts1";
			this.ctlEmergencyContacts1.SelectedIndex = -1;
			this.ctlEmergencyContacts1.Size = new System.Drawing.Size(696, 152);
			this.ctlEmergencyContacts1.TabIndex = 3;
			// 
			// btnSave
			// 
			this.btnSave.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(608, 136);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 13;
			this.btnSave.Text = "&OK";
			// 
			// frmEmergencyContacts
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(712, 166);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnSave,
																		  this.ctlEmergencyContacts1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(280, 160);
			this.Name = "frmEmergencyContacts";
			this.ShowInTaskbar = false;
			this.Text = "Emergency Contacts";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
