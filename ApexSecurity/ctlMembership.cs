/*
 * Shows and edits one user's role memberships as a checked list. Requery loads every role with the
 * user's current membership and checks the matching items. Save compares each check with the
 * loaded state and adds or drops only the roles that differ. Dirty and DirtyRaised tell the host
 * about unsaved edits, and DirtyRaised fires only on the first edit after a load or save.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;

namespace ApexSecurity
{
	/// <summary>
	/// The roles a user belongs to, as a checked list of every role in the database. Save adds
	/// the user to the newly checked roles and drops the user from the unchecked ones.
	/// </summary>
	public class ctlMembership : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.CheckedListBox clbRoles;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Runs parallel to clbRoles.Items: item i is role m_oRoles[i], and Save relies on this. It
		/// starts empty, so Save before any Requery writes nothing.
		/// </summary>
		private SQLUserDBMember[] m_oRoles = new SQLUserDBMember[0];
		private bool m_fLoading;

		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlMembership()
		{
			InitializeComponent();
		}

		public string Caption
		{
			get { return lblCaption.Text; }
			set { lblCaption.Text = value; }
		}

		public void Requery(SqlConnection openConnection, int uid)
		{
			// While the flag is set, ItemCheck events raised by adding checked items do not mark
			// the list dirty.
			m_fLoading = true;
			m_oRoles = Permissions.ListEnrolledRoles(openConnection, uid);
			clbRoles.Items.Clear();
			foreach (SQLUserDBMember role in m_oRoles)
				clbRoles.Items.Add(role.Name, role.IsMember);
			m_fLoading = false;
			Dirty = false;
		}

		/// <summary>
		/// Only the roles whose check changed are written; the list then counts as loaded.
		/// </summary>
		public void Save(SqlConnection openConnection, string user)
		{
			for (int i = 0; i < m_oRoles.Length; i++)
			{
				bool member = clbRoles.GetItemChecked(i);
				if (member == m_oRoles[i].IsMember)
					continue;
				if (member)
					Permissions.AddRoleMember(openConnection, m_oRoles[i].Name, user);
				else
					Permissions.DropRoleMember(openConnection, m_oRoles[i].Name, user);
				// The new state is recorded right after each write. If a later role in the loop
				// fails, the roles already written count as stored and the next Save skips them.
				m_oRoles[i].IsMember = member;
			}
			Dirty = false;
		}

		private void clbRoles_ItemCheck(object sender, ItemCheckEventArgs e)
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
			this.clbRoles = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(384, 24);
			this.lblCaption.TabIndex = 0;
			// 
			// clbRoles
			// 
			this.clbRoles.CheckOnClick = true;
			this.clbRoles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clbRoles.Name = "clbRoles";
			this.clbRoles.TabIndex = 1;
			this.clbRoles.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbRoles_ItemCheck);
			// 
			// ctlMembership
			// 
			this.Controls.Add(this.clbRoles);
			this.Controls.Add(this.lblCaption);
			this.Name = "ctlMembership";
			this.Size = new System.Drawing.Size(384, 448);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
