/*
 * Grid control for editing one employee's in and out time entries and saving them to the database.
 * Requery loads the entries for an employee and date range into the table, ValidateRow checks rows
 * as they are added or changed, and Save writes deletions, updates and inserts inside one
 * transaction. After the commit, AcceptChanges writes the new database keys onto the inserted
 * rows. The Dirty flag and the DirtyRaised event tell the host when the first unsaved change
 * appears. Init must supply the connection before Requery, Save or the copy button is used, and
 * each of these opens and closes it itself.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ObveMex {
	public class ctlEmployeeTime : ctlAxGridX {
		public bool Changed;

		private SqlConnection m_oConnection;
		private NullableID m_oEmployeeID = new NullableID();
		/// <summary>
		/// Maps each key returned by Insert to its added row; Save(transaction) fills it and
		/// AcceptChanges empties it, so keys reach the rows only after a commit.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		private Button btnCopy;
		private System.ComponentModel.IContainer components = null;

		public event EventHandler DirtyRaised;
		public bool Dirty;

		public override void SetPermission(ReadWriteCreateDeleteEnum permission) {
			// Copy Last Wk adds rows, so it is enabled only when the Write bit is set.
			btnCopy.Enabled = ((permission & ReadWriteCreateDeleteEnum.Write) != ReadWriteCreateDeleteEnum.None);
			base.SetPermission(permission);
		}

		public ctlEmployeeTime() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			AlternatingBackColor = Color.LemonChiffon;
			
			// Column positions matter: the rest of the class reads rows by index, with ItemID at
			// 0, In at 1 and Out at 2.
			Columns.Add("ItemID", typeof(int));
			EventHandler MaybeDirtyHandler = new EventHandler(MaybeRaiseDirty);

			DataGridDateTimeColumnStyle styleIn = new DataGridDateTimeColumnStyle("In");
			AddColumnAndStyle(styleIn, typeof(DateTime), false, DateTime.Today);
			styleIn.CustomFormat = "ddd " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm";
			styleIn.Format = DateTimePickerFormat.Custom;
			styleIn.ClipTime = false;
			styleIn.SetXLongWidth();
			// Starting an edit in either date column marks the grid dirty before any value is
			// committed.
			styleIn.BeganEdit += MaybeDirtyHandler;

			DataGridDateTimeColumnStyle styleOut = new DataGridDateTimeColumnStyle("Out");
			// Out starts as DBNull and shows To Be Determined until a time is set.
			AddColumnAndStyle(styleOut, typeof(object), true, DBNull.Value);
			styleOut.ShowCheckBox = true;
			styleOut.NullText = "To Be Determined";
			styleOut.CustomFormat = "ddd " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm";
			styleOut.Format = DateTimePickerFormat.Custom;
			styleOut.ClipTime = false;
			styleOut.SetXLongWidth();
			styleOut.BeganEdit += MaybeDirtyHandler;
		}

		/// <summary>
		/// Requery attaches this to Table.RowChanging, and throwing here rejects the add or change.
		/// For example, In at 17:00 with Out at 09:00 on the same day fails, while equal times
		/// pass. Every action that gets through, including a delete, marks the control dirty.
		/// </summary>
		private void ValidateRow(Object sender, DataRowChangeEventArgs e) {
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change) {
				// Reads the proposed values, because the check runs before the edit is committed;
				// a non-null Out is read as a date, whether it holds a NullableDate or a plain date.
				Object Out = e.Row[2, DataRowVersion.Proposed];
				if ( Out != null && ! DBNull.Value.Equals(Out) ) {
					DateTime dtOut = (Out is NullableDate) ? ((NullableDate)Out).Date : (DateTime)Out;
					DateTime dtIn = (DateTime)e.Row[1, DataRowVersion.Proposed];
					if ( dtIn > dtOut ) {
						throw new FriendlyException("In must preceed Out.");
					}
				}
			}
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(Object sender, DataRowChangeEventArgs e) {
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty(Object sender, EventArgs e) {
			MaybeRaiseDirty();
		}
		/// <summary>
		/// DirtyRaised fires only when the control goes from clean to dirty; later changes only
		/// keep Dirty set until Requery or AcceptChanges clears it.
		/// </summary>
		private void MaybeRaiseDirty() {
			if (! Dirty) {
				if (DirtyRaised != null) DirtyRaised(this, new EventArgs());
			}
			Dirty = true;
		}

		
		/// <summary>
		/// Keeps a closed connection that the parameterless overloads open and close around each
		/// use.
		/// </summary>
		public void Init(SqlConnection closedConnection) {
			m_oConnection = closedConnection;
		}


		public void Requery(int employeeID, DateTime DateTime1, DateTime DateTime2) {
			m_oConnection.Open();
			try {
				Requery(m_oConnection, employeeID, DateTime1,DateTime2);
			} finally {
				m_oConnection.Close();
			}
		}

		/// <summary>
		/// Rows load only when the Read bit is set, but the employee ID and the clean state are set
		/// either way.
		/// </summary>
		public void Requery(SqlConnection openConnection, int employeeID, DateTime DateTime1, DateTime DateTime2) {
			if ((m_iPermission & ReadWriteEnum.Read) != 0) {
				EmployeeTimeSelect[] times = EmployeeTimes.List(openConnection, employeeID, DateTime1,DateTime2);

				// Detaching during the bulk load stops loaded rows from being validated or marking
				// the grid dirty. Removing before re-adding also keeps a single subscription
				// across repeated calls.
				Table.RowChanging -= new DataRowChangeEventHandler(this.ValidateRow);
				Unbind();

				foreach (EmployeeTimeSelect item in times)	{
					Table.Rows.Add(GetColumnValuesFromObject(item));
				}
	
				Bind();
				Table.RowChanging += new DataRowChangeEventHandler(this.ValidateRow);
			}

			m_oEmployeeID.ID = employeeID;
			Dirty = false;
		}

		private Object[] GetColumnValuesFromObject(EmployeeTimeX item) {
			Object[] rowValues = new Object[3];
			rowValues[0] = item.ItemID;
			rowValues[1] = item.In;
			rowValues[2] = item.Out.Value;
			return rowValues;
		}

		/// <summary>
		/// ItemID is not copied: Update takes it as a separate argument, and Insert returns a new
		/// one.
		/// </summary>
		private EmployeeTimeX GetObjectFromColumnValues(DataRow row) {
			EmployeeTimeX item = new EmployeeTimeX();
			item.In = (DateTime)row[1];
			item.Out = new NullableDate(row[2]);
			return item;
		}

		/// <summary>
		/// Returns true after a commit; on any failure the exception propagates, so the caller
		/// never sees false.
		/// </summary>
		public bool Save() {
			bool fOk = false;
			m_oConnection.Open();
			try {
				SqlTransaction transaction = m_oConnection.BeginTransaction();
				try {
					Save(transaction);
				} catch (Exception exc) {
					// A failing rollback is ignored so that the original error is the one
					// rethrown.
					try {
						transaction.Rollback();
					} catch {
					}
					throw;
				}
				transaction.Commit();
				// Runs only after Commit, so a failed save leaves added rows without keys and
				// still pending for a retry.
				AcceptChanges();
				fOk = true;
			} finally {
				m_oConnection.Close();
			}
			return fOk;
		}

		public void Save(SqlTransaction transaction) {
			// Pushes any cell still being edited into the table so that it is included.
			EndCurrentEdit();

			DataRow[] rows = Table.Select("", "", DataViewRowState.Deleted);
			if (rows != null) {
				foreach(DataRow row in rows) { 
					// Deleted rows expose only their original version, so the ID is read from it.
					int iAddressID = (int)row[0, DataRowVersion.Original];
					EmployeeTimes.Delete(transaction, iAddressID);
				}
			}

			rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
			if (rows != null) {
				foreach(DataRow row in rows) { 
					EmployeeTimeX bo = GetObjectFromColumnValues(row);
					bo.Update(transaction, (int)row[0]);
				}
			}

			// Clearing first drops keys left over from an earlier attempt that was rolled back.
			m_oKeysForNewlySavedRows.Clear();
			rows = Table.Select("", "", DataViewRowState.Added);
			if (rows != null) {
				foreach(DataRow row in rows) { 
					EmployeeTimeX bo = GetObjectFromColumnValues(row);
					int key = bo.Insert(transaction, m_oEmployeeID.ID);
					m_oKeysForNewlySavedRows.Add(key, row);
				}
			}
		}

		public void AcceptChanges() {
			DataRow row;
			// Each new key is written into column 0 before base.AcceptChanges, so later saves can
			// update or delete the row by its database ID.
			foreach(object key in m_oKeysForNewlySavedRows.Keys) {
				row = (DataRow)m_oKeysForNewlySavedRows[key];
				row[0] = (int)key;
			}
			m_oKeysForNewlySavedRows.Clear();

			base.AcceptChanges();

			Dirty = false;
		}

		/// <summary>
		/// Reads last week's entries and moves each In, and each non-null Out, forward 7 days, so a
		/// Monday 08:00 entry becomes the next Monday 08:00. It then adds them as new rows, which
		/// the next Save inserts.
		/// </summary>
		private void btnCopy_Click(object sender, System.EventArgs e) {
			DateTime sun;
			DateTime sat;
			DateUtilities.GetLastWeek(out sun, out sat);
			m_oConnection.Open();
			EmployeeTimeSelect[] iTimes;
			try {
				iTimes = EmployeeTimes.List(m_oConnection, EmployeeID.ID, sun, sat);
			} finally {
				m_oConnection.Close();
			}
			foreach(EmployeeTimeSelect item in iTimes) {
				item.In = item.In.AddDays(7);
				if (! item.Out.IsNull) {
					item.Out.Date = item.Out.Date.AddDays(7);
				}
				Table.Rows.Add(GetColumnValuesFromObject(item));
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Returns the same NullableID instance that Requery updates, and the copy button reads it.
		/// </summary>
		public WelleFen.NullableID EmployeeID {
			get{ return m_oEmployeeID; }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.btnCopy = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(368, 48);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(368, 16);
			// 
			// dataGrid1
			// 
			this.dataGrid1.Size = new System.Drawing.Size(360, 280);
			// 
			// lblTitle
			// 
			this.lblTitle.Size = new System.Drawing.Size(360, 16);
			this.lblTitle.Text = "Timecards";
			// 
			// btnCopy
			// 
			this.btnCopy.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnCopy.Location = new System.Drawing.Point(368, 80);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(96, 24);
			this.btnCopy.TabIndex = 8;
			this.btnCopy.Text = "&Copy Last Wk";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// ctlEmployeeTime
			// 
			this.Caption = "Timecards";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.dataGrid1,
																		  this.lblTitle,
																		  this.btnCopy});
			this.Name = "ctlEmployeeTime";
			this.Size = new System.Drawing.Size(464, 296);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
