/*
 * Loads one person's previous employers into an editable grid, limited by the current user's
 * EmploymentHistory permission, and writes the edits back when the dialog closes. Callers must use
 * ShowDialog(owner, global, personID), which stores the connection source and person ID, then
 * fills the title, period choices and rows over one connection before binding the grid. On
 * closing, pending edits are committed and Save applies any deleted, changed or added rows through
 * PersonXEmployers in one transaction. A SqlException shows an error and cancels the close, so the
 * edits stay on screen.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace InstantHR
{
	/// <summary>
	/// One person's previous employers (the person window's Previous Employers button), with the user's rights on the
	/// person's education. Closing saves the deleted, changed and added rows in one transaction;
	/// a failed save keeps the dialog open.
	/// </summary>
	public class frmPreviousEmployers : System.Windows.Forms.Form
	{
		private PrisaTia.ctlAxGridX ctlEmployers;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		private int m_iPersonID;
		/// <summary>
		/// Created by a field initializer, so it exists before InitializeComponent adds it as
		/// column 6; ShowDialog fills its choices from Periods.
		/// </summary>
		private DataGridComboColumnStyle m_oPeriodColumnStyle = new DataGridComboColumnStyle("Per");

		public frmPreviousEmployers()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int personID)
		{
			m_oGlobal = global;
			m_iPersonID = personID;
			ReadWriteCreateDeleteEnum permission;
			PersonXEmployerSelect[] items;
			using (SqlConnection connection = global.OpenConnection())
			{
				Text = "Previous Employers for " + People.GetFullNameFromPersonID(connection, personID);
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWCDEnum.EmploymentHistory, personID);
				m_oPeriodColumnStyle.AddItems(Periods.ListAsListItems(connection));
				// Without the Read bit the grid starts empty, but it still receives the full
				// permission value.
				items = (permission & ReadWriteCreateDeleteEnum.Read) != 0 ? PersonXEmployers.List(connection, personID) : new PersonXEmployerSelect[0];
			}
			ctlEmployers.SetPermission(permission);
			ctlEmployers.Unbind();
			// Column 0 holds EmployerID, the key Save uses; null Pay and PeriodID become DBNull so
			// those nullable columns show empty.
			foreach (PersonXEmployerSelect item in items)
				ctlEmployers.Table.Rows.Add(new object[] { item.EmployerID, item.Employer, item.Title, item.Start, item.Stop,
					item.Pay.IsNull ? DBNull.Value : (object)item.Pay.Decimal, item.PeriodID.IsNull ? DBNull.Value : (object)item.PeriodID.ID, item.Manager, item.Contact, item.Verified, item.Comment });
			ctlEmployers.Bind();
			ShowDialog(owner);
		}

		/// <summary>
		/// Reads columns by their InitializeComponent order, 1 Employer through 10 Comment, and
		/// skips the key in column 0, which the callers pass separately; only columns 5 and 6 are
		/// mapped from DBNull.
		/// </summary>
		private PersonXEmployer GetObjectFromColumnValues(DataRow row)
		{
			PersonXEmployer item = new PersonXEmployer();
			item.Employer = (string)row[1];
			item.Title = (string)row[2];
			item.Start = (NullableDate)row[3];
			item.Stop = (NullableDate)row[4];
			item.Pay = row.IsNull(5) ? NullableDecimal.Null : new NullableDecimal((decimal)row[5]);
			item.PeriodID = row.IsNull(6) ? NullableInt.Null : NullableInt.Int((int)row[6]);
			item.Manager = (string)row[7];
			item.Contact = (string)row[8];
			item.Verified = (bool)row[9];
			item.Comment = (string)row[10];
			return item;
		}

		private void Save()
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = connection.BeginTransaction();
				try
				{
					// Deleted rows keep only their Original version, so the key comes from it;
					// deletes run before updates and inserts.
					foreach (DataRow row in ctlEmployers.Table.Select("", "", DataViewRowState.Deleted))
						PersonXEmployers.Delete(transaction, (int)row[0, DataRowVersion.Original]);
					foreach (DataRow row in ctlEmployers.Table.Select("", "", DataViewRowState.ModifiedCurrent))
						GetObjectFromColumnValues(row).Update(transaction, (int)row[0]);
					foreach (DataRow row in ctlEmployers.Table.Select("", "", DataViewRowState.Added))
						GetObjectFromColumnValues(row).Insert(transaction, m_iPersonID);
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
		}

		private void frmPreviousEmployers_Closing(object sender, CancelEventArgs e)
		{
			// Commits the cell being edited so it is counted by GetChanges.
			ctlEmployers.EndCurrentEdit();
			// With nothing changed, the dialog closes without opening a connection.
			if (ctlEmployers.GetChanges(DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent | DataViewRowState.Added).Length == 0)
				return;
			try
			{
				Save();
			}
			catch (SqlException ex)
			{
				// Only SqlException is caught; other exceptions from Save propagate out of
				// Closing.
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
			this.ctlEmployers = new PrisaTia.ctlAxGridX();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlEmployers
			// 
			this.ctlEmployers.Columns.Add("EmployerID", typeof(int));
			this.ctlEmployers.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Employer"), typeof(string), false, "").MaxLength = 50;
			this.ctlEmployers.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Title"), typeof(string), false, "").MaxLength = 50;
			this.ctlEmployers.AddColumnAndStyle(new DataGridDateTimeColumnStyle("Start", true), typeof(NullableDate), true, new NullableDate());
			this.ctlEmployers.AddColumnAndStyle(new DataGridDateTimeColumnStyle("Stop", true), typeof(NullableDate), true, new NullableDate());
			this.ctlEmployers.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Pay"), typeof(decimal), true);
			this.ctlEmployers.AddColumnAndStyle(m_oPeriodColumnStyle, typeof(int), true);
			this.ctlEmployers.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Manager"), typeof(string), false, "").MaxLength = 50;
			this.ctlEmployers.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Contact"), typeof(string), false, "").MaxLength = 50;
			this.ctlEmployers.AddColumnAndStyle(new DataGridCheckBoxColumnStyle("Verified"), typeof(bool), false, false);
			this.ctlEmployers.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Comment"), typeof(string), false, "").MaxLength = 50;
			this.ctlEmployers.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlEmployers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlEmployers.Location = new System.Drawing.Point(8, 8);
			this.ctlEmployers.Name = "ctlEmployers";
			this.ctlEmployers.Size = new System.Drawing.Size(784, 264);
			this.ctlEmployers.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(696, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// frmPreviousEmployers
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(800, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlEmployers, this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmPreviousEmployers";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Previous Employers";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPreviousEmployers_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
