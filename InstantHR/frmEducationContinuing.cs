/*
 * Edits one person's continuing-education courses in a grid and saves them as the dialog closes.
 * ShowDialog loads the rows only if the user may read them. The Closing handler sends the deleted,
 * modified and added rows through Save inside a single transaction, and any SQL error keeps the
 * window open.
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
	/// One person's continuing education (the person window's Continuing Education button), with the user's rights on the
	/// person's education. Closing saves the deleted, changed and added rows in one transaction;
	/// a failed save keeps the dialog open.
	/// </summary>
	public class frmEducationContinuing : System.Windows.Forms.Form
	{
		private PrisaTia.ctlAxGridX ctlContinuing;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by ShowDialog and read by Save during Closing. The person ID is the owner given to
		/// new rows.
		/// </summary>
		private QuaroTo.Global m_oGlobal;
		private int m_iPersonID;

		public frmEducationContinuing()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int personID)
		{
			m_oGlobal = global;
			m_iPersonID = personID;
			ReadWriteCreateDeleteEnum permission;
			PersonXEducationContinuingSelect[] items;
			using (SqlConnection connection = global.OpenConnection())
			{
				Text = "Continuing Education for " + People.GetFullNameFromPersonID(connection, personID);
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWCDEnum.ContinuingEducation, personID);
				// No Read right means an empty array, so the grid starts with no rows. The
				// permission is still applied to it.
				items = (permission & ReadWriteCreateDeleteEnum.Read) != 0 ? PersonXEducationContinuings.List(connection, personID) : new PersonXEducationContinuingSelect[0];
			}
			ctlContinuing.SetPermission(permission);
			ctlContinuing.Unbind();
			foreach (PersonXEducationContinuingSelect item in items)
				ctlContinuing.Table.Rows.Add(new object[] { item.ContinuingID, item.Course, item.Location, item.Completed, item.Credits, item.Grade, item.Verified, item.Comment });
			ctlContinuing.Bind();
			ShowDialog(owner);
		}

		/// <summary>
		/// Maps columns 1 to 7 by position, in the order InitializeComponent adds them. Completed
		/// is a plain DateTime here, with today as its column default, so it is never empty as it
		/// can be for degrees.
		/// </summary>
		private PersonXEducationContinuing GetObjectFromColumnValues(DataRow row)
		{
			PersonXEducationContinuing item = new PersonXEducationContinuing();
			item.Course = (string)row[1];
			item.Location = (string)row[2];
			item.Completed = (DateTime)row[3];
			item.Credits = (decimal)row[4];
			item.Grade = (string)row[5];
			item.Verified = (bool)row[6];
			item.Comment = (string)row[7];
			return item;
		}

		private void Save()
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = connection.BeginTransaction();
				try
				{
					// Removals run first, taking the ID from the row's Original version because a
					// deleted row's current values cannot be read.
					foreach (DataRow row in ctlContinuing.Table.Select("", "", DataViewRowState.Deleted))
						PersonXEducationContinuings.Delete(transaction, (int)row[0, DataRowVersion.Original]);
					foreach (DataRow row in ctlContinuing.Table.Select("", "", DataViewRowState.ModifiedCurrent))
						GetObjectFromColumnValues(row).Update(transaction, (int)row[0]);
					// New rows carry no ContinuingID, so they are inserted against m_iPersonID.
					foreach (DataRow row in ctlContinuing.Table.Select("", "", DataViewRowState.Added))
						GetObjectFromColumnValues(row).Insert(transaction, m_iPersonID);
					transaction.Commit();
				}
				catch
				{
					// Errors from the rollback itself are swallowed so the rethrow carries the
					// original failure.
					try { transaction.Rollback(); } catch { }
					throw;
				}
			}
		}

		private void frmEducationContinuing_Closing(object sender, CancelEventArgs e)
		{
			// Ends any open cell edit first, or the last change would be missing from GetChanges.
			ctlContinuing.EndCurrentEdit();
			if (ctlContinuing.GetChanges(DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent | DataViewRowState.Added).Length == 0)
				return;
			try
			{
				Save();
			}
			catch (SqlException ex)
			{
				// A SqlException is shown and cancels the close, keeping the unsaved rows. Other
				// exceptions pass on.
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
			this.ctlContinuing = new PrisaTia.ctlAxGridX();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlContinuing
			// 
			this.ctlContinuing.Columns.Add("ContinuingID", typeof(int));
			this.ctlContinuing.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Course"), typeof(string), false, "").MaxLength = 50;
			this.ctlContinuing.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Location"), typeof(string), false, "").MaxLength = 50;
			this.ctlContinuing.AddColumnAndStyle(new DataGridDateTimeColumnStyle("Completed"), typeof(DateTime), false, DateTime.Today);
			this.ctlContinuing.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Credits"), typeof(decimal), false, 0m);
			this.ctlContinuing.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Grade"), typeof(string), false, "").MaxLength = 50;
			this.ctlContinuing.AddColumnAndStyle(new DataGridCheckBoxColumnStyle("Verified"), typeof(bool), false, false);
			this.ctlContinuing.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Comment"), typeof(string), false, "").MaxLength = 50;
			this.ctlContinuing.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlContinuing.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlContinuing.Location = new System.Drawing.Point(8, 8);
			this.ctlContinuing.Name = "ctlContinuing";
			this.ctlContinuing.Size = new System.Drawing.Size(704, 264);
			this.ctlContinuing.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(616, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// frmEducationContinuing
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(720, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlContinuing, this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmEducationContinuing";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Continuing Education";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEducationContinuing_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
