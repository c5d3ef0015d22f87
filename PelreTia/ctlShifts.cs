using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using PrisaTia;
using WelleFen;
using WellaRia;
using TorreRix;

namespace PelreTia
{
	/// <summary>
	/// Editable grid of shifts. Edits stay in the grid's table until Save writes deletes, updates
	/// and inserts in one transaction.
	/// </summary>
	public class ctlShifts : ctlAxGridX
	{
		/// <summary>
		/// Set by Save when anything was written, and cleared by Init and Requery.
		/// </summary>
		public bool Changed;
		public bool EncounteredErrorDuringSave;

		SqlConnection m_oConnection;
		System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Maps each new database key to its added row between insert and commit. Keys are written
		/// into rows only after commit, so a rollback leaves the rows still marked Added.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();



		public ctlShifts()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

			this.AlternatingBackColor = Color.Honeydew;

			// Columns
			this.Columns.Add("Shift ID", typeof(int));

			DataColumn col;

			DataGridTextBoxColumnStyle txtShift = new DataGridTextBoxColumnStyle("Shift");
			col = this.AddColumnAndStyle(txtShift, typeof(string), false, "");
			col.MaxLength = 50;

			DataGridDateTimeColumnStyle tmeStart = new DataGridDateTimeColumnStyle("Start");
			tmeStart.Format = DateTimePickerFormat.Short;
			this.AddColumnAndStyle(tmeStart, typeof(DateTime), false, System.DateTime.Today);

			DataGridHoursColumnStyle numLength = new DataGridHoursColumnStyle("Length (Hrs)");
			numLength.Minimum = 0;
			numLength.Maximum = 24;
			// The column holds seconds (it maps to Seconds), so the default 3600 is one hour.
			this.AddColumnAndStyle(numLength, typeof(int), false, 3600);

			DataGridNUDColumnStyle numDaysOn = new DataGridNUDColumnStyle("Days On");
			numDaysOn.Minimum = 1;
			numDaysOn.Maximum = 365;
			numDaysOn.DecimalPlaces = 0;
			// Decimal to suit the numeric up-down style; it is converted back to int on save.
			this.AddColumnAndStyle(numDaysOn, typeof(decimal), false, 5);

			DataGridNUDColumnStyle numDaysOff = new DataGridNUDColumnStyle("Days Off");
			numDaysOff.Minimum = 0;
			numDaysOff.Maximum = 365;
			numDaysOff.DecimalPlaces = 0;
			this.AddColumnAndStyle(numDaysOff, typeof(decimal), false, 2);

		}



		#region Other Public Methods
		public void Init(SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;

			this.EncounteredErrorDuringSave = false;

			// Determine the user's permission level.
			m_oConnection.Open();
			ReadWriteCreateDeleteEnum permission;
			try {permission = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(m_oConnection, PermissionObjectEnum.DetailShifts);}
			finally {m_oConnection.Close();}

			// Set the permission level.
			base.SetPermission(permission);

			// Reset modified.
			this.Changed = false;

			// Bind the data.
			this.Requery();
		}

		public void Requery(int ShiftID)
		{
			// Requery opens the connection itself.
			try
			{
				this.Requery();
			}
			finally
			{
				// Close the connction.
				m_oConnection.Close();
			}
		}
		public void Requery()
		{
			// Open the connction.
			m_oConnection.Open();

			// Get the shifts.
			ShiftX[] opShifts = Shifts.List(m_oConnection);

			// Update the display.
			this.Unbind();
			foreach (ShiftX oShift in opShifts)
			{
				this.Table.Rows.Add(this.GetColumnValuesFromObject(oShift));
			}
			this.Bind();

			// Close the connction.
			m_oConnection.Close();

			// Not modified.
			this.Changed = false;
		}
		private object[] GetColumnValuesFromObject(ShiftX item)
		{
			object[] values = new object[6];
			values[0] = item.ShiftID;
			values[1] = item.ShiftText;
			values[2] = item.Start;
			values[3] = item.Seconds;
			values[4] = (decimal)item.DaysOn;
			values[5] = (decimal)item.DaysOff;

