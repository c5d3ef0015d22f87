/*
 * A user control for showing, editing and saving an employee's security account name. It tracks
 * whether the user has edited it and saves it within a caller's SQL transaction. SetPermission
 * disables editing without write access and masks the text without read access. Init should supply
 * the Global before the Security button is used, since that button passes it on.
 */
namespace ApexSecurity
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using WellaRia;
	using WelleFen;
	using QuaroTo;
	using System.Data.SqlClient;

	public class ctlSecurityAccount : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button btnSecurity;
		private System.Windows.Forms.TextBox txtAccount;
		private QuaroTo.Global m_oGlobal;
		public bool Dirty = false;

		private System.Windows.Forms.Label lblAccount;
		public event System.EventHandler DirtyRaised;
		private System.ComponentModel.Container components = null;

		public ctlSecurityAccount()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Only the first edit after a reset raises DirtyRaised, so listeners hear once per
		/// clean-to-dirty change.
		/// </summary>
		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			if (!this.Dirty)
			{
				this.Dirty = true;
				if (DirtyRaised != null) DirtyRaised(this, new EventArgs());
			}
		}

		public void SetPermission(ReadWriteEnum permission)
		{
			bool bPermission = ((ReadWriteEnum.Write & permission) != 0);
			this.lblAccount.Enabled = bPermission;
			this.txtAccount.Enabled = bPermission;
			if ((ReadWriteEnum.Read & permission) == 0) this.Account = "Permission Denied";
		}

		public void Init(Global global)
		{
			this.m_oGlobal = global;
		}

		public string Account
		{
			get{return this.txtAccount.Text;}
			set
			{
				// Detaching first stops programmatic loads from marking the control dirty. This
				// setter is also the only place the handler is attached, so user edits are tracked
				// only once Account has been set.
				this.txtAccount.TextChanged -= new System.EventHandler(MaybeRaiseDirty);
				this.txtAccount.Text = value;
				this.txtAccount.TextChanged += new System.EventHandler(MaybeRaiseDirty);
				this.Dirty = false;
			}
		}

		public void Save(SqlTransaction transaction, int employeeID)
		{
			EmployeeAccount employeeAccount = new EmployeeAccount();
			employeeAccount.Account = this.txtAccount.Text;
			employeeAccount.Update(transaction, employeeID);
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

		private void InitializeComponent()
		{
			this.btnSecurity = new System.Windows.Forms.Button();
			this.txtAccount = new System.Windows.Forms.TextBox();
			this.lblAccount = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnSecurity
			// 
			this.btnSecurity.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSecurity.Location = new System.Drawing.Point(288, 0);
			this.btnSecurity.Name = "btnSecurity";
			this.btnSecurity.Size = new System.Drawing.Size(96, 24);
			this.btnSecurity.TabIndex = 2;
			this.btnSecurity.Text = "&Security...";
			this.btnSecurity.Click += new System.EventHandler(this.btnSecurity_Click);
			// 
			// txtAccount
			// 
			this.txtAccount.Location = new System.Drawing.Point(104, 0);
			this.txtAccount.Name = "txtAccount";
			this.txtAccount.Size = new System.Drawing.Size(176, 20);
			this.txtAccount.TabIndex = 1;
			this.txtAccount.Text = "";
			// 
			// lblAccount
			// 
			this.lblAccount.Name = "lblAccount";
			this.lblAccount.Size = new System.Drawing.Size(104, 20);
			this.lblAccount.TabIndex = 0;
			this.lblAccount.Text = "&Security Account";
			this.lblAccount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlSecurityAccount
			// 
			this.Controls.Add(this.btnSecurity);
			this.Controls.Add(this.txtAccount);
			this.Controls.Add(this.lblAccount);
			this.Name = "ctlSecurityAccount";
			this.Size = new System.Drawing.Size(384, 24);
			this.ResumeLayout(false);

		}

		private void btnSecurity_Click(object sender, System.EventArgs e)
		{
			Form oParent = WindowUtilities.GetMDIParent(this);
			// Focuses an already open security groups form under the MDI parent rather than
			// opening a second one.
			Form oOpenInstance = WindowUtilities.SetFocusToFormIfAlreadyOpen(oParent, typeof(frmSecurityGroups));
			if (oOpenInstance == null)
			{
				frmSecurityGroups.Show(oParent, this.m_oGlobal);
			}
		}
	}
}
