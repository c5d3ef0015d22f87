/*
 * Edits the exit interview checklist in a grid and writes it back to the database. Init must
 * supply the connection string before Requery loads the checks or Save writes them. Save turns the
 * grid's row states into delete, insert and update calls and numbers the remaining rows by their
 * position. The rows are taken as saved only once the transaction commits.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// The company's exit interview checklist: one check per row, kept in the order shown. Save writes
	/// the deleted, changed and added checks in one transaction; a failed save leaves the edits
	/// in place and sets EncounteredErrorDuringSave.
	/// </summary>
	public class ctlChecklistExit : PrisaTia.ctlAxGridX
	{
		private System.ComponentModel.IContainer components = null;
		private string m_tConnectionString;

		public bool EncounteredErrorDuringSave = false;

		public ctlChecklistExit()
		{
			InitializeComponent();
			this.Columns.Add("CheckID", typeof(int));
			DataGridTextBoxColumnStyle styCheck = new DataGridTextBoxColumnStyle("Check");
			styCheck.SetLongWidth();
			AddColumnAndStyle(styCheck, typeof(string), false, "").MaxLength = 100;
		}

		public void Init(string connectionString)
		{
			m_tConnectionString = connectionString;
		}

		public void Requery()
		{
			ChecklistItemX[] items;
			using (SqlConnection connection = Data.OpenConnection(m_tConnectionString))
			{
				items = ChecklistExitInterviews.List(connection);
			}
			this.Unbind();
			foreach (ChecklistItemX item in items)
				this.Table.Rows.Add(new object[] { item.CheckID, item.Check });
			this.Bind(true);
			EncounteredErrorDuringSave = false;
		}

		public void Save()
		{
			this.EndCurrentEdit();
			try
			{
				using (SqlConnection connection = Data.OpenConnection(m_tConnectionString))
				{
					SqlTransaction transaction = connection.BeginTransaction();
					try
					{
						// A deleted row's current values can't be read, so its key comes from the
						// original version.
						foreach (DataRow row in this.Table.Select("", "", DataViewRowState.Deleted))
							ChecklistExitInterviews.Delete(transaction, (int)row[0, DataRowVersion.Original]);
						// Order counts every remaining row in grid order, but only added and
						// modified rows are written.
						int order = 0;
						foreach (DataRow row in this.Table.Rows)
						{
							if (row.RowState == DataRowState.Deleted)
								continue;
							ChecklistItem item = new ChecklistItem();
							item.Check = (string)row[1];
							item.Order = order++;
							if (row.RowState == DataRowState.Added)
								row[0] = ChecklistExitInterviews.Insert(transaction, item);
							else if (row.RowState == DataRowState.Modified)
								ChecklistExitInterviews.Update(transaction, item, (int)row[0]);
						}
						transaction.Commit();
					}
					catch
					{
						// A failing rollback is swallowed so that the rethrow carries the original
						// error.
						try { transaction.Rollback(); } catch { }
						throw;
					}
				}
			}
			catch (SqlException ex)
			{
				// Only database errors end here. The return skips AcceptChanges, so the edits keep
				// their row states and can be saved again.
				EncounteredErrorDuringSave = true;
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				return;
			}
			this.Table.AcceptChanges();
			EncounteredErrorDuringSave = false;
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
			this.SuspendLayout();
			// 
			// ctlChecklistExit
			// 
			this.Name = "ctlChecklistExit";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