			return values;
		}
		private Shift GetObjectFromColumnValues(DataRow row)
		{
			// The ID is not copied. Updates take it from row[0], and inserts get it back from
			// Insert.
			Shift item = new ShiftX();

			item.ShiftText = (string)row[1];
			item.Start = (System.DateTime)row[2];
			item.Seconds = (int)row[3];
			// decimal.ToInt32 drops any fraction, e.g. 4.9 becomes 4.
			item.DaysOn = decimal.ToInt32((decimal)row[4]);
			item.DaysOff = decimal.ToInt32((decimal)row[5]);

			return item;
		}
		public bool Save()
		{
			bool saved = false;

			// Returns true after commit; any failure sets EncounteredErrorDuringSave and rethrows,
			// so false is never returned.
			m_oConnection.Open();
		  try 
		  {

			//
			// Do the deletes and updates, then commit and accept changes.
			//
			try
			{
				SqlTransaction transaction = m_oConnection.BeginTransaction();
				try 
				{
					this.Save(transaction);
				}
				catch
				{
					// Rollback and rethrow.
					try {transaction.Rollback();}
					catch {/* Who care's at this point */}
					throw;
				}
				// All worked, commit and accept changes.
				transaction.Commit();
				// Runs only after Commit, so new keys reach the rows only once the database holds
				// them.
				this.AcceptChanges();
				saved = true;
			}
			catch
			{
				EncounteredErrorDuringSave = true;
				throw;
			}
		  }
		  finally
		  {
			m_oConnection.Close();
		  }

		  return saved;
		}
		public void Save(SqlTransaction transaction)
		{
			//
			// End the edit to ensure the last changes get included.
			//
			this.EndCurrentEdit();


			// Do the deleted.  Use original values, because we are
			// trying to delete records that are identified by their current
			// primary key, and if that was modified it would be wrong.
			DataRow[] rows = this.GetChanges(DataViewRowState.Deleted);
			if (rows.Length > 0) 
			{
				// Something changed.
				this.Changed = true;

				foreach (DataRow row in rows)
				{
					// A deleted row has no Current version, so reading row[0] without Original
					// would throw.
					int id = (int)row[0, DataRowVersion.Original];
					Shifts.Delete(transaction, id);
				}
			}

			// Do the updates.
			rows = this.GetChanges(DataViewRowState.ModifiedCurrent);
			if (rows.Length > 0)
			{
				// Something changed.
				this.Changed = true;

				foreach (DataRow row in rows)
				{
					Shift item = this.GetObjectFromColumnValues(row);
					item.Update(transaction, (int)row[0]);
				}
			}

			// Do the inserts.
			m_oKeysForNewlySavedRows.Clear();
			rows = this.GetChanges(DataViewRowState.Added);
			if (rows.Length > 0) 
			{
				// Something changed.
				this.Changed = true;

				foreach (DataRow row in rows)
				{
					Shift item = this.GetObjectFromColumnValues(row);
					int newPrimaryKey = item.Insert(transaction);

					m_oKeysForNewlySavedRows.Add(newPrimaryKey, row);
				}
			}
		}
		public void AcceptChanges()
		{
			// Update the primary keys on the newly saved rows.
			DataRow row;
			foreach (int key in m_oKeysForNewlySavedRows.Keys)
			{
				row = (DataRow)m_oKeysForNewlySavedRows[key];
				// base.AcceptChanges then marks the row Unchanged, so writing the key is not
				// treated as a new edit.
				row[0] = key;
			}
			m_oKeysForNewlySavedRows.Clear();

			// Finish accepting changes.
			base.AcceptChanges();
		}
		#endregion

		#region Base Class Overrides



		//
		// Clean up any resources being used.
		//
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// ctlShifts
			// 
			this.Name = "ctlShifts";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
