namespace ApexOrgCtls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using QuaroTo;
	using PrisaTia;
	using WelleFen;
	using WellaRia;

	using System.Data.SqlClient;
	using System.Data;

	public class ctlShifts : ctlAxGridX
	{
		public bool Changed;			// records if edits have been made here
		public bool EncounteredErrorDuringSave;		// if an error comes up during save, we will modify this

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// member variables
		private Global m_oGlobal;			// reference to the session Global object

		// columns we keep track of
		private DataColumn m_oShiftColumn;
		private DataColumn m_oStartDayPast1900Column;
		private DataColumn m_oStartTimeColumn;
		private DataColumn m_oSecondsPerDayColumn;
		private DataColumn m_oDaysOnColumn;
		private DataColumn m_oDaysOffColumn;
		private DataColumn m_oDaysOnColumn2;
		private DataColumn m_oDaysOffColumn2;

		public ctlShifts()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			AlternatingBackColor = Color.Honeydew;
		}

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

		// initialize
		public void Init(Global global)
		{
			Debug.AssertIfNull(global, "global");

			// explicit columns
			Columns.Add("Shift ID", typeof(int));

			// ShiftText
			DataGridTextBoxColumnStyle ts = new DataGridTextBoxColumnStyle("Shift");
			m_oShiftColumn = AddColumnAndStyle(ts, typeof(string), false, "");
			m_oShiftColumn.MaxLength = 50;

			// StartDayPast1900 -> Start Date
			DataGridDateTimeColumnStyle ds = new DataGridDateTimeColumnStyle("Start Date", false);
			ds.Format = DateTimePickerFormat.Custom;
			// Prefixes the abbreviated weekday to the culture's short date pattern.
			ds.CustomFormat = "ddd " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

			// make it wide enough for the long Date format
			ds.SetLongWidth();

			// add the column
			// to get the column Start Date column value to request '1/1/1900' you have to request:
			// DateTime startdatecellvalue = (DateTime)gr[m_oStartDayPast1900Column] instead of:
			// r["StartDayPast1900"] which just returns a string 1/1/1900 12:00:00 AM
			m_oStartDayPast1900Column = AddColumnAndStyle(ds, typeof(DateTime), false, DateTime.Today);

			// DaysOn
			DataGridNUDColumnStyle nudc = new DataGridNUDColumnStyle("Days On");
			nudc.Minimum = 1;
			nudc.Maximum = 365;
			nudc.DecimalPlaces = 0;
			m_oDaysOnColumn = AddColumnAndStyle(nudc, typeof(Decimal), false, 5);

			// DaysOff
			DataGridNUDColumnStyle nudc2 = new DataGridNUDColumnStyle("Days Off");
			nudc2.Minimum = 0;
			nudc2.Maximum = 365;
			nudc2.DecimalPlaces = 0;
			m_oDaysOffColumn = AddColumnAndStyle(nudc2, typeof(Decimal), false, 2);

			// StartTime hms
			DataGridDateTimeColumnStyle ds2 = new DataGridDateTimeColumnStyle("Start Time", false);
			ds2.Format = DateTimePickerFormat.Time;
			ds2.ClipTime = false;	// this datetimepicker is hooked up to seconds, and it gets weird when out of range
			m_oStartTimeColumn = AddColumnAndStyle(ds2, typeof(DateTime), false, new DateTime(2000,1,1,9, 0, 0));

			// SecondsPerDay -> Hours per day
			DataGridHoursColumnStyle ns = new DataGridHoursColumnStyle("Length (Hrs)", (global.Flags & CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes) == 0);
			ns.Minimum = 0;
			ns.Maximum = 24;
			m_oSecondsPerDayColumn = AddColumnAndStyle(ns, typeof(int), false, 3600);		// 1 hpd * 3600 spd

			// DaysOn2
			DataGridNUDColumnStyle nudc3 = new DataGridNUDColumnStyle("Days On(2)");
			nudc3.Minimum = 0;
			nudc3.Maximum = 365;
			nudc3.DecimalPlaces = 0;
			m_oDaysOnColumn2 = AddColumnAndStyle(nudc3, typeof(Decimal), false, 5);

			// DaysOff2
			DataGridNUDColumnStyle nudc4 = new DataGridNUDColumnStyle("Days Off(2)");
			nudc4.Minimum = 0;
			nudc4.Maximum = 365;
			nudc4.DecimalPlaces = 0;
			m_oDaysOffColumn2 = AddColumnAndStyle(nudc4, typeof(Decimal), false, 2);

			// hook up our settings to the controls
			m_oGlobal = global;
			EncounteredErrorDuringSave = false;

			// security
			WriteCreateDeleteEnum permission;
			using (SqlConnection connection = global.OpenConnection())
			{
				permission = Permissions.GetPermissionOnObjectForCurrentUser(connection, WellaRia.PermissionObjectWCDEnum.Shifts);
			}
			SetPermission(permission);
			
			Changed = false;		// we're loaded up clean
			Requery();

			// Hooked after the initial load.
			InterceptDeleteKey = new VoidDelegate(InterceptDeleteKeyHandler);
		}

		public void InterceptDeleteKeyHandler()
		{
			// Uses |= so that edits flagged earlier are not cleared when the delete does not go
			// through.
			Changed |= DeleteCurrentRowFromDb("Shift", 0, 1,
				m_oGlobal.ConnectionString,
				new SqlConnectionIntReturnStringDelegate(Shifts.DeleteTest),
				new SqlConnectionIntNullableIntDelegate(Shifts.Delete),
				new SqlConnectionReturnIListItemsDelegate(MyListShifts));
		}

		/// <summary>
		/// Make our own version of the ListShifts() -- we will need it in the Delete() method we pass in
		/// </summary>
		private IListItem[] MyListShifts(SqlConnection openConnection)
		{
			return Shifts.List(openConnection);
		}

		public void Requery()
		{
			// fill it up
			ShiftX[] shiftArray;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				shiftArray = Shifts.List(connection);
			}

			// unbind - to protect
			Unbind();

			foreach (ShiftX item in shiftArray)
			{
				Table.Rows.Add(GetColumnValuesFromObject(item));
			}

			// rebind
			Bind();

			Changed = false;
		}

		/// <summary>
		/// Turn a ShiftX object into an object[9] that we can use to fill in a row for the table
		/// </summary>
		private object[] GetColumnValuesFromObject(ShiftX item)
		{

			// Positional values: the order must match the column order in Init, with Shift ID
			// first, then Shift, Start Date, Days On, Days Off, Start Time, Length, Days On(2) and
			// Days Off(2). Start time loads as today plus StartSeconds; only its time of day is
			// read back.
			object[] values = new object[]
				{
					item.ShiftID,
					item.ShiftText,
					item.Start,
					(decimal)item.DaysOn,
					(decimal)item.DaysOff,
					DateTime.Today.AddSeconds(item.StartSeconds),
					item.Seconds,
					(decimal)item.DaysOn2,
					(decimal)item.DaysOff2
				};

			return values;
		}

		/// <summary>
		/// Create a ShiftX object from a DataRow.
		/// </summary>
		private Shift GetObjectFromColumnValues(DataRow row)
		{
			Shift item = new ShiftX();

			item.ShiftText = (string)row[m_oShiftColumn];
			item.Start = (DateTime)row[m_oStartDayPast1900Column];
			DateTime dt = (DateTime)row[m_oStartTimeColumn];
			// Only the time of day is kept and the date part is dropped. For example, 09:30:15
			// gives 9*3600 + 30*60 + 15 = 34215.
			item.StartSeconds = Convert.ToInt32(dt.Hour * 3600 + dt.Minute * 60 + dt.Second);
			item.Seconds = (int)row[m_oSecondsPerDayColumn];
			// These columns are typed Decimal, so the boxed cell must be unboxed as decimal first.
			// A direct (int) cast would throw InvalidCastException.
			item.DaysOn = decimal.ToInt32((decimal)row[m_oDaysOnColumn]);
			item.DaysOff = decimal.ToInt32((decimal)row[m_oDaysOffColumn]);
			item.DaysOn2 = decimal.ToInt32((decimal)row[m_oDaysOnColumn2]);
			item.DaysOff2 = decimal.ToInt32((decimal)row[m_oDaysOffColumn2]);

			return item;
		}

		/// <summary>
		/// Save the contents of the control to the database.
		/// </summary>
		public bool Save()
		{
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
						// Rollback errors are swallowed so that the original exception is the one
						// rethrown.
						try
						{
							transaction.Rollback();
						}
						catch {}

						throw;

					}
					transaction.Commit();
				}
			}
			catch
			{
				// Set for any failure, including opening the connection. Only Init clears it.
				EncounteredErrorDuringSave = true;
				throw;
			}

			// Runs only after a successful commit. A failed save leaves the rows marked Modified
			// or Added, so a retry resends them.
			AcceptChanges();

			// ok
			return true;
		}

		/// <summary>
		/// Save the contents of the control to the database.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			EndCurrentEdit();

			// Only edited rows are read here. Added rows are inserted below, and deletions go
			// straight to the database through the delete-key handler.
			DataRow[] rows = GetChanges(DataViewRowState.ModifiedCurrent);
			if (rows.Length > 0)
			{
				Changed = true;
				foreach (DataRow row in rows)
				{
					Shift item = GetObjectFromColumnValues(row);
					// Column 0 is Shift ID, the first column added in Init.
					item.Update(transaction, (int)row[0], 0);
				}
			}

			// new rows
			rows = GetChanges(DataViewRowState.Added);
			if (rows.Length > 0)
			{
				Changed = true;
				foreach (DataRow row in rows)
				{
					Shift item = GetObjectFromColumnValues(row);
					// Stores the new ID in the row so later updates target it. The row stays Added
					// until AcceptChanges, which only the parameterless Save calls.
					row[0] = item.Insert(transaction);
				}
			}
		}

		#region Designer Generated Code

		private void InitializeComponent()
		{
			pnlHost.SuspendLayout();
			SuspendLayout();
			// 
			// pnlHost
			// 
			pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom));
			pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// ctlShifts
			//
			Controls.AddRange(new System.Windows.Forms.Control[] {
																	 btnDelete,
																	 btnAdd,
																	 pnlHost});
			Name = "ctlShifts";
			pnlHost.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
	}
}
