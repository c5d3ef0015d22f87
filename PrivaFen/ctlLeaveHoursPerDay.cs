/*
 * Edits a list of leave entries, one grid row per day, each holding an item ID, pay-period end,
 * date, leave length in seconds, a leave type, and a mask of concurrent types with its label. Init
 * must run first: it builds the columns and styles every other method uses, loads the type lists
 * and subscribes to leave sync so Requery(reasonMask) can reload them. Rows come in through
 * Requery(items), AddItems2 or the recurring dialog with the row handlers unhooked. The handlers
 * are then hooked again, so later edits refresh the total through the callback and mark the
 * control dirty. Save turns the table's deleted, modified and added rows into database deletes,
 * updates and inserts inside the caller's transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QuaroTo;
using PrisaTia;
using WellaRia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Grid of leave days built on the base grid, which also receives leave sync notifications
	/// through IRequeryLeave2.
	/// </summary>
	public class ctlLeaveHoursPerDay : PrisaTia.ctlAxGridX, IRequeryLeave2
	{
		private Button btnRecurring;

		/// <summary>
		/// True after the first edit since load or AcceptChanges; MaybeRaiseDirty sets it and
		/// AcceptChanges clears it.
		/// </summary>
		public bool Dirty;
		private Global m_oGlobal;

		private DataColumn m_oHoursColumn;
		private DataColumn m_oTypesColumn;
		private DataColumn m_oTypeIDsColumn;
		private DataColumn m_oPPEColumn;
		private DataColumn m_oDateColumn;
		private DataColumn m_oTypeIDColumn;

		DataGridButtonColumnStyle m_oTypesStyle;
		DataGridComboColumnStyle m_oTypeIDStyle;

		/// <summary>
		/// Receives the total seconds of all non-deleted rows each time the total is recomputed.
		/// </summary>
		private IntDelegate m_fnUpdateTotal;
		/// <summary>
		/// Turns a concurrent-type mask into display text; it is rebuilt on each RequeryTypes, so
		/// labels follow the current selectable types.
		/// </summary>
		private LeaveTypesLabel m_oLeaveTypesLabel;

		/// <summary>
		/// Sets the default for new rows in the hours column, which stores seconds; Init starts it
		/// at 8 * 3600 = 28800, eight hours. It only works after Init, which creates the column.
		/// </summary>
		[ReadOnly (true)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public int DefaultSeconds
		{
			set
			{
				m_oHoursColumn.DefaultValue = value;
			}
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlLeaveHoursPerDay()
			: base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary>
		/// Runs when a row's concurrent-types button is clicked; the dialog opens at the button's
		/// corner and shows the row's current mask.
		/// </summary>
		private void ChangeTypes(DataRow row)
		{
			using (frmLeaveTypesSelected f = new frmLeaveTypesSelected())
			{
				int iLeft;
				int iTop;
				m_oTypesStyle.GetButtonCorner(out iLeft, out iTop);

				f.StartPosition = FormStartPosition.Manual;
				f.Left = iLeft;
				f.Top = iTop;

				f.ShowDialog(
					this,
					m_oGlobal,
					(int) row[m_oTypeIDsColumn]
					);

				if (f.Changed)
				{
					int iTypeMask = f.GetTypeMask();
					string sTypes = f.GetTypes();

					// The new mask and label go into the row and also become column defaults, so
					// the next added row starts with the same concurrent types.
					row[m_oTypeIDsColumn] = iTypeMask;
					m_oTypeIDsColumn.DefaultValue = iTypeMask;
					row[m_oTypesColumn] = sTypes;
					m_oTypesColumn.DefaultValue = sTypes;

					MaybeRaiseDirty();
				}
			}
		}

		/// <summary>
		/// Handles the Delete key: it removes the current row, then offers to remove every later
		/// row when more than two follow.
		/// </summary>
		private void DeleteDay()
		{
			int iRow = this.CurrentRowIndex;
			DateTime dtCurrent = (DateTime) this.CurrentRow[m_oDateColumn];
			this.CurrencyManager.RemoveAt(iRow);
			if (this.Rows.Count - iRow > 2)
			{
				this.EndCurrentEdit();
				int iCount = this.Table.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Unchanged).Length;
				// Live rows are counted after the edit ends, so deleted rows are left out.
				// Example: with 8 live rows left and iRow 2, 8 - 2 = 6 > 2, so the user is asked.
				if (iCount - iRow > 2)
				{

					DialogResult r = StandardMsgs.Ask(
						"Do you want to delete all the entries after " + dtCurrent.ToShortDateString(),
						"Delete Rows after " + dtCurrent.ToShortDateString() + "?"
						);
					if (r == DialogResult.Yes)
					{
						// Removes iCount - iRow rows, always at index iRow, because each removal
						// shifts the rest up. In the example the loop runs from 5 down to 0, six
						// removals, which leaves the two rows before the deleted day.
						for (iCount = (iCount - iRow - 1); iCount >= 0; iCount--)
						{
							this.CurrencyManager.RemoveAt(iRow);
						}
					}
				}
			}
		}

		/// <summary>
		/// Default type for new rows; it becomes the last loaded item's type and the type of each
		/// row the user adds.
		/// </summary>
		private int DefaultTypeID
		{
			set
			{
				m_oTypeIDColumn.DefaultValue = value;
			}
		}

		public event EventHandler DirtyRaised;

		private void MaybeRaiseDirty(Object sender, System.Data.DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(Object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Raises DirtyRaised only when the control goes from clean to dirty, so listeners get one
		/// event until AcceptChanges clears the flag.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!this.Dirty)
			{
				if (DirtyRaised != null) DirtyRaised(this, new EventArgs());
				this.Dirty = true;
			}
		}

		/// <summary>
		/// Call this method first.
		/// </summary>
		/// <param name="openConnection">connection</param>
		/// <param name="global">Global object</param>
		public void Init(SqlConnection openConnection, Global global, IntDelegate fnUpdateTotal)
		{
			Debug.AssertIfNull(openConnection, "openConnection");
			Debug.AssertIfNull(global, "global");
			Debug.AssertIfNull(fnUpdateTotal, "fnUpdateTotal");

			// ItemID is added first, so it is column 0, which Save reads and writes by index; -1
			// marks a row not yet in the database.
			this.Columns.Add("ItemID", typeof(int)).DefaultValue = -1;

			// Starting an edit in the date, PPE, hours or type cells marks the control dirty
			// before any value is committed.
			EventHandler actOnEdit = new EventHandler(MaybeRaiseDirty);

			DataGridDateTimeColumnStyle oPPEStyle = new DataGridDateTimeColumnStyle("PPE", false);
			oPPEStyle.ClipTime = true;
			oPPEStyle.BeganEdit += actOnEdit;
			m_oPPEColumn = this.Columns.Add(oPPEStyle.MappingName, typeof(DateTime));
			m_oPPEColumn.AllowDBNull = false;
			m_oPPEColumn.DefaultValue = DateTime.Today;

			// The PPE column always exists in the table but is shown only when bit 128 of the
			// flags is set.
			if (((int) global.Flags & 128) != 0)
			{
				this.ColumnStyles.Add(oPPEStyle);
			}

			DataGridDateTimeColumnStyle oDateStyle = new DataGridDateTimeColumnStyle("Day", false);
			oDateStyle.Alignment = HorizontalAlignment.Left;
			oDateStyle.SetMediumWidth();
			oDateStyle.Format = DateTimePickerFormat.Custom;
			oDateStyle.CustomFormat = "yyyy-MM-dd ddd";
			oDateStyle.BeganEdit += actOnEdit;
			m_oDateColumn = this.AddColumnAndStyle(
				oDateStyle,
				typeof(DateTime),
				false, DateTime.Today
				);


			// Bit 64 of the flags decides the second argument of the hours style; the allowed
			// range is then opened to the whole int range.
			DataGridHoursColumnStyle oHoursStyle = new DataGridHoursColumnStyle("Hours", ((int) global.Flags & 64) == 0);
			oHoursStyle.Minimum = Int32.MinValue;
			oHoursStyle.Maximum = Int32.MaxValue;
			oHoursStyle.BeganEdit += actOnEdit;
			m_oHoursColumn = this.AddColumnAndStyle(oHoursStyle, typeof(int), false, 8 * 3600);


			m_oTypeIDStyle = new DataGridComboColumnStyle("Type");
			m_oTypeIDStyle.BeganEdit += actOnEdit;
			m_oTypeIDStyle.NullText = "<Unspecified>";
			// The type column is typed object and allows null, so a new row can show
			// <Unspecified>; ValidateRow refuses to commit a row left that way.
			m_oTypeIDColumn = this.AddColumnAndStyle(m_oTypeIDStyle, typeof(object), true);


			m_oTypesStyle = new DataGridButtonColumnStyle("Concurrent Types of Leave");
			// 7/5 this is kind of a hack.  Even this doesn't quite make it wide enough to see the whole
			// type list (such as Regular).
			m_oTypesStyle.Width = m_oTypeIDStyle.Width * 7 / 5;
			m_oTypesStyle.DataRowDelegate += new WelleFen.DataRowDelegate(ChangeTypes);

			m_oTypesColumn = this.AddColumnAndStyle(m_oTypesStyle, typeof(string), false, "");

			// Holds the concurrent-type mask with no column style, so it stays hidden; the default
			// 0 means no extra types.
			m_oTypeIDsColumn = this.Columns.Add("TypeIDs", typeof(int));
			m_oTypeIDsColumn.AllowDBNull = false;
			m_oTypeIDsColumn.DefaultValue = 0;

			this.InterceptDeleteKey += new VoidDelegate(DeleteDay);

			m_oGlobal = global;
			m_fnUpdateTotal = fnUpdateTotal;

			// Subscribing makes Requery(reasonMask) run on leave sync; Dispose unsubscribes.
			m_oGlobal.Syncs.LeaveSync2.Subscribe(this);

			// This must follow the creation of m_oTypeIDStyle, which RequeryTypes clears and
			// refills.
			RequeryTypes(openConnection);

			Dirty = false;
		}

		/// <summary>
		/// Only a change of leave types is handled here; since no connection is passed in, it opens
		/// its own and disposes it afterwards.
		/// </summary>
		public void Requery(RequeryLeaveReasonEnum reasonMask)
		{
			if ((reasonMask & RequeryLeaveReasonEnum.TypesChanged) != 0)
			{
				using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				{
					RequeryTypes(openConnection);
				}
			}
		}

		/// <summary>
		/// Refills the type combo with every type, rebuilds the label maker from the selectable
		/// types only, then relabels the existing rows.
		/// </summary>
		private void RequeryTypes(SqlConnection openConnection)
		{
			m_oTypeIDStyle.Clear();
			m_oTypeIDStyle.AddItem("<Unspecified>");

			LeaveTypeSelect[] collection = LeaveTypes.List(openConnection, false);
			LeaveTypeSelect[] selectables = LeaveTypes.List(openConnection, true);
			m_oLeaveTypesLabel = new LeaveTypesLabel(selectables);



			// Handlers are off while labels are rewritten, so these writes fire no total refresh,
			// dirty flag or validation.
			UnhookRowChangedHandler();

			foreach (LeaveTypeX l in collection)
			{
				m_oTypeIDStyle.AddItem(l.Type, l.TypeID);
			}

			// Writing a label turns an unchanged row into a modified one; AcceptChanges puts it
			// back, so Save does not update rows the user never touched.
			foreach (DataRow row in this.GetChanges(DataViewRowState.Unchanged))
			{
				row[m_oTypesColumn] = m_oLeaveTypesLabel.GetLabel((int) row[m_oTypeIDsColumn]);
				row.AcceptChanges();
			}

			foreach (DataRow row in this.GetChanges(DataViewRowState.ModifiedCurrent))
			{
				row[m_oTypesColumn] = m_oLeaveTypesLabel.GetLabel((int) row[m_oTypeIDsColumn]);
			}

			foreach (DataRow row in this.GetChanges(DataViewRowState.Added))
			{
				row[m_oTypesColumn] = m_oLeaveTypesLabel.GetLabel((int) row[m_oTypeIDsColumn]);
			}

			HookRowChangedHandler();

		}

		public void BindAndSort()
		{
			this.Sort(m_oDateColumn.Ordinal);

			this.Bind(false);
		}

		/// <summary>
		/// Hook and unhook build new delegates each time; removal still works because delegates
		/// with the same target and method compare equal.
		/// </summary>
		public void HookRowChangedHandler()
		{
			DataRowChangeEventHandler requery = new DataRowChangeEventHandler(RequeryTotal);
			this.Table.RowChanged += requery;
			this.Table.RowDeleted += requery;
			this.Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
			this.Table.RowChanging += new DataRowChangeEventHandler(ValidateRow);
		}


		private void UnhookRowChangedHandler()
		{
			DataRowChangeEventHandler requery = new DataRowChangeEventHandler(RequeryTotal);
			this.Table.RowChanged -= requery;
			this.Table.RowDeleted -= requery;
			this.Table.RowDeleted -= new DataRowChangeEventHandler(MaybeRaiseDirty);
			this.Table.RowChanging -= new DataRowChangeEventHandler(ValidateRow);
		}

		/// <summary>
		/// Throwing in RowChanging stops the proposed add or change of a row with no leave type,
		/// and the message goes back to the edit that caused it.
		/// </summary>
		private void ValidateRow(Object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Change
				|| e.Action == DataRowAction.Add
				)
			{
				Object oTypeID = e.Row[m_oTypeIDColumn, DataRowVersion.Proposed];

				if (DBNull.Value.Equals(oTypeID))
				{
					throw new FriendlyException("You must select a type of leave.");
				}
			}
		}

		/// <summary>
		/// The value order must match the column order set up in Init: ItemID, PPE, Day, Hours,
		/// Type, label, TypeIDs.
		/// </summary>
		private object[] GetValuesFromItem(int itemID, UsedLeaveItem item)
		{
			string sLabel = m_oLeaveTypesLabel.GetLabel(item.AdvancedTypeMask);

			object[] aoResult = new object[] 
				{ 
					itemID,
					item.PPE.Date,
					item.Date,
					item.Seconds,
					item.TypeID,
					sLabel ,
					item.AdvancedTypeMask
				};

			return aoResult;
		}

		/// <summary>
		/// Appends items with ItemID -1 so Save inserts them. With handlers unhooked, the total is
		/// computed once at the end rather than once per row.
		/// </summary>
		public void AddItems2(UsedLeaveItem[] items)
		{
			UnhookRowChangedHandler();


			foreach (UsedLeaveItem item in items)
			{
				this.Rows.Add(GetValuesFromItem(-1, item));
				DefaultTypeID = item.TypeID;
			}


			{
				int iLastItem = items.Length - 1;
				// An empty array leaves the defaults as they are; otherwise the last item's mask
				// and label become defaults for new rows.
				if (iLastItem >= 0)
				{
					int TypeIDs = items[iLastItem].AdvancedTypeMask;

					m_oTypeIDsColumn.DefaultValue = TypeIDs;
					m_oTypesColumn.DefaultValue = m_oLeaveTypesLabel.GetLabel(TypeIDs);
				}
			}


			this.Sort(m_oDateColumn.Ordinal);

			HookRowChangedHandler();

			RequeryTotal();

			// Raised even when items is empty.
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Loads stored items and keeps their IDs so Save can update or delete them; unlike
		/// AddItems2 it rebinds and does not mark the control dirty.
		/// </summary>
		public void Requery(UsedLeaveItemX[] items)
		{
			UnhookRowChangedHandler();
			this.Unbind();

			foreach (UsedLeaveItemX item in items)
			{
				this.Rows.Add(GetValuesFromItem(item.ItemID, item));
				DefaultTypeID = item.TypeID;
			}


			{
				int iLastItem = items.Length - 1;
				if (iLastItem >= 0)
				{
					int TypeIDs = items[iLastItem].AdvancedTypeMask;

					m_oTypeIDsColumn.DefaultValue = TypeIDs;
					m_oTypesColumn.DefaultValue = m_oLeaveTypesLabel.GetLabel(TypeIDs);
				}
			}


			this.Sort(m_oDateColumn.Ordinal);

			this.Bind();

			HookRowChangedHandler();

			RequeryTotal();
		}

		/// <summary>
		/// Returns the day after the latest live row, or today when there are none; a latest day of
		/// Monday gives Tuesday.
		/// </summary>
		public DateTime GetNextDay()
		{
			DateTime dtResult = DateTime.MinValue;
			DateTime dt;
			foreach (DataRow row in GetChanges(DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Unchanged))
			{
				dt = (DateTime) row[m_oDateColumn];
				if (dt > dtResult) dtResult = dt;
			}
			if (dtResult == DateTime.MinValue)
			{
				dtResult = DateTime.Today;
			}
			else
			{
				dtResult = dtResult.AddDays(1);
			}
			return dtResult;
		}

		public int GetDefaultAdvancedTypeMask()
		{
			return (int) m_oTypeIDsColumn.DefaultValue;
		}
		/// <summary>
		/// Gives the earliest date of the live rows and the bitwise OR of their type IDs; with no
		/// rows, typeMask is 0 and start is DateTime.MinValue rather than MaxValue.
		/// </summary>
		public void GetTypeMaskAndStart(out int typeMask, out DateTime start)
		{
			start = DateTime.MaxValue;
			typeMask = 0;
			DateTime dt;
			int iTypeID;

			DataRow [] rows = this.Table.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Unchanged);
			foreach (DataRow row in rows)
			{
				dt = (DateTime) row[m_oDateColumn];
				iTypeID = (int) row[m_oTypeIDColumn];

				if (dt < start) start = dt;
				typeMask |= iTypeID;
			}
			if (start == DateTime.MaxValue)
			{
				start = DateTime.MinValue;
			}
		}

		/// <summary>
		/// valid turns true with the first row, since any date is below MaxValue or above MinValue,
		/// so false means the table has no live rows.
		/// </summary>
		public bool GetStartStop(
			out DateTime start,
			out DateTime stop
			)
		{
			start = DateTime.MaxValue;
			stop = DateTime.MinValue;
			bool valid = false;

			DataRow [] rows = this.Table.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Unchanged);
			MyGetStartStop(rows, DataRowVersion.Current, ref start, ref stop, ref valid);
			return valid;
		}

		private void MyGetStartStop(
			DataRow [] rows,
			DataRowVersion version,

			ref DateTime start,
			ref DateTime stop,

			ref bool valid
			)
		{
			DateTime time;
			foreach (DataRow row in rows)
			{
				time = (DateTime)row[m_oDateColumn, version];
				if (time < start)
				{
					start = time;
					valid = true;
				}
				if (time > stop)
				{
					stop = time;
					valid = true;
				}
			}
		}

		/// <summary>
		/// Builds one item per series date with the given seconds and type and the current default
		/// concurrent mask, then appends them through AddItems2; with reset, the grid is unbound
		/// during the add and bound again afterwards.
		/// </summary>
		public void AddItems(RecurringTask oTask, int seconds, int typeID, bool reset)
		{
			// AddItems2 unhooks again and hooks at its end, so the handlers are back on when this
			// returns; removing handlers that are already gone does nothing.
			UnhookRowChangedHandler();
			if (reset)
			{
				this.Unbind();
			}

			DateTime [] adt = oTask.GetSeries();

			UsedLeaveItem [] aItem = new UsedLeaveItem[adt.Length];

			int i = 0;
			UsedLeaveItem item;
			foreach (DateTime dt in adt)
			{
				item = new UsedLeaveItem();
				item.Date = dt;
				item.Seconds = seconds;
				item.TypeID = typeID;
				item.AdvancedTypeMask = (int) m_oTypeIDsColumn.DefaultValue;
				aItem[i] = item;
				i++;
			}
			AddItems2(aItem);

			if (reset)
			{
				this.Bind(false);
			}
		}

		/// <summary>
		/// Example: with periodLength 7 and daysOn 5, shiftDay 8 gives 1, a work day unless it is a
		/// holiday, and shiftDay 12 gives 5, a day off. A periodLength of 0 throws
		/// DivideByZeroException.
		/// </summary>
		public bool IsWorkDay(int shiftDay, int periodLength, int daysOn, HolidayCollection holidays, DateTime current)
		{
			bool bWorkDay = (shiftDay % periodLength) < daysOn;

			if (bWorkDay)
				bWorkDay = holidays[current] == null;

			return bWorkDay;
		}

		public UsedLeaveItem[] GetItems()
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			UsedLeaveItem item;
			foreach (DataRow row in this.Rows)
			{
				item = new UsedLeaveItem();
				FillItemFromRow(row, item, DataRowVersion.Current);
				list.Add(item);
			}


			return (UsedLeaveItem[])list.ToArray(typeof(UsedLeaveItem));
		}

		/// <summary>
		/// Returns DateTime.MaxValue when no row is unchanged; Save starts its result from this
		/// value.
		/// </summary>
		public DateTime GetFirstDateOfUnchangedRows()
		{
			DateTime result = DateTime.MaxValue;
			UsedLeaveItem item;
			foreach (DataRow row in this.GetChanges(DataViewRowState.Unchanged))
			{
				item = new UsedLeaveItem();
				FillItemFromRow(row, item, DataRowVersion.Original);
				if (item.Date < result) result = item.Date;
			}
			return result;
		}



		/// <summary>
		/// Returns the earliest date touched, taken from unchanged rows, deleted rows' original
		/// dates and the current dates of updated and inserted rows, or DateTime.MaxValue if there
		/// is none. It does not accept changes; AcceptChanges is a separate call.
		/// </summary>
		public DateTime Save(SqlTransaction transaction, int leaveID)
		{
			// Commits a cell still being edited so its row state is seen below.
			EndCurrentEdit();

			ArrayList rowsToInsert = new ArrayList();
			ArrayList itemsToUpdate = new ArrayList(); // <UsedLeaveItemX>
			ArrayList itemsToDelete = new ArrayList();
			Hashtable existings = new Hashtable();

			if (this.InvokeRequired)
			{
				throw new ApplicationException("Invoke required.");
			}

            UpdateKeyStruct updateKey;

			// Rows that have been DELETED.

			DataRow [] rows;

			DateTime result = GetFirstDateOfUnchangedRows();
			rows = this.Table.Select("", "", DataViewRowState.Deleted);
			foreach(DataRow row in rows)
			{
				// A deleted row can only be read through its Original version.
				int iItemID = (int) row[0, DataRowVersion.Original];
				UsedLeaveItem item = new UsedLeaveItem();
				FillItemFromRow(row, item, DataRowVersion.Original);

				if (item.Date < result) result = item.Date;

				itemsToDelete.Add(iItemID);
			}


			// Rows that are MODIFIED, keyed by their original type and date.

			rows = this.Table.Select("", "", DataViewRowState.ModifiedCurrent);
			foreach (DataRow row in rows)
			{
				UsedLeaveItemX item = new UsedLeaveItemX();
				FillItemFromRow(row, item, DataRowVersion.Original);

				updateKey.TypeID = item.TypeID;
				updateKey.Date = item.Date;
				// Hashtable.Add throws ArgumentException when two modified rows share the same
				// original type and date.
				existings.Add(updateKey, row);
			}

			// Update the modified rows.
			foreach (DataRow row in rows)
			{
				UsedLeaveItemX item = new UsedLeaveItemX();
				item.ItemID = (int) row[0];

				FillItemFromRow(row, item, DataRowVersion.Current);

				updateKey.TypeID = item.TypeID;
				updateKey.Date = item.Date;
				// The struct key matches on equal date and type, because default value-type
				// equality compares fields.
				DataRow existing = (DataRow) existings[updateKey];
				bool bUpdate = existing != null;
				if (bUpdate)
				{
					int iItemID = (int) existing[0, DataRowVersion.Original];
					// A row that matches its own original key kept its type and date, so a plain
					// update is enough.
					bUpdate = iItemID != item.ItemID;
				}
				if (bUpdate)
				{
					// Another row held this type and date before, so this row is
					// deleted and inserted again rather than updated.
					
					itemsToDelete.Add(item.ItemID);
					rowsToInsert.Add(row);
				}
				else
				{
					itemsToUpdate.Add(item);
				}
			}

			// Rows that are ADDED

			rows = this.Table.Select("", "", DataViewRowState.Added);
			foreach (DataRow row in rows)
			{
				rowsToInsert.Add(row);
			}

			// Do the actual update operations now.

			foreach (int itemID in itemsToDelete)
			{
				// Deletes run before updates, and updates before inserts. Example: row A moves
				// onto the type and date that row B held while B moves elsewhere; B is updated
				// away before A is inserted again.
				UsedLeaveItems.Delete(transaction, itemID);
			}

			foreach (UsedLeaveItemX item in itemsToUpdate)
			{
                if (item.Date < result) result = item.Date;
				item.Update(transaction);
			}

			foreach (DataRow row in rowsToInsert)
			{
				UsedLeaveItem item = new UsedLeaveItem();
				FillItemFromRow(row, item, DataRowVersion.Current);
				if (item.Date < result) result = item.Date;
				// The new ID from Insert is stored in column 0, so the row maps to its record.
				row[0] = item.Insert(transaction,leaveID);
			}
			return result;
		}

		/// <summary>
		/// Clears Dirty along with the row states, so the next edit raises DirtyRaised again.
		/// </summary>
		public override void AcceptChanges()
		{
			base.AcceptChanges ();
			Dirty = false;
		}

		/// <summary>
		/// The int casts throw on DBNull, so a row read here must have a leave type set.
		/// </summary>
		private void FillItemFromRow(DataRow row, UsedLeaveItem item, DataRowVersion version)
		{
			item.PPE = new NullableDate((DateTime) row[m_oPPEColumn, version]);
			item.Date = (DateTime) row[m_oDateColumn, version];
			item.Seconds = (int) row[m_oHoursColumn, version];
			item.TypeID = (int) row[m_oTypeIDColumn, version];
			item.AdvancedTypeMask =(int) row[m_oTypeIDsColumn,version];
		}

		/// <summary>
		/// On Add, the total is taken from the table, which already holds the new row, and its type
		/// and next day become defaults for the next new row. Columns[1] is the PPE column, added just after
		/// ItemID.
		/// </summary>
		private void RequeryTotal(Object sender, System.Data.DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add)
			{
				RequeryTotal();
				DefaultTypeID = (int) e.Row[m_oTypeIDColumn];
				m_oDateColumn.DefaultValue = ((DateTime) e.Row[m_oDateColumn]).AddDays(1);
			}
			else
			{
				RequeryTotal();
			}
		}

		private void RequeryTotal()
		{
			RequeryTotal(0);
		}

		/// <summary>
		/// The subtotal is added to the table sum before the callback gets it; the parameterless
		/// form passes 0.
		/// </summary>
		private void RequeryTotal(int subtotal)
		{
			subtotal += SumSecondsInTable(this.Table);

			m_fnUpdateTotal (subtotal);
		}

		private int SumSecondsInTable(DataTable table)
		{
			int sum = 0;
			if (table != null)
			{
				int seconds;

				foreach (DataRow row in table.Rows)
				{
					// Deleted rows are skipped because their current values can't be read.
					if (row.RowState != DataRowState.Deleted)
					{
						seconds = (int)row[m_oHoursColumn];
						sum += seconds;
					}
				}
			}
			return sum;
		}

		private void btnRecurring_Click(object sender, System.EventArgs e)
		{
			using (frmRecurringX f = new frmRecurringX())
			{
				f.Init(m_oGlobal.ConnectionString);
				f.ShowDialog(this, "Recurring Leave", DateTime.Today, DateTime.Today);

				if (f.DialogResult == DialogResult.OK)
				{
					// Passing reset as false keeps the existing rows and binding and appends the
					// chosen series.
					AddItems(f.GetSelected(), f.Seconds, f.TypeID, false);
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// m_oGlobal is null if Init never ran; unsubscribing stops the sync from calling a
				// disposed control.
				if (m_oGlobal != null) m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);
				if(components != null)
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
			this.btnRecurring = new System.Windows.Forms.Button();
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(352, 32);
			this.btnDelete.Text = "Delete Day";
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(352, 0);
			this.btnAdd.Text = "&Add Day";
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// btnRecurring
			// 
			this.btnRecurring.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRecurring.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRecurring.Location = new System.Drawing.Point(352, 64);
			this.btnRecurring.Name = "btnRecurring";
			this.btnRecurring.Size = new System.Drawing.Size(96, 24);
			this.btnRecurring.TabIndex = 8;
			this.btnRecurring.Text = "&Recurring...";
			this.btnRecurring.Click += new System.EventHandler(this.btnRecurring_Click);
			// 
			// caption
			// 
			this.Caption = "";
			// 
			// ctlLeaveHoursPerDay
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost,
																		  this.btnRecurring});
			this.Name = "ctlLeaveHoursPerDay";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Key that matches a modified row's new type and date against other rows' original ones in
		/// Save.
		/// </summary>
		private struct UpdateKeyStruct
		{
			public DateTime Date;
			public int TypeID;
		}
	}
}
