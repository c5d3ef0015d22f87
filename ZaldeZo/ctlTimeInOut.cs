/*
 * Shows one employee's time records over a date range as an editable grid. Each row is one day
 * with up to three in/out slots, and each slot has a status, a project and its hours; read-only
 * leave and hour totals follow. Init builds the table columns and grid styles in a fixed order and
 * creates a shared querier. Requery runs that querier on a worker thread, and OnRequeryCompleted
 * loads the rows, shows or hides the status and project columns to match the employee's time
 * schema, and fills the totals label. Edits raise DirtyRaised once, and Save writes each changed
 * slot back as an insert, update or delete inside the caller's transaction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using System.Data.SqlClient;
using System.Threading;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZaldeZo
{
	/// <summary>
	/// Builds on ctlAxGrid for Table, Columns, ColumnStyles, Bind, Unbind and the requery hooks.
	/// Init must run before Requery, because Init is the only place the querier is created.
	/// </summary>
	public class ctlTimeInOut : ctlAxGrid
	{
		protected TimecardColumnEnum m_iColumns;

		/// <summary>
		/// Each three-element array holds one entry per in/out slot of a day row; index k backs the
		/// grid columns whose names end in k+1, so index 0 backs In1, Out1 and Hours1.
		/// </summary>
		private DataGridDateTimeColumnStyle2[] m_oInStyle     = new DataGridDateTimeColumnStyle2[3];
		private DataGridDateTimeColumnStyle2[] m_oOutStyle    = new DataGridDateTimeColumnStyle2[3];
		private DataGridTextRO[] m_oHoursStyle  = new DataGridTextRO[3];
		private DataGridComboColumnStyle[] m_oStatusIDStyle = new DataGridComboColumnStyle[3];
		private DataGridComboColumnStyle[] m_oProjectIDStyle = new DataGridComboColumnStyle[3];
		private DataGridTextRO m_oLeavePaidStyle;
		private DataGridTextRO m_oLeaveUnpaidStyle;
		private DataGridTextRO m_oTimecardRegStyle;
		private DataGridTextRO m_oTimecardOTStyle;
		private DataGridTextRO m_oTimecardPendStyle;
		private DataGridTextRO m_oTotalPaidStyle;
		private DataGridTextRO m_oLeavePendingStyle;
		private DataGridTextRO m_oDateStyle;

		/// <summary>
		/// These data columns are added to the table in Init's order, and GetColumnValuesFromObject
		/// must emit its values in exactly that order.
		/// </summary>
		private DataColumn[] m_oInColumn       = new DataColumn[3];
		private DataColumn[] m_oOutColumn      = new DataColumn[3];
		private DataColumn[] m_oHoursColumns    = new DataColumn[3];
		private DataColumn[] m_oItemIDColumn      = new DataColumn[3];
		private DataColumn[] m_oStatusIDColumn    = new DataColumn[3];
		private DataColumn[] m_oProjectIDColumn = new DataColumn[3];
		private DataColumn   m_oLeavePaidColumn;
		private DataColumn   m_oLeaveUnpaidColumn;
		private DataColumn   m_oTimecardRegColumn;
		private DataColumn   m_oTimecardOTColumn;
		private DataColumn   m_oTimecardPendColumn;
		private DataColumn   m_oTotalPaidColumn;
		private DataColumn   m_oLeavePendingColumn;
		private DataColumn   m_oDateColumn;

		protected Global m_oGlobal;
		protected System.Windows.Forms.Label lblTotals;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Rows come only from the query, so users can't add, delete or reorder them in the grid.
		/// </summary>
		public ctlTimeInOut()
		{
			InitializeComponent();

			AllowNew    = false;
			AllowDelete = false;
			AllowSorting = false;
		}

		public virtual void Init(Global global)
		{
			// Clear runs before the columns are redefined, so calling Init again starts from an
			// empty table.
			Clear();
			m_oGlobal = global;
			// A single handler marks the control dirty as soon as any editable cell begins an
			// edit.
			EventHandler oHandler = new EventHandler(MaybeRaiseDirty);

			// Init date column
			DefineHoursROStyleColumn(out m_oDateStyle, out m_oDateColumn,
				"Date", "00/00/0000 XXX");

			// Init in/out columns
			DefineItemID(out m_oItemIDColumn      [0], "ItemID1");
			DefineDateStyleColumn(out m_oInStyle[0], out m_oInColumn[0], oHandler, "In1", null);
			// Each Out style is linked to its own slot's In column, while the In styles are given
			// null.
			DefineDateStyleColumn(out m_oOutStyle[0], out m_oOutColumn[0], oHandler,"Out1", m_oInColumn[0]);
			DefineStatusStyleColumn(out m_oStatusIDStyle[0], out m_oStatusIDColumn[0], oHandler, "Status1");
			DefineProjectStyleColumn(out m_oProjectIDStyle[0], out m_oProjectIDColumn[0], oHandler, "Project1");
			DefineHoursROStyleColumn(out m_oHoursStyle [0], out m_oHoursColumns [0],
				"Hours1", DataGridColumnStyleSizeEnum.Tiny);

			DefineItemID(out m_oItemIDColumn      [1], "ItemID2");
			DefineDateStyleColumn(out m_oInStyle[1], out m_oInColumn[1], oHandler, "In2", null);
			DefineDateStyleColumn(out m_oOutStyle[1], out m_oOutColumn[1], oHandler, "Out2", m_oInColumn[1]);
			DefineStatusStyleColumn(out m_oStatusIDStyle[1], out m_oStatusIDColumn[1], oHandler, "Status2");
			DefineProjectStyleColumn(out m_oProjectIDStyle[1], out m_oProjectIDColumn[1], oHandler, "Project2");
			DefineHoursROStyleColumn(out m_oHoursStyle [1], out m_oHoursColumns [1],
				"Hours2", DataGridColumnStyleSizeEnum.Tiny);

			DefineItemID(out m_oItemIDColumn      [2], "ItemID3");
			DefineDateStyleColumn(out m_oInStyle[2], out m_oInColumn[2], oHandler, "In3", null);
			DefineDateStyleColumn(out m_oOutStyle[2], out m_oOutColumn[2], oHandler, "Out3", m_oInColumn[2]);
			DefineStatusStyleColumn(out m_oStatusIDStyle[2], out m_oStatusIDColumn[2], oHandler, "Status3");
			DefineProjectStyleColumn(out m_oProjectIDStyle[2], out m_oProjectIDColumn[2], oHandler, "Project3");
			DefineHoursROStyleColumn(out m_oHoursStyle [2], out m_oHoursColumns [2],
				"Hours3", DataGridColumnStyleSizeEnum.Tiny);

			// Init readonly totals
			DefineHoursROStyleColumn(out m_oLeavePaidStyle, out m_oLeavePaidColumn,
				"Paid Leave", DataGridColumnStyleSizeEnum.Tiny);
			DefineHoursROStyleColumn(out m_oLeaveUnpaidStyle, out m_oLeaveUnpaidColumn,
				"Unpaid Leave", DataGridColumnStyleSizeEnum.Tiny);
			DefineHoursROStyleColumn(out m_oLeavePendingStyle, out m_oLeavePendingColumn,
				"Pend Leave", DataGridColumnStyleSizeEnum.Tiny);
			DefineHoursROStyleColumn(out m_oTimecardRegStyle, out m_oTimecardRegColumn,
				"Reg Hrs", DataGridColumnStyleSizeEnum.Tiny);
			DefineHoursROStyleColumn(out m_oTimecardOTStyle, out m_oTimecardOTColumn,
				"OT Hrs", DataGridColumnStyleSizeEnum.Tiny);
			DefineHoursROStyleColumn(out m_oTimecardPendStyle, out m_oTimecardPendColumn,
				"Pend Hrs", DataGridColumnStyleSizeEnum.Tiny);
			DefineHoursROStyleColumn(out m_oTotalPaidStyle, out m_oTotalPaidColumn,
				"Paid Hrs", DataGridColumnStyleSizeEnum.Tiny);

			// Create asynchronous (but serially executed - ie not thread safe) querier
			m_oAsync = new AsyncRequeryTime(m_oGlobal);
		}

		/// <summary>
		/// Adds a hidden table column with no grid style that holds the database ID of a slot's
		/// time record. Its default is NullableInt.Null rather than DBNull, so a new slot reads as
		/// having no record.
		/// </summary>
		private void DefineItemID(out DataColumn column,
			string mappingName)
		{
			column = new DataColumn(mappingName, typeof(NullableInt));
			column.AllowDBNull   = false;
			column.DefaultValue = NullableInt.Null;
			Columns.Add(column);
		}

		private void DefineStatusStyleColumn(out DataGridComboColumnStyle style,
			out DataColumn column, EventHandler handler, string mappingName)
		{
			style = new DataGridComboColumnStyle(mappingName, mappingName,
				DataGridColumnStyleSizeEnum.Tiny, DataGrid);
			style.BeganEdit += handler;
			style.SelectionChangeCommitted += new EventHandler(MaybeApplyStatusChangeEverywhere);

			// Status defaults to Approved. Its list order matters: index 0 is "A" (Approved), and
			// MaybeApplyStatusChangeEverywhere counts commits at index 0.
			column = AddColumnAndStyle(style, typeof(int), false, (int) EmployeeTimeStatusEnum.Approved);
			style.AddItems(new IListItem[] {
				new ListItem("A",  (int) EmployeeTimeStatusEnum.Approved),
				new ListItem("Ac", (int) EmployeeTimeStatusEnum.ApprovedWithChanges),
				new ListItem("D",  (int) EmployeeTimeStatusEnum.Denied),
				new ListItem("P",  (int) EmployeeTimeStatusEnum.Pending),
			});
		}

		/// <summary>
		/// Project cells hold nullable ints and show blank when empty. The list is only filled in
		/// OnRequeryCompleted, once the projects have been queried.
		/// </summary>
		private void DefineProjectStyleColumn(out DataGridComboColumnStyle style,
			out DataColumn column, EventHandler handler, string mappingName)
		{
			style = new DataGridComboColumnStyle(mappingName, mappingName,
				DataGridColumnStyleSizeEnum.Small, DataGrid);
			style.NullText = "";
			style.BeganEdit += handler;
			// Project combos are wired to the same approve-all counter as the status combos.
			style.SelectionChangeCommitted += new EventHandler(MaybeApplyStatusChangeEverywhere);
			column = AddColumnAndStyle(style, typeof(int), true);
		}

		/// <summary>
		/// Counts consecutive combo commits at index 0; a value of 2 or more triggers the
		/// approve-all prompt.
		/// </summary>
		int m_iChangedToApprove = 0;

		/// <summary>
		/// Each commit at index 0 raises the counter and any other commit resets it to 0. Two
		/// commits at index 0 in a row bring it to 2, and the user is asked whether every Pending
		/// status in every row should become Approved.
		/// </summary>
		private void MaybeApplyStatusChangeEverywhere(object o, EventArgs e)
		{
			ComboBox2 oSender = (ComboBox2) o;
			if ( oSender.SelectedIndex == 0 )
			    m_iChangedToApprove++;
			else
				m_iChangedToApprove = 0;

			if ( m_iChangedToApprove >= 2 )
			{
				if ( StandardMsgs.Ask(this,
					"Approve all pending entries?",
					"Approve All?")
					== DialogResult.Yes )
				{
					// Setting the counter to Int32.MinValue after a Yes keeps it far below 2, so
					// the prompt is not shown again for this control.
					m_iChangedToApprove = Int32.MinValue;
					foreach (DataRow oRow in Table.Rows)
					{
						// Tracks whether this row is already in an edit, so all three slot changes
						// are made within one BeginEdit/EndEdit pair rather than one per slot.
						bool bInEdit = false;

						if ((int) oRow[m_oStatusIDColumn[0], DataRowVersion.Current] == (int) EmployeeTimeStatusEnum.Pending)
						{
							if( ! bInEdit )
							{
								oRow.BeginEdit();
								bInEdit = true;
							}
							oRow[m_oStatusIDColumn[0]] = (int) EmployeeTimeStatusEnum.Approved;
						}


						if ((int) oRow[m_oStatusIDColumn[1], DataRowVersion.Current] == (int) EmployeeTimeStatusEnum.Pending)
						{
							if( ! bInEdit )
							{
								oRow.BeginEdit();
								bInEdit = true;
							}
							oRow[m_oStatusIDColumn[1]] = (int) EmployeeTimeStatusEnum.Approved;
						}

						if ((int) oRow[m_oStatusIDColumn[2], DataRowVersion.Current] == (int) EmployeeTimeStatusEnum.Pending)
						{
							if( ! bInEdit )
							{
								oRow.BeginEdit();
								bInEdit = true;
							}
							oRow[m_oStatusIDColumn[2]] = (int) EmployeeTimeStatusEnum.Approved;
						}

						if( bInEdit )
							oRow.EndEdit();
					}
				}
				else
				{
					// After a No, the counter runs -2, -1, 0, 1, 2, so four more consecutive
					// index-0 commits are needed before the prompt returns.
					m_iChangedToApprove = -2;
				}
			}
		}

		/// <summary>
		/// Read-only hours columns hold preformatted strings such as "7.50", default to "" and show
		/// right-aligned on a light grey background.
		/// </summary>
		private void DefineHoursROStyleColumn(out DataGridTextRO style, out DataColumn column,
			string mappingName, DataGridColumnStyleSizeEnum size)
		{
			// init hours readonly column
			style = new DataGridTextRO(mappingName, mappingName,
				size, DataGrid);
			style.BackColor= SystemColors.ControlLight;
			style.Alignment= System.Windows.Forms.HorizontalAlignment.Right;

			column = AddColumnAndStyle(style, typeof(string), false, "");
		}

		/// <summary>
		/// Same as the overload above, except that the width comes from a sample string instead of
		/// a size class.
		/// </summary>
		private void DefineHoursROStyleColumn(out DataGridTextRO style, out DataColumn column,
			string mappingName, string textLength)
		{
			// init hours readonly column
			style = new DataGridTextRO(mappingName, mappingName,
				textLength, DataGrid);
			style.BackColor= SystemColors.ControlLight;
			style.Alignment= System.Windows.Forms.HorizontalAlignment.Right;

			column = AddColumnAndStyle(style, typeof(string), false, "");
		}

		private void DefineDateStyleColumn(out DataGridDateTimeColumnStyle2 style,
			out DataColumn column, EventHandler handler, string mappingName, DataColumn inColumn)
		{
			// In and Out cells are nullable dates that start empty and display as blank.
			style = new DataGridDateTimeColumnStyle2(mappingName);
			style.NullText = "";
			style.InColumnForThisOutColumn = inColumn;
			style.BeganEdit += handler;

			column = AddColumnAndStyle(style, typeof(NullableDate),
				true, NullableDate.Null);
		}

		/// <summary>
		/// Removing a freshly created delegate works because delegates for the same method on the
		/// same instance compare equal.
		/// </summary>
		private void UnhookRowChangeEventHandlers()
		{
			Table.RowDeleted -= new DataRowChangeEventHandler(MaybeRaiseDirty);
			Table.RowChanging -= new DataRowChangeEventHandler(ValidateRow);
			Table.RowChanged  -= new DataRowChangeEventHandler(CalcValues);
			Table.ColumnChanged -= new DataColumnChangeEventHandler(SetRate);
		}

		/// <summary>
		/// Must pair with UnhookRowChangeEventHandlers; each extra Hook call adds another
		/// subscription, and the handler would then run more than once per event.
		/// </summary>
		private void HookRowChangeEventHandlers()
		{
			Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
			Table.RowChanging += new DataRowChangeEventHandler(ValidateRow);
			Table.RowChanged  += new DataRowChangeEventHandler(CalcValues);
			Table.ColumnChanged += new DataColumnChangeEventHandler(SetRate);
		}

		protected void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		protected void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Raises DirtyRaised only on the change from clean to dirty. The event fires before Dirty
		/// is set, so a handler that reads Dirty still sees false.
		/// </summary>
		protected void MaybeRaiseDirty()
		{
			if( ! Dirty )
			{
				if (DirtyRaised != null)
					DirtyRaised(this, new EventArgs());

				Dirty = true;
			}
		}

		/// <summary>
		/// Before Init these return 0, DateTime.MinValue and DateTime.MaxValue, because there is no
		/// querier yet.
		/// </summary>
		public int EmployeeID
		{
			get
			{
				return m_oAsync == null ? 0 : m_oAsync.EmployeeID;
			}
		}
		public DateTime Start
		{
			get
			{
				return m_oAsync == null ? DateTime.MinValue : m_oAsync.Start;
			}
		}
		public DateTime Stop
		{
			get
			{
				return m_oAsync == null ? DateTime.MaxValue : m_oAsync.Stop;
			}
		}

		/// <summary>
		/// The synchronous Work fills the projects, schema and rows on the caller's thread.
		/// Requery() then starts a second, threaded run with the same parameters, and its results
		/// replace the first run's.
		/// </summary>
		public void Requery(int employeeID, DateTime start, DateTime stop)
		{
			// A run still going is stopped before the shared querier's fields change.
			AbortRequery();
			m_oAsync.EmployeeID = employeeID;
			m_oAsync.Start = start;
			m_oAsync.Stop  = stop;

			// Run this sync, not async the first time, so we can get the projects, etc.
			m_oAsync.Work();

			Requery();
		}
		/// <summary>
		/// Hides the base Requery. It asserts that the querier exists, which means Init must have
		/// run first.
		/// </summary>
		new public void Requery()
		{
			Debug.AssertIfNull(m_oAsync, "m_oAsync. Call Requery(employeeID,start,stop) first.");
			// A run still going is aborted and waited for before a new one starts, as the querier
			// is shared.
			AbortRequery();

			// The thread runs Work on the shared querier, and BeginRequeryingList in the base grid
			// takes it from there.
			m_oRequeryThread = new Thread(new ThreadStart(m_oAsync.Work));
			BeginRequeryingList(m_oRequeryThread);

			// The totals show "?" until OnRequeryCompleted has summed the new rows.
			lblTotals.Text = "Unpaid Leave: ?   Pending Leave: ?   OT: ?   Pend Hrs: ?   Paid Hrs: ?";
		}

		private void AbortRequery()
		{
			if ( m_oRequeryThread != null && m_oRequeryThread.IsAlive)
			{
				m_oRequeryThread.Abort();
				// Join waits for the aborted thread to end, so no old run is still writing to the
				// querier's fields when its parameters are changed.
				m_oRequeryThread.Join();
			}
		}

		private Thread m_oRequeryThread;
		/// <summary>
		/// Holds one query's inputs and outputs. Work is written to run on one thread at a time,
		/// and its results are read after Completed is set.
		/// </summary>
		private class AsyncRequeryTime
		{
			// Returned values:
			public Exception Exception;

			// Passed in as params
			public DateTime     Start;
			public DateTime     Stop;
			public int          EmployeeID;

			// Returned values:
			public    TimecardHourlyRow[] Rows;
			public    IListItem[] ActiveProjects;
			public    IListItem[] InactiveProjects;
			public    bool Authorized;
			
			private QuaroTo.Global m_global;
			public    bool Completed;
			/// <summary>
			/// Starts true; OnRequeryCompleted clears it after loading the project lists once, so
			/// later runs skip the two project queries.
			/// </summary>
			public    bool QueryProjects;

			// Cache timeschemas since we don't query them again
			private Hashtable oCachedSchemas;
			/// <summary>
			/// Maps employee ID to time schema ID; oCachedSchemas maps schema ID to the schema.
			/// Neither map is ever cleared, so each is queried once for the querier's lifetime.
			/// </summary>
			private Hashtable oCachedEmployeeSchemaIDs;
			public TimecardColumnEnum TimeSchemaColumns;
			public AsyncRequeryTime(QuaroTo.Global @global)
			{
				Exception = null;
				ActiveProjects = new ListItem[0];
				InactiveProjects = new ListItem[0];
				QueryProjects = true;
				oCachedSchemas = new Hashtable();
				oCachedEmployeeSchemaIDs = new Hashtable();
				m_global = @global;
			}

			/// <summary>
			/// Catches any exception into Exception instead of throwing, and sets Completed at the
			/// end on both the success and the failure path. The connection is disposed when the
			/// using block ends.
			/// </summary>
			public void Work()
			{
				Completed = false;
				Exception = null;
				try
				{
					using (SqlConnection connection = m_global.OpenConnection())
					{
						Rows = EmployeeTimes.ListAsHourlyTimecard(connection,
							EmployeeID, Start, Stop, EmployeeTimeDayPerRowFlagEnum.ShowColsAsNests, out Authorized);

						if ( QueryProjects )
						{
							ActiveProjects   = Projects.List(connection, ProjectFilter.ActiveOnly);
							InactiveProjects = Projects.List(connection, ProjectFilter.Inactive);
						}

						if( ! oCachedEmployeeSchemaIDs.Contains(EmployeeID))
							oCachedEmployeeSchemaIDs[EmployeeID] = Employees.GetTimecardSchemaID(connection, EmployeeID);

						// The ID is read back from the cache whether it was just fetched or stored
						// by an earlier run.
						int iTimeSchemaID = (int) oCachedEmployeeSchemaIDs[EmployeeID];
						if ( ! oCachedSchemas.Contains(iTimeSchemaID) )
							oCachedSchemas[iTimeSchemaID] = TimeSchemas.Select(connection, iTimeSchemaID);

						TimeSchema schema = (TimeSchema) oCachedSchemas[iTimeSchemaID];
						// The schema's column mask decides whether OnRequeryCompleted shows the
						// status and project columns.
						TimeSchemaColumns = schema.ColumnMask;
					}
				}
				catch(Exception x)
				{
					Exception = x;
				}

				Completed = true;
			}
		}

		public event System.EventHandler DirtyRaised;
		/// <summary>
		/// Set by MaybeRaiseDirty and cleared after each successful load, so loading rows does not
		/// count as an edit.
		/// </summary>
		public bool Dirty;
		private AsyncRequeryTime m_oAsync;

		/// <summary>
		/// Running sums of the per-row hours, added up by GetColumnValuesFromObject.
		/// </summary>
		protected class MyTimeTotals {
			public decimal    PaidLeave;
			public decimal    UnpaidLeave;
			public decimal    PendingPaidLeave;
			public decimal    NonOT;
			public decimal    OT;
			public decimal    PendingTime;
			public decimal    TotalPaid;
		};
		/// <summary>
		/// Loads results only if the run completed without an exception. EndRefreshingList is
		/// called in every case, including on failure or after an early return from the row loop is
		/// skipped.
		/// </summary>
		protected override void OnRequeryCompleted()
		{
			if( m_oAsync.Completed && m_oAsync.Exception == null )
			{
				// Row events are detached and the grid unbound while rows are added, so loading
				// fires no dirty or validation handlers.
				UnhookRowChangeEventHandlers();
				Unbind();

				if( m_oAsync.QueryProjects )
				{
					// "<None>" is added before the projects, so it is the first entry of each
					// project list.
					AddProjectsToStyle(m_oProjectIDStyle[0], m_oAsync.ActiveProjects, m_oAsync.InactiveProjects);
					AddProjectsToStyle(m_oProjectIDStyle[1], m_oAsync.ActiveProjects, m_oAsync.InactiveProjects);
					AddProjectsToStyle(m_oProjectIDStyle[2], m_oAsync.ActiveProjects, m_oAsync.InactiveProjects);

					m_oAsync.QueryProjects = false;
				}
			
				// Figure out whether column style changed since last requery:
				bool bColumnStylesChanged = false;
				
				// Status and project columns are shown only when the employee's time schema
				// includes ManagerApproval or Projects.
				bool HasStatus  = ((m_oAsync.TimeSchemaColumns & TimecardColumnEnum.ManagerApproval)) != 0;
				bool HasProject = ((m_oAsync.TimeSchemaColumns & TimecardColumnEnum.Projects)) != 0;
				
				if ( HasStatus )
				{ // we should include the column
					if ( ! ColumnStyles.Contains(m_oStatusIDStyle[0])) 
						bColumnStylesChanged = true;					
				}
				else
				{ // we shouldn't include the column
					// Checking slot 0 is enough, because the three styles of a kind are always
					// added or removed together.
					if ( ColumnStyles.Contains(m_oStatusIDStyle[0])) 
					{
						ColumnStyles.Remove(m_oStatusIDStyle[0]);
						ColumnStyles.Remove(m_oStatusIDStyle[1]);
						ColumnStyles.Remove(m_oStatusIDStyle[2]);
					}					
				}

				if ( HasProject )
				{
					if ( ! ColumnStyles.Contains(m_oProjectIDStyle[0])) 
						bColumnStylesChanged = true;
				}
				else
				{
					if ( ColumnStyles.Contains(m_oProjectIDStyle[0])) 
					{
						ColumnStyles.Remove(m_oProjectIDStyle[0]);
						ColumnStyles.Remove(m_oProjectIDStyle[1]);
						ColumnStyles.Remove(m_oProjectIDStyle[2]);
					}
				}

				// The styles are rebuilt only when a needed style is missing; removing styles
				// alone leaves the rest in their current order.
				if ( bColumnStylesChanged )
				{
					ColumnStyles.Clear();

					ColumnStyles.Add(m_oDateStyle);
					ColumnStyles.Add(m_oInStyle   [0]);
					ColumnStyles.Add(m_oOutStyle  [0]);
					if( HasStatus ) ColumnStyles.Add(m_oStatusIDStyle[0]);
					if( HasProject) ColumnStyles.Add(m_oProjectIDStyle[0]);
					ColumnStyles.Add(m_oHoursStyle[0]);

					ColumnStyles.Add(m_oInStyle   [1]);
					ColumnStyles.Add(m_oOutStyle  [1]);
					if( HasStatus ) ColumnStyles.Add(m_oStatusIDStyle[1]);
					if( HasProject) ColumnStyles.Add(m_oProjectIDStyle[1]);						
					ColumnStyles.Add(m_oHoursStyle[1]);

					ColumnStyles.Add(m_oInStyle   [2]);
					ColumnStyles.Add(m_oOutStyle  [2]);
					if( HasStatus ) ColumnStyles.Add(m_oStatusIDStyle[2]);
					if( HasProject) ColumnStyles.Add(m_oProjectIDStyle[2]);
					ColumnStyles.Add(m_oHoursStyle[2]);

					ColumnStyles.Add(m_oLeavePaidStyle);
					ColumnStyles.Add(m_oLeaveUnpaidStyle);
					ColumnStyles.Add(m_oLeavePendingStyle);
					ColumnStyles.Add(m_oTimecardRegStyle);
					ColumnStyles.Add(m_oTimecardOTStyle);
					ColumnStyles.Add(m_oTimecardPendStyle);
					ColumnStyles.Add(m_oTotalPaidStyle);
				}
			
				MyTimeTotals    oTotals = new MyTimeTotals();

				// The local copy of the querier lets the loop detect whether Init replaced it
				// while events were being pumped.
				int n = 0;
				AsyncRequeryTime oAsync = m_oAsync;
				foreach(TimecardHourlyRow oRow in m_oAsync.Rows)
				{
					// Events are pumped on rows 0, 50, 100 and so on, which keeps the UI
					// responsive while large ranges load.
					if ( n++ % 50 == 0 )
					{
						Application.DoEvents();
						if (m_oAsync != oAsync)
							return;
					}

					Table.Rows.Add(GetColumnValuesFromObject(oRow, oTotals));
				}
							
				// Only five of the seven sums are shown; paid leave and regular hours appear only
				// in the per-row columns.
				lblTotals.Text =
					"Unpaid Leave: " + oTotals.UnpaidLeave.ToString("0.00") +
					"   Pending Leave: " + oTotals.PendingPaidLeave.ToString("0.00") +
					"   OT: " + oTotals.OT.ToString("0.00") +
					"   Pend Hrs: " + oTotals.PendingTime.ToString("0.00") +
					"   Paid Hrs: " + oTotals.TotalPaid.ToString("0.00");

				Bind();
				HookRowChangeEventHandlers();
				Dirty = false;

				if( !oAsync.Authorized )
					StandardMsgs.Inform(this,
						"Some time records were excluded because you lacked permissions.",
						"Incomplete");
			}
			
			// Hands the outcome to the base grid, which reports success or the exception.
			EndRefreshingList(m_oAsync.Completed, m_oAsync.Exception);
		}

		private void AddProjectsToStyle(DataGridComboColumnStyle style,
			IListItem[] activeProjects, IListItem[] inactiveProjects)
		{
			// Each call adds to the list again; the caller only calls this while QueryProjects is
			// still true.
			style.AddItem("<None>");
			style.AddItems(activeProjects);
			style.AddInactiveItems(inactiveProjects);
		}

		/// <summary>
		/// Runs on RowChanging for every kind of row action and marks the control dirty. The row
		/// events are detached while it runs and reattached in finally, so they are back even if it
		/// throws.
		/// </summary>
		private void ValidateRow(object sender, DataRowChangeEventArgs e)
		{
			UnhookRowChangeEventHandlers();
			try
			{
				switch(e.Action)
				{
					case DataRowAction.Add:
						break;
					case DataRowAction.Change:
						break;
					case DataRowAction.Commit:
						break;
					case DataRowAction.Delete:
						break;
					case DataRowAction.Rollback:
						break;
				}

				MaybeRaiseDirty();
			}
			finally
			{
				HookRowChangeEventHandlers();
			}
		}

		/// <summary>
		/// Runs on RowChanged with the row events detached for its duration and reattached in
		/// finally.
		/// </summary>
		private void CalcValues(object sender, DataRowChangeEventArgs e)
		{
			UnhookRowChangeEventHandlers();
			try
			{
				switch(e.Action)
				{
					case DataRowAction.Add:
						break;
					case DataRowAction.Change:
						break;
					case DataRowAction.Commit:
						break;
					case DataRowAction.Delete:
						break;
					case DataRowAction.Rollback:
						break;
				}
			}
			finally
			{
				HookRowChangeEventHandlers();
			}
		}

		private void SetRate(object sender, DataColumnChangeEventArgs e)
		{
			UnhookRowChangeEventHandlers();

			HookRowChangeEventHandlers();
		}

		/// <summary>
		/// Returns one day's values in the table's column order and adds that day's hours to the
		/// totals. Cells come in pairs: cell 2k is slot k's In and also supplies its ItemID, status
		/// and project, while cell 2k+1 is its Out.
		/// </summary>
		protected object[] GetColumnValuesFromObject(TimecardHourlyRow row, MyTimeTotals totals)
		{
			ArrayList list = new ArrayList();

			// Appends the abbreviated day name to the culture's short date pattern, so each date
			// shows with its weekday.
			string format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern
				+ " ddd";

			list.Add(row.Date.ToString(format));

			list.Add(row.Cells[0].ItemID);
			list.Add(new NullableDateWithDefault(row.Cells[0]));
			list.Add(new NullableDateWithDefault(row.Cells[1]));
			list.Add((int) row.Cells[0].Status);
			list.Add(row.Cells[0].ProjectID.Value);
			list.Add(row.Hours[0].ToString("0.00"));

			list.Add(row.Cells[2].ItemID);
			list.Add(new NullableDateWithDefault(row.Cells[2]));
			list.Add(new NullableDateWithDefault(row.Cells[3]));
			list.Add((int) row.Cells[2].Status);
			list.Add(row.Cells[2].ProjectID.Value);
			list.Add(row.Hours[1].ToString("0.00"));

			list.Add(row.Cells[4].ItemID);
			list.Add(new NullableDateWithDefault(row.Cells[4]));
			list.Add(new NullableDateWithDefault(row.Cells[5]));
			list.Add((int) row.Cells[4].Status);
			list.Add(row.Cells[4].ProjectID.Value);
			list.Add(row.Hours[2].ToString("0.00"));

			// Leave and hour totals are added in the order Paid, Unpaid, Pending leave, then
			// Regular, OT, Pending and Total paid hours, matching Init.
			list.Add(row.PaidLeaveHrs.ToString("0.00"));
			list.Add(row.UnpaidLeaveHrs.ToString("0.00"));
			list.Add(row.PendingPaidLeaveHrs.ToString("0.00"));
			list.Add(row.NonOTHrs.ToString("0.00"));
			list.Add(row.OTHrs.ToString("0.00"));
			list.Add(row.PendingTimeHrs.ToString("0.00"));
			list.Add(row.TotalPaidHrs.ToString("0.00"));

			totals.PaidLeave += row.PaidLeaveHrs;
			totals.UnpaidLeave += row.UnpaidLeaveHrs;
			totals.PendingPaidLeave += row.PendingPaidLeaveHrs;
			totals.NonOT += row.NonOTHrs;
			totals.OT += row.OTHrs;
			totals.PendingTime += row.PendingTimeHrs;
			totals.TotalPaid += row.TotalPaidHrs;

			return list.ToArray();
		}

		public void Save(SqlTransaction transaction)
		{
			// Only rows in the modified state are saved; rows whose values did not change are
			// skipped.
			DataRow[] rows = GetChanges(DataViewRowState.ModifiedCurrent);
			foreach(DataRow row in rows)
			{
				// any cell of the row may have changed, so we save all cells.
				SaveTime(transaction, 0, row);
				SaveTime(transaction, 1, row);
				SaveTime(transaction, 2, row);
			}
		}

		/// <summary>
		/// Compares a slot's original and current In, Out, status and project. If nothing differs,
		/// nothing is written. An existing record whose In was cleared is deleted. A new slot with
		/// an In is inserted. Any other change updates the existing record.
		/// </summary>
		private void SaveTime(SqlTransaction transaction, int cellIndex, DataRow row)
		{
			EmployeeRate rate = null;

			NullableInt oldProjectID = new NullableInt(row[m_oProjectIDColumn[cellIndex].ColumnName, DataRowVersion.Original]);
			NullableInt newProjectID = new NullableInt(row[m_oProjectIDColumn[cellIndex].ColumnName, DataRowVersion.Current]);

			EmployeeTimeStatusEnum oldStatusID = (EmployeeTimeStatusEnum) row[m_oStatusIDColumn[cellIndex].ColumnName, DataRowVersion.Original];
			EmployeeTimeStatusEnum newStatusID = (EmployeeTimeStatusEnum) row[m_oStatusIDColumn[cellIndex].ColumnName, DataRowVersion.Current];

			NullableDateWithDefault oldIn  = (NullableDateWithDefault) row[m_oInColumn [cellIndex].ColumnName, DataRowVersion.Original];
			NullableDateWithDefault newIn  = (NullableDateWithDefault) row[m_oInColumn [cellIndex].ColumnName, DataRowVersion.Current];

			NullableDateWithDefault oldOut = (NullableDateWithDefault) row[m_oOutColumn[cellIndex].ColumnName, DataRowVersion.Original];
			NullableDateWithDefault newOut = (NullableDateWithDefault) row[m_oOutColumn[cellIndex].ColumnName, DataRowVersion.Current];

			// The record ID comes from the original row version, so a slot's ID is the one it had
			// when the row was loaded.
			NullableInt itemID = (NullableInt) row[m_oItemIDColumn[cellIndex].ColumnName, DataRowVersion.Original];
				
			if ( ! (
				oldIn.Equals(newIn)
				&& oldOut.Equals(newOut)
				&& oldStatusID.Equals(newStatusID)				
				&& oldProjectID.Equals(newProjectID)
				))
			{
				if ( ! itemID.IsNull && newIn.IsNull)
				{
					EmployeeTimes.Delete(transaction, itemID.ID);
					// Clearing the ID marks the slot as having no record after the delete.
					row[m_oItemIDColumn[cellIndex]] = NullableInt.Null;
					return;
				}

				EmployeeTime item;
				if( itemID.IsNull )
				{
					// A slot with no record and no In writes nothing.
					if ( ! newIn.IsNull)
					{
						item = new EmployeeTime();
						item.EmployeeID  = m_oAsync.EmployeeID;
						item.In          = newIn.Date;

						// Duration is Out minus In in seconds, or 0 when there is no Out. For
						// example, In at 9:00 and Out at 17:30 gives 30600.
						if ( newOut.IsNull)
							item.Seconds = 0;
						else
							item.Seconds = Convert.ToInt32((newOut.Date - newIn.Date).TotalSeconds);

						item.StatusID    = newStatusID;
						item.ProjectID   = newProjectID;
						// A new record takes its billing, fixed pay, pay rate and time type from
						// the employee's rate as of today. Updated records keep the rates they
						// already have.
						if( rate == null )
							rate         = EmployeeRates.Select(transaction,
								NullableInt.Int(m_oAsync.EmployeeID), NullableInt.Null, NullableInt.Null,
								DateTime.Today);
						item.BillingRate = rate.BillingRate;
						item.FixedPay    = rate.FixedPay;
						item.PayRate     = rate.PayRate;
						item.TypeID      = rate.DefaultTimeTypeID;

						// The ID returned by the insert is stored back in the row's ItemID column
						// for this slot.
						row[m_oItemIDColumn[cellIndex]] = NullableInt.Int(item.Insert(transaction));
					}
				}
				else
				{
					// The stored record is loaded first, so fields this method doesn't set keep
					// their values when it is updated.
					item = EmployeeTimes.Select(transaction, itemID.ID);
					item.EmployeeID = m_oAsync.EmployeeID;
					item.In         = newIn.Date;
					if ( newOut.IsNull)
						item.Seconds = 0;
					else
						item.Seconds = Convert.ToInt32((newOut.Date - newIn.Date).TotalSeconds);

					item.StatusID   = newStatusID;
					item.ProjectID   = newProjectID;
					item.Update(transaction, itemID.ID);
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
				if (components != null) 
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
			this.lblTotals = new System.Windows.Forms.Label();
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlHost.Dock = System.Windows.Forms.DockStyle.None;
			this.pnlHost.Size = new System.Drawing.Size(544, 264);
			// 
			// lblTotals
			// 
			this.lblTotals.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblTotals.Location = new System.Drawing.Point(0, 268);
			this.lblTotals.Name = "lblTotals";
			this.lblTotals.Size = new System.Drawing.Size(544, 12);
			this.lblTotals.TabIndex = 2;
			this.lblTotals.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTimeInOut
			// 
			this.AlternatingBackColor = System.Drawing.Color.LavenderBlush;
			this.Caption = "";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
					this.pnlHost,
					this.lblTotals});
			this.Name = "ctlTimeInOut";
			this.Size = new System.Drawing.Size(544, 280);
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		}
}
