/*
 * Edits the one-off holidays of one plan in a grid whose rows hold a key, a name and a full date.
 * Requery loads the plan's nonrecurring holidays, turns each stored year, month and day into a
 * DateTime, and clears the dirty flag. The first edit or row delete after that fires DirtyRaised
 * once. Save runs deletes, updates and inserts in one transaction. Only after commit does
 * AcceptChanges write the returned keys into the inserted rows and mark all rows unchanged.
 */
namespace PelreTia
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;
	using PrisaTia;
	using WellaRia;

	public class ctlCustomHolidays : ctlAxGridX
	{
		private string m_tConnectionString;
		/// <summary>
		/// Requery(connection, planID) sets it, and inserts attach new holidays to this plan.
		/// </summary>
		private int m_iPlanID;
		/// <summary>
		/// Stays true from the first change until Requery or AcceptChanges resets it.
		/// </summary>
		private bool Dirty = false;
		public event EventHandler DirtyRaised;

		public ctlCustomHolidays()
		{
			components = null;
			m_oKeysForNewlySavedRows = new Hashtable();
			InitializeComponent();

			Columns.Add("HolidayID", typeof(object));
			DataGridTextBoxColumnStyle oTextBoxColumnStyle = new DataGridTextBoxColumnStyle("Holiday");
			DataColumn dcHoliday = AddColumnAndStyle(oTextBoxColumnStyle, typeof(string), false, "");
			// The column rejects names over 50 characters.
			dcHoliday.MaxLength = 50;
			oTextBoxColumnStyle.BeganEdit += new System.EventHandler(MaybeRaiseDirty);

			DataGridDateTimeColumnStyle oDateTimeColumnStyle = new DataGridDateTimeColumnStyle("Date", false);
			oDateTimeColumnStyle.BeganEdit += new System.EventHandler(MaybeRaiseDirty);
			// The column is typed as object but holds DateTime values, and new rows default to
			// today's date.
			AddColumnAndStyle(oDateTimeColumnStyle, typeof(object), false, System.DateTime.Today);


			// Row deletes raise the dirty flag just as cell edits do.
			Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
		}

		#region Class Designer Code

		private System.ComponentModel.IContainer components;
		#endregion
		/// <summary>
		/// Holds each new key with its added row from the insert until AcceptChanges, so rows get
		/// keys only once the transaction commits.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows;

		/// <summary>
		/// Required before the parameterless Requery and Save.
		/// </summary>
		public void Init(string connectionString)
		{
			m_tConnectionString = connectionString;
			AlternatingBackColor = System.Drawing.Color.BlanchedAlmond;
		}

		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Raises the event only when moving from clean to dirty.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!Dirty)
			{
				if (DirtyRaised != null)
				{
					DirtyRaised(this, new EventArgs());
				}
				Dirty = true;
			}
		}

		public void Requery()
		{
			using (SqlConnection oConnection = Data.OpenConnection(m_tConnectionString))
			{
				Requery(oConnection, m_iPlanID);
			}
		}

		public void Requery(SqlConnection openConnection, int planID)
		{
			m_iPlanID = planID;
			HolidayCollection oRecords = Holidays.List(openConnection, m_iPlanID);

			Unbind();
			foreach (HolidayX oHoliday in oRecords.Nonrecurring)
			{
				Table.Rows.Add(GetColumnValuesFromObject(oHoliday));
			}
			Bind();

			// Loaded rows count as clean.
			Dirty = false;
		}

		private object[] GetColumnValuesFromObject(HolidayX holiday)
		{
			// Throws ArgumentOutOfRangeException if the stored day does not exist in that month
			// and year, which aborts the whole load.
			DateTime date = new DateTime(holiday.Year.ID, holiday.Month, holiday.Day);
			object[] row = new object[3];
			row[0] = holiday.HolidayID;
			row[1] = holiday.HolidayText;
			row[2] = date;
			return row;
		}

		private HolidayX GetObjectFromColumnValues(DataRow row)
		{
			HolidayX oHoliday = new HolidayX();
			oHoliday.HolidayText = row[1].ToString();
			// The cast throws on an empty cell. The time of day is ignored, because only the year,
			// month and day are stored.
			oHoliday.Year = new NullableInt(((DateTime)row[2]).Year);
			oHoliday.Month = ((DateTime)row[2]).Month;
			oHoliday.Day = ((DateTime)row[2]).Day;
			return oHoliday;
		}

		public bool Save()
		{
			using (SqlConnection oConnection = Data.OpenConnection(m_tConnectionString))
			{
				SqlTransaction oTransaction = oConnection.BeginTransaction();
				try
				{
					Save(oTransaction);

					oTransaction.Commit();
				}
				catch
				{
					// A rollback error is discarded so the caller sees the original failure.
					try
					{
						oTransaction.Rollback();
					}
					catch {}
					throw;
				}
			}
			// Skipped when the transaction fails, which leaves row states pending for a retry.
			AcceptChanges();

			return true;
		}

		public void Save(SqlTransaction transaction)
		{
			// Order matters: CommitDeletes ends the current edit before the updates and inserts
			// are selected.
			CommitDeletes(transaction);
			CommitUpdatesInserts(transaction);
		}

		/// <summary>
		/// The holidays window runs every grid's deletes before any update or insert.
		/// </summary>
		public void CommitDeletes(SqlTransaction transaction)
		{
			// Commits any open cell edit into the table before rows are selected.
			EndCurrentEdit();

			// Deletes:
			DataRow[] oRows = Table.Select("", "", DataViewRowState.Deleted);
			if (oRows != null)
			{
				foreach (DataRow row in oRows)
				{
					// Deleted rows expose only their original version. A row that was added and
					// then deleted before saving is removed outright and never shows up as
					// deleted.
					int nKey = (int)row[0, System.Data.DataRowVersion.Original];
					Holidays.Delete(transaction, nKey);
				}
			}

		}

		/// <summary>
		/// Relies on CommitDeletes having ended the current edit.
		/// </summary>
		public void CommitUpdatesInserts(SqlTransaction transaction)
		{
			// Updates:
			DataRow[] oRows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
			if (oRows != null)
			{
				foreach (DataRow oRow in oRows)
				{
					HolidayX oHoliday = GetObjectFromColumnValues(oRow);
					oHoliday.Update(transaction, (int)oRow[0]);
				}
			}

			// Inserts:
			m_oKeysForNewlySavedRows.Clear();
			oRows = Table.Select("", "", DataViewRowState.Added);
			if (oRows != null)
			{
				foreach (DataRow oRow in oRows)
				{
					HolidayX oHoliday = GetObjectFromColumnValues(oRow);
					int nNewKey = oHoliday.Insert(transaction, m_iPlanID);
					m_oKeysForNewlySavedRows.Add(nNewKey, oRow);
				}
			}
		}

		public void AcceptChanges()
		{
			DataRow oRow;
			foreach (int key in m_oKeysForNewlySavedRows.Keys)
			{
				oRow = (DataRow)m_oKeysForNewlySavedRows[key];
				// Setting the key before base.AcceptChanges makes it part of the row's original
				// values, which CommitDeletes later reads.
				oRow[0] = key;
			}
			m_oKeysForNewlySavedRows.Clear();
			base.AcceptChanges();

			Dirty = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );

		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			pnlHost.SuspendLayout();
			SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// ctlCustomHolidays
			// 
			this.Caption = "Custom Company Holidays";
			this.Controls.AddRange(new Control[]
				{this.btnDelete, this.btnAdd, this.pnlHost});
			this.Name = "ctlCustomHolidays";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
