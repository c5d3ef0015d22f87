/*
 * Loads one person's skills into a grid and saves additions and changes when the form closes.
 * ShowDialog reads the caption name and the user's read/write permission on one connection. It
 * maps that permission onto the grid's read/write/create/delete scheme, never granting delete, and
 * fills the grid only when read is allowed. On closing, the current cell edit is committed. If any
 * rows were changed or added, Save writes them in one transaction and requeries the shared skill
 * sync.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace GarriTia
{
	/// <summary>
	/// One person's skills, one row each with its level, with the user's rights on the skills
	/// field for that person. Skills are added and changed; there is no deleting them. Closing
	/// saves the changed and added rows in one transaction; a failed save keeps the dialog open.
	/// </summary>
	public class frmPersonSkills : System.Windows.Forms.Form
	{
		private PrisaTia.ctlAxGridX ctlSkills;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Copied into every saved skill by GetObjectFromColumnValues.
		/// </summary>
		private int m_iPersonID;

		public frmPersonSkills()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int personID)
		{
			m_oGlobal = global;
			m_iPersonID = personID;
			ReadWriteEnum permission;
			PersonXSkillSelect[] skills;
			using (SqlConnection connection = global.OpenConnection())
			{
				Text = "Skills for " + People.GetFullNameFromPersonID(connection, personID);
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWEnum.Skills, personID);
				skills = (permission & ReadWriteEnum.Read) != 0 ? PersonXSkills.List(connection, personID) : new PersonXSkillSelect[0];
			}
			// Worked cases: Read and Write give Read, Write and Create. Read alone gives Read.
			// Without Read the grid is Denied even if Write is set. Delete is never granted.
			ctlSkills.SetPermission((permission & ReadWriteEnum.Read) != 0
				? ReadWriteCreateDeleteEnum.Read | ((permission & ReadWriteEnum.Write) != 0 ? ReadWriteCreateDeleteEnum.Write | ReadWriteCreateDeleteEnum.Create : 0)
				: ReadWriteCreateDeleteEnum.Denied);
			ctlSkills.AllowDelete = false;
			ctlSkills.Unbind();
			foreach (PersonXSkillSelect item in skills)
				ctlSkills.Table.Rows.Add(new object[] { item.SkillID, item.Skill, item.Level });
			ctlSkills.Bind();
			ShowDialog(owner);
		}
		/// <summary>
		/// Column 0, the SkillID, is passed to Update as the key rather than stored here. The
		/// person comes from the form, not from the row.
		/// </summary>
		private PersonXSkill GetObjectFromColumnValues(DataRow row)
		{
			PersonXSkill item = new PersonXSkill();
			item.PersonID = NullableInt.Int(m_iPersonID);
			item.Skill = (string)row[1];
			item.Level = (int)row[2];
			return item;
		}

		private void Save()
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = connection.BeginTransaction();
				try
				{
					foreach (DataRow row in ctlSkills.Table.Select("", "", DataViewRowState.ModifiedCurrent))
						GetObjectFromColumnValues(row).Update(transaction, (int)row[0]);
					foreach (DataRow row in ctlSkills.Table.Select("", "", DataViewRowState.Added))
						GetObjectFromColumnValues(row).Insert(transaction);
					transaction.Commit();
				}
				catch
				{
					// A failed rollback is swallowed so the original exception is the one
					// rethrown.
					try { transaction.Rollback(); } catch { }
					throw;
				}
			}
			m_oGlobal.Syncs.SkillSync.Requery();
		}

		private void frmPersonSkills_Closing(object sender, CancelEventArgs e)
		{
			ctlSkills.EndCurrentEdit();
			// No changed or added rows: the form closes without opening a connection.
			if (ctlSkills.GetChanges(DataViewRowState.ModifiedCurrent | DataViewRowState.Added).Length == 0)
				return;
			try
			{
				Save();
			}
			catch (SqlException ex)
			{
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				e.Cancel = true;
			}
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
			this.ctlSkills = new PrisaTia.ctlAxGridX();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlSkills
			// 
			this.ctlSkills.Columns.Add("SkillID", typeof(int));
			this.ctlSkills.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Skill"), typeof(string), false, "").MaxLength = 50;
			this.ctlSkills.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Level"), typeof(int), false, 0);
			this.ctlSkills.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlSkills.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlSkills.Location = new System.Drawing.Point(8, 8);
			this.ctlSkills.Name = "ctlSkills";
			this.ctlSkills.Size = new System.Drawing.Size(624, 264);
			this.ctlSkills.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(536, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// frmPersonSkills
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlSkills, this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmPersonSkills";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Skills";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPersonSkills_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
