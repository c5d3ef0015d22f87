/*
 * Shows the deduction list in an editable grid and writes edits back to the database. Init must
 * run first: it stores the shared Global used for every connection, applies the user's Benefits
 * permission and loads rows through Requery. Deletes go to the database at once from the
 * delete-key handler. Edits and new rows wait for Save, which sends updates and then inserts in
 * one transaction and then accepts the grid's changes.
 */
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace TalriRex
{
	public class ctlDeductions : ctlAxGridX
	{
		/// <summary>
		/// Set when a delete or save reaches the database and cleared by Requery, so the owner can
		/// tell the deduction choices need reloading.
		/// </summary>
		public bool Changed;
		/// <summary>
		/// Set when Save fails and cleared only by Init.
		/// </summary>
		public bool EncounteredErrorDuringSave;

		private QuaroTo.Global m_oGlobal;
		private System.ComponentModel.Container components = null;

		public ctlDeductions()
		{
			InitializeComponent();

			this.AlternatingBackColor = Color.Honeydew;
			// Column 0 holds the database ID, and the two styled columns follow as 1 and 2; both
			// mapping methods index by this order.
			this.Columns.Add("DeductionID", typeof(int));
			
			DataColumn dc;

			DataGridTextBoxColumnStyle col1 = new DataGridTextBoxColumnStyle("Deduction");
			col1.SetLongWidth();
			dc = this.AddColumnAndStyle(col1, typeof(string), false, "");
			dc.MaxLength = 50;

			DataGridTextBoxColumnStyle col2 = new DataGridTextBoxColumnStyle("Code");
			dc = this.AddColumnAndStyle(col2, typeof(string), false, "");
			dc.MaxLength = 50;

			this.InterceptDeleteKey = new VoidDelegate(InterceptDeleteKeyHandler);
		}

		public void InterceptDeleteKeyHandler()
		{
			// Update the database now...can't wait for commit
			// because to do so would allow the user to delete the
			// row twice since it's still in the datatable.

			DataRow row = this.CurrentRow;
			if (row == null)
			{
				return;
			}
			// A row never saved has nothing in the database, so only loaded or saved rows are
			// deleted there. AcceptChanges then leaves the row Unchanged, so the Delete below
			// marks it Deleted and the Modified and Added queries in Save skip it.
			if (row.RowState != DataRowState.Added)
			{
				using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				{
					int deductionID = (int)row[0];
					WellaRia.Deductions.Delete(openConnection, deductionID);

					// Make sure the form knows the choices
					// have changed to they can be reloaded.

					this.Changed = true;

					// The row has been deleted from the database,
					// now it needs to be taken out.

					row.AcceptChanges();
				}
			}
			// An Added row is removed from the table outright, while any other row is only marked
			// Deleted until changes are accepted.
			row.Delete();
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			this.EncounteredErrorDuringSave = false;

			WriteCreateDeleteEnum wcdPermission;

			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				wcdPermission = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(
					openConnection,
					WellaRia.PermissionObjectWCDEnum.Benefits);
			}

			this.SetPermission(wcdPermission);

			Requery();
		}

		public void Requery()
		{
			WellaRia.DeductionX[] items;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				items = WellaRia.Deductions.List(openConnection);
			}

			// Rows are added while the grid is unbound and shown again by Bind.
			this.Unbind();

			foreach(WellaRia.DeductionX item in items)
			{
				this.Table.Rows.Add(GetColumnValuesFromObject(item));
			}

			this.Bind();
			this.Changed = false;
		}

		// Order of the columns must match order above in constructor
		private object[] GetColumnValuesFromObject(WellaRia.DeductionX item)
		{
			object[] columns = new object[3];
			
			columns[0] = item.DeductionID;
			columns[1] = item.Text;
			columns[2] = item.Code;

			return columns;
		}

		// Order of the columns must match order above in constructor
		private WellaRia.Deduction GetObjectFromColumnValues(DataRow row)
		{
			WellaRia.Deduction dd = new WellaRia.Deduction();
			
			dd.Text = (string)row[1];
			dd.Code = (string)row[2];
			
			return dd;
		}

		public bool Save()
		{
			bool bSuccess = false;

			try
			{
				using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				{
					SqlTransaction transaction = openConnection.BeginTransaction();
					try
					{
						Save(transaction);
					}
					catch
					{
						try
						{
							transaction.Rollback();
						}
						catch
						{
						}

						// A failed rollback is swallowed so the original exception is the one
						// rethrown.
						throw;
					}
					
					transaction.Commit();
				}
			}
			catch
			{
				this.EncounteredErrorDuringSave = true;
				throw;
			}

			// Reached only after the commit succeeds; accepting makes saved rows Unchanged so a
			// second Save does not send them again.
			base.AcceptChanges();
			bSuccess = true;

			return bSuccess;
		}

		private void Save(SqlTransaction transaction)
		{
			EndCurrentEdit();

			DataRow[] updatedRows = GetChanges(DataViewRowState.ModifiedCurrent);
			if (updatedRows.Length > 0)
			{
				Changed = true;
				foreach(DataRow row in updatedRows)
				{
					Deduction item = GetObjectFromColumnValues(row);
					item.Update(transaction, (int)row[0]);
				}
			}

			DataRow[] addedRows = GetChanges(DataViewRowState.Added);
			if (addedRows.Length > 0) 
			{
				Changed = true;
				foreach(DataRow row in addedRows)
				{
					Deduction item = GetObjectFromColumnValues(row);
					// The ID returned by the insert is written into column 0 so the row can later
					// be updated or deleted by that ID.
					row[0] = item.Insert(transaction);
				}
			}
		}

		#region Component Designer generated code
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

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.pnlHost.SuspendLayout();
			this.pnlReadOnly.SuspendLayout();
			this.pnlGridROContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.AccessibleName = "DataGrid";
			this.dataGrid1.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
			this.dataGrid1.Size = new System.Drawing.Size(344, 280);
			// 
			// lblTitle
			// 
			this.lblTitle.Size = new System.Drawing.Size(344, 16);
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			// 
			// pnlReadOnly
			// 
			this.pnlReadOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlReadOnly.Dock = System.Windows.Forms.DockStyle.None;
			// 
			// pnlGridROContainer
			// 
			this.pnlGridROContainer.Size = new System.Drawing.Size(344, 280);
			// 
			// ctlDeductions
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost});
			this.Name = "ctlDeductions";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.pnlHost.ResumeLayout(false);
			this.pnlReadOnly.ResumeLayout(false);
			this.pnlGridROContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
