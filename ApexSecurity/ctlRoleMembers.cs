using System;
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;

namespace ApexSecurity
{
	/// <summary>
	/// The members of a role, as a checked list of the database's users. A new role starts with
	/// every user unchecked. Save adds the newly checked users to the role and drops the unchecked
	/// ones.
	/// </summary>
	public class ctlRoleMembers : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.CheckedListBox clbMembers;
		private System.ComponentModel.Container components = null;
		private SQLUserDBMember[] m_oMembers = new SQLUserDBMember[0];
		private bool m_fLoading;

		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlRoleMembers()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Lists the users (not the roles) with access to the database, none of them checked.
		/// </summary>
		public void Requery(SqlConnection openConnection)
		{
			ArrayList users = new ArrayList();
			foreach (SQLUserDBX user in Permissions.ListUsersWithDBAccess(openConnection, true))
			{
				if (user.IsSQLRole)
					continue;
				SQLUserDBMember member = new SQLUserDBMember();
				user.CopyTo(member);
				users.Add(member);
			}
			Fill((SQLUserDBMember[])users.ToArray(typeof(SQLUserDBMember)));
		}

		public void Requery(SqlConnection openConnection, int roleUid)
		{
			Fill(Permissions.ListRoleMembers(openConnection, roleUid));
		}

		private void Fill(SQLUserDBMember[] members)
		{
			m_fLoading = true;
			m_oMembers = members;
			clbMembers.Items.Clear();
			foreach (SQLUserDBMember member in m_oMembers)
				clbMembers.Items.Add(member.Name, member.IsMember);
			m_fLoading = false;
			Dirty = false;
		}

		/// <summary>
		/// The checked users' names, as the security window's Members column shows them.
		/// </summary>
		public string MemberNames
		{
			get
			{
				ArrayList names = new ArrayList();
				foreach (object name in clbMembers.CheckedItems)
					names.Add(name);
				return string.Join(", ", (string[])names.ToArray(typeof(string)));
			}
		}

		/// <summary>
		/// Only the users whose check changed are written; the list then counts as loaded.
		/// </summary>
		public void Save(SqlConnection openConnection, string role)
		{
			for (int i = 0; i < m_oMembers.Length; i++)
			{
				bool member = clbMembers.GetItemChecked(i);
				if (member == m_oMembers[i].IsMember)
					continue;
				if (member)
					Permissions.AddRoleMember(openConnection, role, m_oMembers[i].Name);
				else
					Permissions.DropRoleMember(openConnection, role, m_oMembers[i].Name);
				m_oMembers[i].IsMember = member;
			}
			Dirty = false;
		}

		private void clbMembers_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (m_fLoading)
				return;
			bool wasDirty = Dirty;
			Dirty = true;
			if (!wasDirty && DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblCaption = new System.Windows.Forms.Label();
			this.clbMembers = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(384, 24);
			this.lblCaption.TabIndex = 0;
			this.lblCaption.Text = "Check the users who belong to this role.";
			// 
			// clbMembers
			// 
			this.clbMembers.CheckOnClick = true;
			this.clbMembers.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clbMembers.Name = "clbMembers";
			this.clbMembers.TabIndex = 1;
			this.clbMembers.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbMembers_ItemCheck);
			// 
			// ctlRoleMembers
			// 
			this.Controls.Add(this.clbMembers);
			this.Controls.Add(this.lblCaption);
			this.Name = "ctlRoleMembers";
			this.Size = new System.Drawing.Size(384, 448);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
