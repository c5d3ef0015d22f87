/*
 * Loads one person's licences into an editable grid and writes the user's edits back when the form
 * closes. ShowDialog uses one connection to fetch the caption name, the user's permission and the
 * licence choices for the combo column. It fetches the person's rows only when read is allowed. On
 * closing, the pending cell edit is committed. Save then applies deletes, updates and inserts in
 * one transaction and requeries the shared licence sync. Any error cancels the close.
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
	/// One person's licences, one row each: licence, jurisdiction, when obtained, renewed and
	/// expiring, whether verified, and comments, with the user's rights on them for that person.
	/// Closing saves the deleted, changed and added rows in one transaction; a failed save keeps
	/// the dialog open.
	/// </summary>
	public class frmPersonLicenses : System.Windows.Forms.Form
	{
		private PrisaTia.ctlAxGridX ctlLicenses;
		private DataGridComboColumnStyle m_oLicenseStyle;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Owner of newly inserted licences; set by ShowDialog and read by Save.
		/// </summary>
		private int m_iPersonID;

		public frmPersonLicenses()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int personID)
		{
			m_oGlobal = global;
			m_iPersonID = personID;
			ReadWriteCreateDeleteEnum permission;
			PersonXLicenseSelect[] licenses;
			using (SqlConnection connection = global.OpenConnection())
			{
				Text = "Licenses for " + People.GetFullNameFromPersonID(connection, personID);
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWCDEnum.PersonLicenses, personID);
				m_oLicenseStyle.Clear();
				foreach (IListItem license in Licenses.ListAsListItem(connection))
					m_oLicenseStyle.AddItem(license);
				// Without read permission the grid gets no rows, though the permission is still
				// passed to the grid.
				licenses = (permission & ReadWriteCreateDeleteEnum.Read) != 0
					? PersonXLicenses.List(connection, personID) : new PersonXLicenseSelect[0];
			}
			ctlLicenses.SetPermission(permission);
			ctlLicenses.Unbind();
			// Values go in the column order built in InitializeComponent: key, licence,
			// jurisdiction, obtained, renewed, expires, verified, comments.
			// GetObjectFromColumnValues reads the same positions.
			foreach (PersonXLicenseSelect item in licenses)
				ctlLicenses.Table.Rows.Add(new object[] { item.PersonLicenseID, item.LicenseID, item.Jurisdiction, item.Completed,
					item.Renewed.Value, item.Expires.Value, item.Verified, item.Comments });
			ctlLicenses.Bind();
			ShowDialog(owner);
		}

		/// <summary>
		/// Builds a licence from a row by column position; column 0, the key, is passed to Update
		/// separately. Renewed and Expires are object-typed columns with a DBNull default, so their
		/// raw values go to NullableDate.
		/// </summary>
		private static PersonXLicense GetObjectFromColumnValues(DataRow row)
		{
			PersonXLicense item = new PersonXLicense();
			item.LicenseID = (int)row[1];
			item.Jurisdiction = (string)row[2];
			item.Completed = (DateTime)row[3];
			item.Renewed = new NullableDate(row[4]);
			item.Expires = new NullableDate(row[5]);
			item.Verified = (bool)row[6];
			item.Comments = (string)row[7];
			return item;
		}

		private void Save()
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = connection.BeginTransaction();
				try
				{
					// A deleted row's current values cannot be read in ADO.NET, so the key comes
					// from its Original version.
					foreach (DataRow row in ctlLicenses.Table.Select("", "", DataViewRowState.Deleted))
						PersonXLicenses.Delete(transaction, (int)row[0, DataRowVersion.Original]);
					foreach (DataRow row in ctlLicenses.Table.Select("", "", DataViewRowState.ModifiedCurrent))
						GetObjectFromColumnValues(row).Update(transaction, (int)row[0]);
					// New rows have no PersonLicenseID yet; Insert attaches them to m_iPersonID.
					foreach (DataRow row in ctlLicenses.Table.Select("", "", DataViewRowState.Added))
						GetObjectFromColumnValues(row).Insert(transaction, m_iPersonID);
					transaction.Commit();
				}
				catch
				{
					// A failed rollback is swallowed so the original exception is rethrown; none
					// of the three kinds of change is committed.
					try { transaction.Rollback(); } catch { }
					throw;
				}
			}
			// Reached only after a successful commit, because a failure rethrows before this line.
			m_oGlobal.Syncs.LicenseSync.Requery();
		}

		private void frmPersonLicenses_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				// Commits a cell still being edited so GetChanges counts it and Save writes it.
				ctlLicenses.EndCurrentEdit();
				// With no pending changes the form closes without opening a connection.
				if (ctlLicenses.GetChanges(DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent | DataViewRowState.Added).Length == 0)
					return;
				Save();
			}
			catch (Exception ex)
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
			this.ctlLicenses = new PrisaTia.ctlAxGridX();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlLicenses
			// 
			this.ctlLicenses.Columns.Add("PersonLicenseID", typeof(int));
			this.m_oLicenseStyle = new DataGridComboColumnStyle("License");
			this.ctlLicenses.AddColumnAndStyle(this.m_oLicenseStyle, typeof(int), false);
			this.ctlLicenses.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Jurisdiction"), typeof(string), false, "").MaxLength = 50;
			this.ctlLicenses.AddColumnAndStyle(new DataGridDateTimeColumnStyle("Obtained"), typeof(DateTime), false, DateTime.Today);
			this.ctlLicenses.AddColumnAndStyle(new DataGridDateTimeColumnStyle("Renewed", true), typeof(object), true, DBNull.Value);
			this.ctlLicenses.AddColumnAndStyle(new DataGridDateTimeColumnStyle("Expires", true), typeof(object), true, DBNull.Value);
			this.ctlLicenses.AddColumnAndStyle(new DataGridCheckBoxColumnStyle("Verified"), typeof(bool), false, false);
			this.ctlLicenses.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Comments"), typeof(string), false, "");
			this.ctlLicenses.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlLicenses.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlLicenses.Location = new System.Drawing.Point(8, 8);
			this.ctlLicenses.Name = "ctlLicenses";
			this.ctlLicenses.Size = new System.Drawing.Size(624, 264);
			this.ctlLicenses.TabIndex = 0;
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
			// frmPersonLicenses
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlLicenses, this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmPersonLicenses";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Licenses";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPersonLicenses_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
