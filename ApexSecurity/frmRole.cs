/*
 * Drives the shared frmAccount dialog in one of two modes chosen by m_fNew: editing an existing
 * role's note and members, or creating a role through ctlSQLRoleNew1. Each ShowDialog overload
 * arranges the tab pages before handing off to the base. Requery and SaveConnection both branch on
 * m_fNew.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;

namespace ApexSecurity
{
	/// <summary>
	/// A role's properties: its note, its members and its permissions; or, opened without a role,
	/// the name and first members of a new role. Added tells that a role was created; Members is
	/// the member list after the members changed.
	/// </summary>
	public class frmRole : frmAccount
	{
		private System.Windows.Forms.TabPage tpMembers;
		private ApexSecurity.ctlRoleMembers ctlRoleMembers1;
		private System.Windows.Forms.TabPage tpNew;
		private ApexSecurity.ctlSQLRoleNew ctlSQLRoleNew1;
		private bool m_fNew;

		public bool Added;
		public bool UpdatedMembers;
		public string Members = "";

		public frmRole()
		{
			InitializeComponent();
		}

		public override void ShowDialog(IWin32Window owner, QuaroTo.Global global, int uid, string userText)
		{
			// An existing role keeps the members page but drops the base's membership page and the
			// new-role page.
			tabControl1.TabPages.Remove(tpMembership);
			tabControl1.TabPages.Remove(tpNew);
			UpdatedMembers = false;
			base.ShowDialog(owner, global, uid, userText);
		}

		/// <summary>
		/// Creates a role: only its name and members are asked for.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			m_fNew = true;
			// Only the new-role page stays, and uid 0 is passed because no role exists yet.
			tabControl1.TabPages.Clear();
			tabControl1.TabPages.Add(tpNew);
			ctlSQLRoleNew1.Init(global);
			base.ShowDialog(owner, global, 0, "New Role");
		}

		protected override void Requery(SqlConnection openConnection)
		{
			// A role that has not been created yet has nothing to load.
			if (m_fNew)
				return;
			txtNote.Text = Permissions.GetUserComment(openConnection, m_iUID);
			ctlRoleMembers1.Requery(openConnection, m_iUID);
		}

		protected override void SaveConnection(SqlConnection openConnection)
		{
			if (m_fNew)
			{
				if (ctlSQLRoleNew1.Dirty)
				{
					ctlSQLRoleNew1.Save();
					// Save runs only while Dirty is set, so clearing it keeps a second save in the
					// same dialog from creating the role again.
					ctlSQLRoleNew1.Dirty = false;
					Added = true;
					Updated = true;
				}
				return;
			}
			if (ctlRoleMembers1.Dirty)
			{
				ctlRoleMembers1.Save(openConnection, m_tUserText);
				Members = ctlRoleMembers1.MemberNames;
				UpdatedMembers = true;
				Updated = true;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tpMembers = new System.Windows.Forms.TabPage();
			this.ctlRoleMembers1 = new ApexSecurity.ctlRoleMembers();
			this.tpNew = new System.Windows.Forms.TabPage();
			this.ctlSQLRoleNew1 = new ApexSecurity.ctlSQLRoleNew();
			this.tpMembers.SuspendLayout();
			this.tpNew.SuspendLayout();
			this.SuspendLayout();
			// 
			// tpMembers
			// 
			this.tpMembers.Controls.Add(this.ctlRoleMembers1);
			this.tpMembers.Name = "tpMembers";
			this.tpMembers.Text = "Members";
			// 
			// ctlRoleMembers1
			// 
			this.ctlRoleMembers1.Location = new System.Drawing.Point(8, 8);
			this.ctlRoleMembers1.Name = "ctlRoleMembers1";
			this.ctlRoleMembers1.Size = new System.Drawing.Size(384, 448);
			this.ctlRoleMembers1.TabIndex = 0;
			this.ctlRoleMembers1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// tpNew
			// 
			this.tpNew.Controls.Add(this.ctlSQLRoleNew1);
			this.tpNew.Name = "tpNew";
			this.tpNew.Text = "New Role";
			// 
			// ctlSQLRoleNew1
			// 
			this.ctlSQLRoleNew1.Location = new System.Drawing.Point(8, 8);
			this.ctlSQLRoleNew1.Name = "ctlSQLRoleNew1";
			this.ctlSQLRoleNew1.Size = new System.Drawing.Size(384, 448);
			this.ctlSQLRoleNew1.TabIndex = 0;
			this.ctlSQLRoleNew1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// frmRole
			// 
			this.tabControl1.Controls.Add(this.tpMembers);
			this.tabControl1.Controls.Add(this.tpNew);
			this.Name = "frmRole";
			this.tpMembers.ResumeLayout(false);
			this.tpNew.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
