/*
 * Edits the recurring holidays of one plan in a grid whose rows hold a key, a name, a month and a
 * day. Requery loads the plan's recurring holidays and clears the dirty flag, and the first edit
 * or row delete after that fires DirtyRaised once. Save writes deletes, then updates, then inserts
 * inside one transaction. Only after commit does AcceptChanges copy the new database keys into the
 * inserted rows and mark every row unchanged. Init must supply the connection string before the
 * parameterless Requery or Save are used.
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

	public class ctlAnnualHolidays : ctlAxGridX
	{
		private string m_tConnectionString;
		/// <summary>
		/// Plan whose holidays are shown. Requery(connection, planID) sets it, and the
		/// parameterless Requery and the inserts reuse it.
		/// </summary>
		private int m_iPlanID;
		/// <summary>
		/// True from the first edit or delete until the next Requery or AcceptChanges, so
		/// DirtyRaised fires at most once per clean period.
		/// </summary>
		private bool Dirty = false;
		public event EventHandler DirtyRaised;
		private DataGridComboColumnStyle m_oMonthColumnStyle;

		public ctlAnnualHolidays()
		{
			components = null;
			m_oKeysForNewlySavedRows = new Hashtable();
			InitializeComponent();

			// Column 0 holds the database key. It is added without a style, and new rows leave it
			// empty until AcceptChanges fills it.
			Columns.Add("HolidayID", typeof(object));
			DataGridTextBoxColumnStyle oTextBoxColumnStyle = new DataGridTextBoxColumnStyle("Holiday");
			DataColumn dcHoliday = AddColumnAndStyle(oTextBoxColumnStyle, typeof(string), false, "");
			// Setting a longer name into this column throws, so holiday names are capped at 50
			// characters.
			dcHoliday.MaxLength = 50;
			oTextBoxColumnStyle.BeganEdit += new System.EventHandler(MaybeRaiseDirty);

			m_oMonthColumnStyle = new DataGridComboColumnStyle("Month", "Month");
			m_oMonthColumnStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			// RequeryCombo fills the month choices with values 1 to 12, and new rows start at 1.
			AddColumnAndStyle(m_oMonthColumnStyle, typeof(int), false, 1);
			m_oMonthColumnStyle.BeganEdit += new System.EventHandler(MaybeRaiseDirty);

			DataGridNUDColumnStyle oNUDColumnStyle = new DataGridNUDColumnStyle("Day");
			oNUDColumnStyle.DecimalPlaces = 0;
			oNUDColumnStyle.Minimum = 1;
			oNUDColumnStyle.Maximum = 31;
			// The spinner allows 1 to 31 whatever the month, and the value is stored as Decimal;
			// GetObjectFromColumnValues turns it back into a byte.
			AddColumnAndStyle(oNUDColumnStyle, typeof(Decimal), false, 1);
			oNUDColumnStyle.BeganEdit += new System.EventHandler(MaybeRaiseDirty);


			// Deleting a row counts as a change even though no cell edit began.
			Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
		}

		#region Class Designer Code

		private System.ComponentModel.IContainer components;
		#endregion
		/// <summary>
		/// Maps each new database key to the added row it belongs to. CommitUpdatesInserts fills it
		/// and AcceptChanges applies it, so keys reach the rows only after the transaction commits.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows;

		/// <summary>
		/// Must run before the parameterless Requery or Save, which open their own connections with
		/// this string.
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
		/// Fires DirtyRaised only on the change from clean to dirty.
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

		public void RequeryCombo()
		{
			// In Gregorian cultures this array has 13 entries and the last one is empty. The loop
			// stops at the first empty name, so an English culture yields Jan=1 through Dec=12.
			string[] months = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames;
			// Relies on the month combo being the second column style.
			DataGridComboColumnStyle oComboColumnStyle = (DataGridComboColumnStyle)ColumnStyles[1];
			oComboColumnStyle.Clear();

			int nMonthValue = 1;
			foreach (String month in months)
			{
				if (month.Equals("")) return;

				oComboColumnStyle.AddItem(month, nMonthValue);
				nMonthValue++;
			}
		}

		/// <summary>
		/// Reloads the last plan with the stored connection string.
		/// </summary>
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
			RequeryCombo();

			HolidayCollection oRecords = Holidays.List(openConnection, m_iPlanID);

			Unbind();
			foreach (HolidayX oHoliday in oRecords.Recurring)
			{
				Table.Rows.Add(GetColumnValuesFromObject(oHoliday));
			}
			Bind();

			// Loading rows is not an edit, so the control starts clean.
			Dirty = false;
		}

		private object[] GetColumnValuesFromObject(HolidayX holiday)
		{
			// The order must match the table's columns: key, name, month, day.
			object[] row = new object[4];
			row[0] = holiday.HolidayID;
			row[1] = holiday.HolidayText;
			row[2] = holiday.Month;
			row[3] = holiday.Day;
			return row;
		}

		private HolidayX GetObjectFromColumnValues(DataRow row)
		{
			HolidayX oHoliday = new HolidayX();
			oHoliday.HolidayID = 1;
			oHoliday.HolidayText = row[1].ToString();
			// An empty year marks the holiday as recurring every year.
			oHoliday.Year = new NullableInt();
			// Month is stored as int and Day as Decimal, so both pass through their string form;
			// for example, a Day of 15 becomes "15" and then byte 15.
			oHoliday.Month = byte.Parse(row[2].ToString());
			oHoliday.Day = byte.Parse(row[3].ToString());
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
					// A failed rollback is swallowed so that the original exception is the one
					// that propagates.
					try
					{
						oTransaction.Rollback();
					}
					catch {}
					throw;
				}
			}
			// Reached only after commit. On failure the rows keep their pending states, so Save
			// can be retried.
			AcceptChanges();

			return true;
		}

		public void Save(SqlTransaction transaction)
		{
			// Deletes run first, and CommitDeletes also ends the current cell edit that
			// CommitUpdatesInserts depends on.
			CommitDeletes(transaction);
			CommitUpdatesInserts(transaction);
		}

		/// <summary>
		/// The holidays window runs every grid's deletes before any update or insert.
		/// </summary>
		public void CommitDeletes(SqlTransaction transaction)
		{
			// Pushes any cell still being edited into the table so that the selects see it.
			EndCurrentEdit();

			// Deletes:
			DataRow[] oRows = Table.Select("", "", DataViewRowState.Deleted);
			if (oRows != null)
			{
				foreach (DataRow row in oRows)
				{
					// A deleted row's current values cannot be read, so the key comes from the
					// original version. Rows that were added and deleted before saving are already
					// gone from the table and never reach here.
					int nKey = (int)row[0, System.Data.DataRowVersion.Original];
					Holidays.Delete(transaction, nKey);
				}
			}

		}

		/// <summary>
		/// Does not end the current edit itself, so call CommitDeletes first, as Save does.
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
					// Modified rows came from the database or from a previous AcceptChanges, so
					// column 0 holds their key.
					oHoliday.Update(transaction, (int)oRow[0]);
				}
			}

			// Inserts:
			m_oKeysForNewlySavedRows.Clear();
			// The clear just before this drops stale keys from an earlier rolled-back attempt.
			oRows = Table.Select("", "", DataViewRowState.Added);
			if (oRows != null)
			{
				foreach (DataRow oRow in oRows)
				{
					HolidayX oHoliday = GetObjectFromColumnValues(oRow);
					int nNewKey = oHoliday.Insert(transaction, m_iPlanID);
					// Hashtable.Add throws if Insert returns a key already recorded in this pass.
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
				// Writing the key before base.AcceptChanges makes it part of the row's original
				// values, so later updates and deletes of this row find it.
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
			// ctlAnnualHolidays
			// 
			this.Caption = "Annual Company Holidays";
			this.Controls.AddRange(new Control[]
				{this.btnDelete, this.btnAdd, this.pnlHost});
			this.Name = "ctlAnnualHolidays";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
