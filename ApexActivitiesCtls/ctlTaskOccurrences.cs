using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.ComponentModel;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ApexActivitiesCtls
{
	/// <summary>
	/// Summary description for ctlTaskOccurrences.
	/// </summary>
	public class ctlTaskOccurrences : PrisaTia.ctlAxGridX
	{
		private System.Windows.Forms.Button btnRecurring;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set on the first change after a load or save. Cleared by Requery(conn, taskID) and
		/// AcceptChanges.
		/// </summary>
		public bool Dirty = false;
		#region Events
		public event System.EventHandler DirtyRaised;
		#endregion
		#region members
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		#endregion
		#region constructors
		public ctlTaskOccurrences()
		{
			InitializeComponent();
			this.AlternatingBackColor = Color.LemonChiffon;

			// Column 0 holds the database key for saved rows and a placeholder for rows not yet
			// inserted.
			base.Columns.Add("ItemID", typeof(object));


			PrisaTia.DataGridDateTimeColumnStyle due = new PrisaTia.DataGridDateTimeColumnStyle("Due", false);
			due.BeganEdit += new EventHandler(MaybeRaiseDirty);
			base.AddColumnAndStyle(due, typeof(DateTime), false, DateTime.Today);

			PrisaTia.DataGridDateTimeColumnStyle completed = new PrisaTia.DataGridDateTimeColumnStyle("Completed", true);
			completed.NullText = "To Be Determined"; 
			completed.BeganEdit += new EventHandler(MaybeRaiseDirty);
			// Completed is nullable and starts empty, shown as "To Be Determined". Due always has
			// a value and defaults to today.
			base.AddColumnAndStyle(completed, typeof(NullableDate), true, new NullableDate());


			// RowChanged also fires while Requery loads rows, which is why Requery clears Dirty
			// after loading.
			base.Table.RowChanged += new DataRowChangeEventHandler(MaybeRaiseDirty);
		}

		private void MaybeRaiseDirty(Object sender, DataRowChangeEventArgs e) {
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty(Object sender, System.EventArgs e) {
			MaybeRaiseDirty();
		}

		/// <summary>
		/// DirtyRaised fires only on the transition from clean to dirty. Handlers still see Dirty
		/// as false when it fires.
		/// </summary>
		private void MaybeRaiseDirty() {
			if (!Dirty) {
				if (DirtyRaised != null) {
					DirtyRaised(this, new EventArgs());
				}
				Dirty = true;
			}
		}

		#endregion
		#region Requerying
		public void Requery() {
			base.Unbind();
			base.Bind();
		}
		#endregion
		public void Requery(SqlConnection openConnection, int taskID) {

			TaskOccurrenceX[] tasks = TaskOccurrences.List(openConnection, taskID);

			base.Unbind();
			foreach (TaskOccurrenceX t in tasks) {
				base.Table.Rows.Add(GetColumnValuesFromObject(t));
			}
			base.Bind();
			Dirty = false;
		}

		#region get/put objects
		private object[] GetColumnValuesFromObject(TaskOccurrenceX task) {
			// The array order must match the column order built in the constructor: ItemID, Due,
			// Completed.
			object[] colValues = new object[3];

			colValues[0] = task.ItemID;
			colValues[1] = task.Due;
			colValues[2] = task.Completed;
			
			return colValues;
		}
		
		/// <summary>
		/// ItemID is not copied here. The key is passed separately to Update, and Insert returns a
		/// new one.
		/// </summary>
		private TaskOccurrence GetObjectFromColumnValues(DataRow row) {
			TaskOccurrence task = new TaskOccurrence();
			task.Due = (DateTime)row[1];
			task.Completed = (NullableDate)row[2];
			return task;
		}
		#endregion
		#region methods
		public int RowCount {
			get {
				// We need to EndCurrentEdit before examing the DataTable, because  the table as it 
				// exists before the edit is ended may not represent the users picture.
				// For example, suppose the user deletes a row by selecting the row and typing Delete.
				// As soon as that happens, this application-level row count should decrease by one.
				// But the DataTable keeps the row around until the edit is ended.
				// By calling EndCurrentEdit before getting the row count, we get the right result in this case.
				base.EndCurrentEdit();

				// CurrentRows leaves out deleted rows. For example, 5 rows with one deleted counts
				// as 4.
				return base.Table.Select("", "", DataViewRowState.CurrentRows).Length;
			}
		}
		/// <summary>
		/// The caller owns the transaction, and Save never commits it. Deletes run first, then
		/// updates, then inserts. The table keeps its pending changes until AcceptChanges, so after
		/// a rollback Save can simply be called again.
		/// </summary>
		public void Save(SqlTransaction transaction, int taskID) {

			base.EndCurrentEdit();


			/// Flow:
			/// 1. Before the transaction, the client may call RowCount to count the taskoccurrences for validation
			/// 2. At the start of the transaction, the client calls Save, this method, to save the taskoccurrence changes.
			/// 3. The client calls AcceptChanges after committing the transaction

			// Delete all the deleted rows.  Their original key is obtained from 
			// DataRows which are in a Deleted state.
			// Caution: Deleted rows are not included in DataViewRowState.CurrentRows,
			// so they have to be selected explicitly.
			DataRow[] deletedRows = base.Table.Select("", "", DataViewRowState.Deleted);
			
			// Delete them, using the DataRowVersion.Original value from the row,
			// which may be the only way to access the deleted key value.
			if (deletedRows != null) {
				foreach (DataRow row in deletedRows) {
					// A deleted row's current values cannot be read, only its Original version.
					int taskOccurrenceID = (int)row[0, DataRowVersion.Original];
					TaskOccurrences.Delete(transaction, taskOccurrenceID);
				}
			}

			// Now get the modified rows, and update them.
			DataRow[] modifiedRows = base.Table.Select("", "", DataViewRowState.ModifiedCurrent);
			if (modifiedRows != null) {
				foreach (DataRow row in modifiedRows) {
					TaskOccurrence task = GetObjectFromColumnValues(row);
					// Modified rows were loaded from the database, so column 0 holds a real int
					// key.
					int taskOccurrenceID = (int)row[0];
					task.Update(transaction, taskOccurrenceID);
				}
			}

			// Clearing here drops keys left over from a save whose transaction was not committed.
			m_oKeysForNewlySavedRows.Clear();

			// Insert the new occurrences, and note the row each corresponds to:
			DataRow[] newRows = base.Table.Select("", "", DataViewRowState.Added);
			if (newRows != null) {
				foreach (DataRow row in newRows) {
					TaskOccurrence task = GetObjectFromColumnValues(row);

					// The row still holds the placeholder key. The new key is stored on the row
					// only in AcceptChanges, after commit.
					int taskOccurrenceID = task.Insert(transaction, taskID);

					m_oKeysForNewlySavedRows.Add(taskOccurrenceID, row);
				}
			}
		}
		/// <summary>
		/// Call this only after the transaction commits. Writing the inserted keys before
		/// base.AcceptChanges means later updates and deletes use the real IDs.
		/// </summary>
		public void AcceptChanges() {

			
			// Using the saved row/keys correspondence, over-write the old key value with the results
			// persisted to DB.  By the way, since the values are always integers, we don't have to use ToString().  
			// It is OK, however, since the DataRow holds boxed integers.  We have to cast from the boxed type either way.
			DataRow row;
			foreach (int key in m_oKeysForNewlySavedRows.Keys) {
				row = (DataRow)m_oKeysForNewlySavedRows[key];
				row[0] = key;
			}
			m_oKeysForNewlySavedRows.Clear();

			// This will also clear the table of deleted rows, which is why we used the row/key 
			// hash table above to over-write the saved key values.
			base.AcceptChanges();
			Dirty = false;
		}
		#endregion
		#region dispose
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
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnRecurring = new System.Windows.Forms.Button();
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			// 
			// btnRecurring
			// 
			this.btnRecurring.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
			this.btnRecurring.FlatStyle = 
				System.Windows.Forms.FlatStyle.System;
			this.btnRecurring.Location = new System.Drawing.Point(352, 80);
			this.btnRecurring.Name = "btnRecurring";
			this.btnRecurring.Size = new System.Drawing.Size(96, 24);
			this.btnRecurring.TabIndex = 8;
			this.btnRecurring.Text = "Recurring...";
			this.btnRecurring.Click += new System.EventHandler(this.btnRecurring_Click);
			// 
			// ctlTaskOccurrences
			// 
			this.Caption = "Recurring Tasks";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost,
																		  this.btnRecurring});
			this.Name = "ctlTaskOccurrences";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Each date in the series becomes a new row with placeholder key 1 and no completion date.
		/// </summary>
		private void btnRecurring_Click(object sender, System.EventArgs e)
		{
			RecurringTask task;
			using (frmRecurring frm = new frmRecurring())
			{
				frm.ShowDialog(this, "Recurring Task", DateTime.Today, DateTime.Today);
				task = frm.GetSelected();
			}

			// The finally block resumes layout even if GetSeries throws.
			this.DataGrid.SuspendLayout();
			try {
				DateTime[] series = task.GetSeries();
				foreach (DateTime due in series) {
					this.Table.Rows.Add(new object[] {
														 1	// "NEW" placeholder
														 , due
														 , new NullableDate()
													 });

				}
			} finally {
				this.DataGrid.ResumeLayout();
			}
			// Calling this again is harmless if RowChanged already set Dirty, since it raises at
			// most once.
			MaybeRaiseDirty();
		}
	}	// End of ctlTaskOccurrences
}
