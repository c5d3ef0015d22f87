using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace ApexSecurity
{
	/// <summary>
	/// The actions audited on each object of the program, one row an object with its name in the
	/// first column. Any subset of the object's possible actions can be chosen. Save writes the
	/// changed rows; clearing Dirty takes them as saved.
	/// </summary>
	public class ctlAuditSettings : PrisaTia.ctlAxGrid
	{
		private bool m_fDirty;

		public event EventHandler DirtyRaised;

		public ctlAuditSettings()
		{
			InitializeComponent();

			this.Columns.Add("ObjectID", typeof(int));
			this.AllowDelete = false;
			this.AllowNew = false;
			// The object's name is a column of its own, as on the permissions grid.
			this.RowHeadersVisible = false;
			PrisaTia.DataGridTextBoxColumnStyle colObject = new PrisaTia.DataGridTextBoxColumnStyle("Object");
			colObject.ReadOnly = true;
			colObject.Width = 180;
			this.AddColumnAndStyle(colObject, typeof(string));

			DataGridPermissionColumnStyle colAudit = new DataGridPermissionColumnStyle("Audit", "Audited Actions", HorizontalAlignment.Left, 100);
			colAudit.BeganEdit += new EventHandler(this.MaybeRaiseDirty);
			this.AddColumnAndStyle(colAudit, typeof(object));
		}

		public bool Dirty
		{
			get { return m_fDirty; }
			set
			{
				m_fDirty = value;
				if (!value)
					this.AcceptChanges();
			}
		}

		public void Requery(SqlConnection openConnection)
		{
			AuditSettingSelect[] aoSettings = AuditSettings.List(openConnection);
			this.Unbind();
			foreach (AuditSettingSelect setting in aoSettings)
			{
				PermissionListItem oItem = new PermissionListItem();
				oItem.PermissionMask = setting.ActionMask;
				oItem.PermissionPossibleMask = setting.PossibleActionMask;
				// Listed as raw flags, every subset of the possible actions a choice.
				oItem.Deny = true;
				this.Rows.Add(new object[] { setting.ObjectID, setting.Object, oItem });
			}
			this.Bind();
			m_fDirty = false;
		}

		/// <summary>
		/// Writes the edited rows inside the caller's transaction; the caller clears Dirty after
		/// the commit.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			this.EndCurrentEdit();
			foreach (DataRow row in this.GetChanges(DataViewRowState.ModifiedCurrent))
			{
				AuditSettingX setting = new AuditSettingX();
				setting.ObjectID = (int)row["ObjectID"];
				setting.ActionMask = ((PermissionListItem)row["Audit"]).PermissionMask;
				setting.Update(transaction);
			}
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			if (!m_fDirty)
			{
				m_fDirty = true;
				if (DirtyRaised != null)
					DirtyRaised(this, EventArgs.Empty);
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.Name = "ctlAuditSettings";
			this.Size = new System.Drawing.Size(304, 352);
		}
		#endregion
	}
}
