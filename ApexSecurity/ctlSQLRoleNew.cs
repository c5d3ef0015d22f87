/*
 * Lets the user enter a new SQL role name and its members. Init must run first: it stores the
 * Global that Save later uses to open connections, clears Dirty and loads the member list. Save
 * creates the role and then saves the members under the same text on one connection. The first
 * change to the name raises DirtyRaised once.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace ApexSecurity
{
	/// <summary>
	/// Summary description for ctlSQLRoleNew.
	/// </summary>
	public class ctlSQLRoleNew : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtRole;
		private ApexSecurity.ctlRoleMembers ctlMembers;

		public event System.EventHandler DirtyRaised;


		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by the first name edit and cleared only by Init.
		/// </summary>
		public bool Dirty;
		QuaroTo.Global m_oGlobal;

		public ctlSQLRoleNew()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		
		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			Dirty = false;
			// The connection is disposed as soon as the member list has loaded.
			using (SqlConnection openConnection = global.OpenConnection())
				ctlMembers.Requery(openConnection);
		}

		public void Save()
		{
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				// The role is added before its members are saved, and both use the current name
				// text.
				Permissions.AddSQLRole(openConnection, this.txtRole.Text);
				ctlMembers.Save(openConnection, this.txtRole.Text);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label3 = new System.Windows.Forms.Label();
			this.txtRole = new System.Windows.Forms.TextBox();
			this.ctlMembers = new ApexSecurity.ctlRoleMembers();
			this.SuspendLayout();
			// 
			// label3
			// 
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 20);
			this.label3.TabIndex = 0;
			this.label3.Text = "&Role";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtRole
			// 
			this.txtRole.Location = new System.Drawing.Point(96, 0);
			this.txtRole.MaxLength = 50;
			this.txtRole.Name = "txtRole";
			this.txtRole.Size = new System.Drawing.Size(160, 20);
			this.txtRole.TabIndex = 1;
			this.txtRole.Text = "";
			this.txtRole.TextChanged += new System.EventHandler(this.txtRole_TextChanged);
			// 
			// ctlMembers
			// 
			this.ctlMembers.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlMembers.Location = new System.Drawing.Point(0, 32);
			this.ctlMembers.Name = "ctlMembers";
			this.ctlMembers.Size = new System.Drawing.Size(660, 328);
			this.ctlMembers.TabIndex = 3;
			// 
			// ctlSQLRoleNew
			// 
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtRole);
			this.Controls.Add(this.ctlMembers);
			this.Name = "ctlSQLRoleNew";
			this.Size = new System.Drawing.Size(660, 360);
			this.ResumeLayout(false);

		}
		#endregion

		private void txtRole_TextChanged(object sender, System.EventArgs e)
		{
			// DirtyRaised fires only on the change from clean to dirty, not on every keystroke.
			if (!this.Dirty)
			{
				if (DirtyRaised != null)
					DirtyRaised(this, new System.EventArgs());
				Dirty = true;
			}
		}
	}
}
