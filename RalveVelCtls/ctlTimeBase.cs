/*
 * Builds a time-card grid whose columns, row arithmetic and pay and billing rates follow a
 * selectable time schema. Init creates every data column and its grid style once. It also starts a
 * worker thread that loads projects, time types, status items and employee rates. A UI timer waits
 * for that load, then fills the combo columns and enables the control. RepaintColumns picks which
 * styles to show from the schema mask. Table event handlers validate rows, keep hours, in/out and
 * mileage consistent, and look up rates when the employee, project or type changes. Save writes
 * deletes, updates and inserts in one transaction, and AcceptChanges then copies the generated
 * keys back into the rows.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;
using QuaroTo;
using PrisaTia;
using SelriVel;
using WellaRia;

namespace RalveVelCtls
{
	/// <summary>
	/// Summary description for ctlTimeBase.
	/// </summary>
	public class ctlTimeBase : PrisaTia.ctlAxGrid
	{
		// Instance Members
		public bool Changed = false;
		/// <summary>
		/// Set to true by MaybeRaiseDirty the first time anything is edited or a row changes.
		/// Requery and AcceptChanges clear it, so DirtyRaised fires again after the next edit.
		/// </summary>
		public bool Dirty;

		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Loads projects, types and rates in the background so the UI is not held up.
		/// </summary>
		System.Threading.Thread m_oWorkerThread = null;

		/// <summary>
		/// Gives access to the connection factory, company settings and the time-schema sync that
		/// Init subscribes to. Dispose unsubscribes from that sync.
		/// </summary>
		protected QuaroTo.Global m_oGlobal;
		protected ctlSelectTimeSchema ctlSchema;
		protected System.Windows.Forms.Button btnSchemas;
		private System.Windows.Forms.Timer tmrAreProjectsLoaded;

		private DataGridPersonColumnStyle m_oEmployeeColumnStyle;
		private DataGridDateTimeColumnStyle m_oDateColumnStyle;
		private DataGridHoursColumnStyle m_oHoursColumnStyle;
		private DataGridDateTimeColumnStyle m_oInColumnStyle;
		private DataGridDateTimeColumnStyle m_oOutColumnStyle;
		private DataGridComboColumnStyle m_oProjectIDColumnStyle;
		private DataGridNUDColumnStyle m_oPayRateColumnStyle;
		private DataGridNUDColumnStyle m_oFixedPayColumnStyle;
		private DataGridNUDColumnStyle m_oBillingRateColumnStyle;
		private DataGridNUDColumnStyle m_oFixedBillingColumnStyle;
		private DataGridComboColumnStyle m_oTimeTypeIDStyle;
		private DataGridNUDColumnStyle m_oOdometerStartColumnStyle;
		private DataGridNUDColumnStyle m_oOdometerStopColumnStyle;
		private DataGridNUDColumnStyle m_oMileageColumnStyle;
		private DataGridTextBoxColumnStyle m_oEmployeeCommentColumnStyle;
		private DataGridComboColumnStyle m_oStatusColumnStyle;
		private DataGridTextBoxColumnStyle m_oManagerCommentColumnStyle;

		/// <summary>
		/// Effective column mask used by RepaintColumns, CalcValues and FillItemFromRow. It is the
		/// selected schema's ColumnMask OR'ed with m_iInherentColumnMask, so the row arithmetic
		/// always matches the visible columns.
		/// </summary>
		protected TimecardColumnEnum m_iColumns;
		protected DataColumn m_oEmployeeIDColumn;
		protected DataColumn m_oStatusIDColumn;
		private DataColumn m_oItemIDColumn;
		private DataColumn m_oDateColumn;
		private DataColumn m_oHoursColumn;
		private DataColumn m_oInColumn;
		private DataColumn m_oOutColumn;
		private DataColumn m_oProjectIDColumn;
		private DataColumn m_oTimeTypeIDColumn;
		private DataColumn m_oBillingRateColumn;
		private DataColumn m_oFixedBillingColumn;
		private DataColumn m_oPayRateColumn;
		private DataColumn m_oFixedPayColumn;
		private DataColumn m_oOdometerStartColumn;
		private DataColumn m_oOdometerStopColumn;
		private DataColumn m_oMileageColumn;
		private DataColumn m_oEmployeeCommentColumn;
		private DataColumn m_oManagerCommentColumn;

		/// <summary>
		/// Shared between the UI thread and the worker thread started in Init. The UI side reads
		/// its arrays only after the matching loaded flag reports true.
		/// </summary>
		private AsyncLoad m_oData;
		/// <summary>
		/// False until the timer tick has copied the loaded projects, types and status items into
		/// the combo styles. It then switches the tick to its second phase, which only waits for
		/// the worker thread to finish.
		/// </summary>
		private bool m_fAssignedProjects;
		/// <summary>
		/// Holds TimecardColumnEnum.Employee when Init receives a null employee ID, so the Employee
		/// column shows no matter which schema is picked. Otherwise it keeps its default value.
		/// </summary>
		private TimecardColumnEnum m_iInherentColumnMask;
		/// <summary>
		/// Maps each key returned by Insert in Save(transaction) to the added row that produced it.
		/// AcceptChanges then writes those keys into the ItemID column and empties the table.
		/// </summary>
		private Hashtable m_oRowsHashedByKeyOfNewlyInsertedItem = new Hashtable();

		/// <summary>
		/// Fires when the grid first becomes dirty.
		/// </summary>
		public event System.EventHandler DirtyRaised;

		// Methods

		public override void SetPermission(ReadWriteCreateDeleteEnum permission)
		{
			base.SetPermission(permission);
		} // method

		/// <summary>
		/// Creates instance of ctlTimeBase
		/// </summary>
		public ctlTimeBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Set up the alternating row color.
			AlternatingBackColor = Color.LemonChiffon;
		} // constructor

		/// <summary>
		/// Adapter with the DataRowChangeEventHandler signature, so MaybeRaiseDirty can be attached
		/// to Table.RowDeleted.
		/// </summary>
		protected void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		} // method

		/// <summary>
		/// Adapter with the EventHandler signature, so MaybeRaiseDirty can be attached to each
		/// column style's BeganEdit.
		/// </summary>
		protected void MaybeRaiseDirty(object sender, System.EventArgs e)
		{
			MaybeRaiseDirty();
		} // method

		/// <summary>
		/// DirtyRaised fires only on the change from clean to dirty, and it fires before Dirty is
		/// set to true. Later calls do nothing until Requery or AcceptChanges reset Dirty.
		/// </summary>
		protected void MaybeRaiseDirty()
		{
			if (Dirty == false)
			{
				if (this.DirtyRaised != null)
				{
					DirtyRaised(this, new System.EventArgs());
				}
				Dirty = true;
			} // if
		} // method

		/// <summary>
		/// Changes the schema from code and rebuilds the columns. Unlike a user selection in
		/// ctlSchema_SelectionChangeCommitted, this does not raise SchemaChanged.
		/// </summary>
		public void SetSchema(int schemaID)
		{
			ctlSchema.SelectedInt = schemaID;
			RepaintColumns();
		} // method

		/// <summary>
		/// Must run once before the grid is used. The order in which it adds columns must match the
		/// value order in GetColumnValuesFromObject, because Requery adds rows as positional object
		/// arrays.
		/// </summary>
		public void Init(QuaroTo.Global global, WellaRia.SelectPersonOptionEnum employeeColumnOptionMask, NullableInt employeeID)
		{
			// The control stays disabled until tmrAreProjectsLoaded_Tick has filled the combo
			// columns from the background load.
			this.Enabled = false;
			if (employeeID.IsNull)
			{
				m_iInherentColumnMask = TimecardColumnEnum.Employee;
			} // if
			m_oGlobal = global;

			// Any amendment to a time schema anywhere calls the three-argument RepaintColumns.
			// That overload repaints only when the amended schema is the selected one.
			m_oGlobal.Syncs.TimeSchemaSync.Subscribe(false, new RequerySyncDelegate(this.RepaintColumns));
			ctlSchema.Init(global);
			ctlSchema.Requery();

			// ItemID holds the record key. Added rows have no real key until AcceptChanges writes
			// in the value returned by Insert.
			m_oItemIDColumn = Columns.Add("ItemID", (new object()).GetType());

			// One shared handler, so starting an edit in any column style marks the grid dirty.
			EventHandler oDirtyHandler = new System.EventHandler(this.MaybeRaiseDirty);

			m_oEmployeeColumnStyle = new DataGridPersonColumnStyle("Employee", "Employee");
			m_oEmployeeColumnStyle.Init(m_oGlobal, employeeColumnOptionMask);
			m_oEmployeeColumnStyle.BeganEdit += oDirtyHandler;
			// The column's MappingName comes from the style, which ties each style to its data
			// column when RepaintColumns adds the styles.
			m_oEmployeeIDColumn = Columns.Add(m_oEmployeeColumnStyle.MappingName, typeof(NullableInt));
			m_oEmployeeIDColumn.AllowDBNull = false;
			// NullableInt.Null is a value, not DBNull, so AllowDBNull false still holds for a new
			// row. ValidateRow then rejects the row unless a real employee is chosen.
			m_oEmployeeIDColumn.DefaultValue = NullableInt.Null;

			m_oDateColumnStyle = new DataGridDateTimeColumnStyle("Date", false);
			m_oDateColumnStyle.ClipTime = true;
			m_oDateColumnStyle.BeganEdit += oDirtyHandler;
			m_oDateColumn = Columns.Add(m_oDateColumnStyle.MappingName, typeof(System.DateTime));
			m_oDateColumn.AllowDBNull = false;
			// Only the date part is shown here (ClipTime). ValidateRow overwrites this default
			// with the last changed row's date.
			m_oDateColumn.DefaultValue = System.DateTime.Today;

			m_oHoursColumnStyle = new DataGridHoursColumnStyle("Hours");
			m_oHoursColumnStyle.BeganEdit += oDirtyHandler;
			// Despite its name, this column holds a count of seconds. CalcValues adds it with
			// AddSeconds, and GetColumnValuesFromObject fills it from item.Seconds.
			m_oHoursColumn = Columns.Add(m_oHoursColumnStyle.MappingName, typeof(Int32));
			m_oHoursColumn.AllowDBNull = false;
			m_oHoursColumn.DefaultValue = 0;

			m_oInColumnStyle = new DataGridDateTimeColumnStyle("In", false);
			// Custom format of weekday name, the culture's short date, then 24-hour time, so
			// entries that cross midnight can be told apart.
			m_oInColumnStyle.CustomFormat = "ddd " + CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm";
			m_oInColumnStyle.Format = DateTimePickerFormat.Custom;
			m_oInColumnStyle.ClipTime = false;
			m_oInColumnStyle.SetXLongWidth();
			m_oInColumnStyle.BeganEdit += oDirtyHandler;
			m_oInColumn = Columns.Add(m_oInColumnStyle.MappingName, typeof(System.DateTime));
			m_oInColumn.AllowDBNull = false;
			m_oInColumn.DefaultValue = System.DateTime.Today;

			m_oOutColumnStyle = new DataGridDateTimeColumnStyle("Out", true);
			m_oOutColumnStyle.CustomFormat = "ddd " + DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " HH:mm";
			m_oOutColumnStyle.Format = DateTimePickerFormat.Custom;
			m_oOutColumnStyle.NullText = "<To Be Determined>";
			m_oOutColumnStyle.ClipTime = false;
			m_oOutColumnStyle.SetXLongWidth();
			m_oOutColumnStyle.BeganEdit += oDirtyHandler;
			// Out is a NullableDate. Its null value means no end time yet, is shown as "<To Be
			// Determined>", and gives zero seconds in CalcValues and FillItemFromRow.
			m_oOutColumn = Columns.Add(m_oOutColumnStyle.MappingName, typeof(NullableDate));
			m_oOutColumn.AllowDBNull = false;
			m_oOutColumn.DefaultValue = NullableDate.Null;

			m_oProjectIDColumnStyle = new DataGridComboColumnStyle("ProjectID", global.CompanySettings.ProjectLabel);
			m_oProjectIDColumnStyle.NullText = "<None>";
			m_oProjectIDColumnStyle.AddItem("<None>");
			m_oProjectIDColumnStyle.BeganEdit += oDirtyHandler;
			m_oProjectIDColumn = Columns.Add(m_oProjectIDColumnStyle.MappingName, typeof(object));
			// The only data column that accepts DBNull. The "<None>" combo item and NullText let a
			// row carry no project.
			m_oProjectIDColumn.AllowDBNull = true;

			m_oTimeTypeIDStyle = new DataGridComboColumnStyle("TypeID", "Type");
			m_oTimeTypeIDStyle.BeganEdit += oDirtyHandler;
			// This column has no default until tmrAreProjectsLoaded_Tick sets it to the first
			// loaded time type.
			m_oTimeTypeIDColumn = Columns.Add(m_oTimeTypeIDStyle.MappingName, typeof(Int32));
			m_oTimeTypeIDColumn.AllowDBNull = false;

			m_oBillingRateColumnStyle = new DataGridNUDColumnStyle("Billing Rate");
			m_oBillingRateColumnStyle.DecimalPlaces = 4;
			m_oBillingRateColumnStyle.BeganEdit += oDirtyHandler;
			m_oBillingRateColumnStyle.SetLongWidth();
			m_oBillingRateColumn = Columns.Add(m_oBillingRateColumnStyle.MappingName, typeof(Decimal));
			m_oBillingRateColumn.AllowDBNull = false;
			m_oBillingRateColumn.DefaultValue = 0;

			m_oFixedBillingColumnStyle = new DataGridNUDColumnStyle("Fixed Billing");
			m_oFixedBillingColumnStyle.DecimalPlaces = 4;
			m_oFixedBillingColumnStyle.BeganEdit += oDirtyHandler;
			m_oFixedBillingColumnStyle.SetLongWidth();
			m_oFixedBillingColumn = Columns.Add(m_oFixedBillingColumnStyle.MappingName, typeof(Decimal));
			m_oFixedBillingColumn.AllowDBNull = false;
			m_oFixedBillingColumn.DefaultValue = 0;

			m_oPayRateColumnStyle = new DataGridNUDColumnStyle("Pay Rate");
			m_oPayRateColumnStyle.DecimalPlaces = 4;
			m_oPayRateColumnStyle.BeganEdit += oDirtyHandler;
			m_oPayRateColumnStyle.SetLongWidth();
			m_oPayRateColumn = Columns.Add(m_oPayRateColumnStyle.MappingName, typeof(Decimal));
			m_oPayRateColumn.AllowDBNull = false;
			m_oPayRateColumn.DefaultValue = 0;

			m_oFixedPayColumnStyle = new DataGridNUDColumnStyle("Fixed Pay");
			m_oFixedPayColumnStyle.DecimalPlaces = 4;
			m_oFixedPayColumnStyle.BeganEdit += oDirtyHandler;
			m_oFixedPayColumnStyle.SetLongWidth();
			m_oFixedPayColumn = Columns.Add(m_oFixedPayColumnStyle.MappingName, typeof(Decimal));
			m_oFixedPayColumn.AllowDBNull = false;
			m_oFixedPayColumn.DefaultValue = 0;

			m_oOdometerStartColumnStyle = new DataGridNUDColumnStyle("Odometer Start");
			m_oOdometerStartColumnStyle.DecimalPlaces = 0;
			m_oOdometerStartColumnStyle.BeganEdit += oDirtyHandler;
			m_oOdometerStartColumnStyle.SetLongWidth();
			m_oOdometerStartColumn = Columns.Add(m_oOdometerStartColumnStyle.MappingName, typeof(Int32));
			m_oOdometerStartColumn.AllowDBNull = false;
			m_oOdometerStartColumn.DefaultValue = 0;

			m_oOdometerStopColumnStyle = new DataGridNUDColumnStyle("Odometer Stop");
			m_oOdometerStopColumnStyle.DecimalPlaces = 0;
			m_oOdometerStopColumnStyle.BeganEdit += oDirtyHandler;
			m_oOdometerStopColumnStyle.SetLongWidth();
			m_oOdometerStopColumn = Columns.Add(m_oOdometerStopColumnStyle.MappingName, typeof(Int32));
			m_oOdometerStopColumn.AllowDBNull = false;
			m_oOdometerStopColumn.DefaultValue = 0;

			m_oMileageColumnStyle = new DataGridNUDColumnStyle("Mileage");
			m_oMileageColumnStyle.DecimalPlaces = 0;
			m_oMileageColumnStyle.BeganEdit += oDirtyHandler;
			m_oMileageColumn = Columns.Add(m_oMileageColumnStyle.MappingName, typeof(Int32));
			m_oMileageColumn.AllowDBNull = false;
			m_oMileageColumn.DefaultValue = 0;

			m_oEmployeeCommentColumnStyle = new DataGridTextBoxColumnStyle("Employee Comment");
			m_oEmployeeCommentColumnStyle.BeganEdit += oDirtyHandler;
			m_oEmployeeCommentColumn = Columns.Add(m_oEmployeeCommentColumnStyle.MappingName, typeof(string));
			m_oEmployeeCommentColumn.AllowDBNull = false;
			m_oEmployeeCommentColumn.DefaultValue = "";

			m_oStatusColumnStyle = new DataGridComboColumnStyle("Status");
			m_oStatusColumnStyle.BeganEdit +=oDirtyHandler;
			m_oStatusIDColumn = Columns.Add(m_oStatusColumnStyle.MappingName, typeof(Int32));
			m_oStatusIDColumn.AllowDBNull = false;
			// Provisional default only: RepaintColumns switches it between Approved and Updated
			// depending on whether the schema shows the Status column.
			m_oStatusIDColumn.DefaultValue = EmployeeTimeStatusEnum.Approved;

			m_oManagerCommentColumnStyle = new DataGridTextBoxColumnStyle("Manager Comment");
			m_oManagerCommentColumnStyle.BeganEdit += oDirtyHandler;
			m_oManagerCommentColumn = Columns.Add(m_oManagerCommentColumnStyle.MappingName, typeof(string));
			m_oManagerCommentColumn.AllowDBNull = false;
			m_oManagerCommentColumn.DefaultValue = "";

			// The worker fills m_oData on its own thread. Nothing here waits for it; the timer
			// polls its flags instead.
			m_oData = new AsyncLoad(m_oGlobal, employeeID);
			m_oWorkerThread = new System.Threading.Thread(new System.Threading.ThreadStart(m_oData.Work));
			m_oWorkerThread.Start();

			// Starts polling every 250 ms, as set in InitializeComponent.
			tmrAreProjectsLoaded.Start();
		} // method

		/// <summary>
		/// Runs on the UI thread, in two phases. While m_fAssignedProjects is false, it waits for
		/// ProjectsLoaded, fills the combos, enables the control and slows to 2500 ms. After that,
		/// it waits for employee rates and for the worker to reach Stopped, then stops the timer
		/// and drops the thread reference.
		/// </summary>
		private void tmrAreProjectsLoaded_Tick(object sender, System.EventArgs e)
		{
			Debug.AssertIfNull(m_oData, "m_oData");
			// Worker failures are stored in m_oData.Exception and rethrown here, so they surface
			// on the UI thread. The timer is stopped first so the exception is not thrown again on
			// every tick.
			if (m_oData.Exception != null)
			{
				tmrAreProjectsLoaded.Stop();
				throw new ApplicationException("Exception occurred while asynchronously retrieving rate information.", m_oData.Exception);
			} // if

			if (m_fAssignedProjects)
			{
				if (m_oData.EmployeeRatesLoaded == true && m_oWorkerThread != null && m_oWorkerThread.ThreadState == System.Threading.ThreadState.Stopped)
				{
					tmrAreProjectsLoaded.Stop();
					m_oWorkerThread = null;
				} // if
			}
			else
			{
				// WorkUnsafe sets ProjectsLoaded last, so by this point types, status items, both
				// project lists and the employee rate table are all assigned.
				if (m_oData.ProjectsLoaded == true)
				{
					Debug.AssertIfNull(m_oData.Types, "m_oData.Types");
					Debug.AssertIfNull(m_oData.StatusItems, "m_oData.StatusItems");
					Debug.AssertIfNull(m_oData.ActiveProjects, "m_oData.ActiveProjects");
					Debug.AssertIfNull(m_oData.InactiveProjects, "m_oData.InactiveProjects");

					// Set before the combos are filled, so later ticks take the second branch even
					// if filling the combos throws.
					m_fAssignedProjects = true;

					// With no time types loaded, the type column keeps no default value.
					if (m_oData.Types.Length > 0)
					{
						m_oTimeTypeIDColumn.DefaultValue = m_oData.Types[0].TypeID;
					} // if

					// Then populate the combos on the grid styles.
					m_oTimeTypeIDStyle.AddItems(m_oData.Types);
					// Lets the combo reload its items through RequeryTimeTypes.
					m_oTimeTypeIDStyle.EnableRequery(new WelleFen.VoidDelegate(this.RequeryTimeTypes), typeof(TimeTypeSelect));
					
					m_oStatusColumnStyle.AddItems(m_oData.StatusItems);
					m_oProjectIDColumnStyle.AddItems(m_oData.ActiveProjects);
					m_oProjectIDColumnStyle.AddInactiveItems(m_oData.InactiveProjects);
					m_oProjectIDColumnStyle.EnableRequery(new WelleFen.VoidDelegate(this.RequeryProjects), typeof(ProjectSelect));

					// Slow down the ticker a bit.
					tmrAreProjectsLoaded.Interval = 2500;

					this.Enabled = true;
				} // if
			} // if
		} // method

		/// <summary>
		/// Reloads both project lists on one connection, then replaces the combo items. The clear
		/// comes after the queries, so a failing query leaves the old items in place.
		/// </summary>
		private void RequeryProjects()
		{
			ProjectSelect[] oActiveProjects;
			ProjectSelect[] oInactiveProjects;
			using(SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				oActiveProjects = Projects.List(openConnection, ProjectFilter.ActiveOnly);
				oInactiveProjects = Projects.List(openConnection, ProjectFilter.Inactive);
			} // using
			m_oProjectIDColumnStyle.Clear();
			m_oProjectIDColumnStyle.AddItems(oActiveProjects);
			m_oProjectIDColumnStyle.AddInactiveItems(oInactiveProjects);			
		} // method

		/// <summary>
		/// Same pattern as RequeryProjects: fetch the types first, then clear and refill the type
		/// combo.
		/// </summary>
		private void RequeryTimeTypes()
		{
			TimeTypeSelect[] oTypes;
			using(SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				oTypes = TimeTypes.List(openConnection);
			} // using
			m_oTimeTypeIDStyle.Clear();
			m_oTimeTypeIDStyle.AddItems(oTypes);
		} // method

		[Browsable(false), ReadOnly(true)]
		public int SchemaID
		{
			get {return ctlSchema.SelectedInt;}
		} // property SchemaID

		private void ctlSchema_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			RepaintColumns();
			OnSchemaChanged(new System.EventArgs());
		} // event

		public event EventHandler SchemaChanged;
		protected virtual void OnSchemaChanged(EventArgs e)
		{
			if (this.SchemaChanged != null)
			{
				SchemaChanged(this, e);
			}
		}

		/// <summary>
		/// Clears the table, rebuilds the columns and loads three entries from CreateRandomEntry,
		/// then makes the grid read-only.
		/// </summary>
		protected virtual void Requery()
		{
			Table.Clear();
			RepaintColumns();

			ArrayList oEntries = new ArrayList();
			oEntries.Add(this.CreateRandomEntry(0));
			oEntries.Add(this.CreateRandomEntry(1));
			oEntries.Add(this.CreateRandomEntry(2));

			using(SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				EmployeeTimes.ListStatusItems(openConnection);
			}

			Requery((EmployeeTimeSelect[]) oEntries.ToArray(typeof(EmployeeTimeSelect)));
			dataGrid1.ReadOnly = true;
		} // method

		/// <summary>
		/// Builds an entry from its offset alone. For offset 2: In is today at 08:00 plus 50 hours,
		/// which is 10:00 two days later. Seconds is 3 × 3600 = 10800, ItemID is 2 and the status
		/// is Approved.
		/// </summary>
		private EmployeeTimeSelect CreateRandomEntry(int offset)
		{
			System.DateTime oIn = System.DateTime.Today;
			oIn = new System.DateTime(oIn.Year, oIn.Month, oIn.Day, 8, 0, 0);
			oIn = oIn.AddHours(25 * offset);

			EmployeeTimeSelect oEntry = new EmployeeTimeSelect();
			oEntry.ItemID = offset;
			oEntry.In = oIn;
			oEntry.Seconds = (offset + 1) * 3600;
			oEntry.StatusID = EmployeeTimeStatusEnum.Approved;

			return oEntry;
		} // method

		/// <summary>
		/// Loads rows without running the table handlers. Validation, recalculation, rate lookup
		/// and dirty tracking are detached while rows are added, then Dirty is cleared and the
		/// handlers are attached again. A null array just leaves the table as it was.
		/// </summary>
		public void Requery(EmployeeTimeSelect[] oEntries)
		{
			// Removing the handlers first also stops them being attached twice when Requery runs
			// more than once, because the matching += calls follow at the end.
			Table.RowDeleted -= new DataRowChangeEventHandler(this.MaybeRaiseDirty);
			Table.RowChanging -= new DataRowChangeEventHandler(this.ValidateRow);
			Table.RowChanged -= new DataRowChangeEventHandler(this.CalcValues);
			Table.ColumnChanged -= new DataColumnChangeEventHandler(this.SetRate);

			Unbind();
			if (oEntries != null)
			{
				foreach(EmployeeTimeSelect oEntry in oEntries)
				{
					Object[] oRowContents = this.GetColumnValuesFromObject(NullableInt.Int(oEntry.ItemID), oEntry);
					Table.Rows.Add(oRowContents);
				}
			}
			Bind();

			Dirty = false;
			Table.RowDeleted += new DataRowChangeEventHandler(this.MaybeRaiseDirty);
			Table.RowChanging += new DataRowChangeEventHandler(this.ValidateRow);
			Table.RowChanged += new DataRowChangeEventHandler(this.CalcValues);
			Table.ColumnChanged += new DataColumnChangeEventHandler(this.SetRate);
		} // method

		/// <summary>
		/// Raises an exception if no employee is selected on a changed or added row.
		/// </summary>
		private void ValidateRow(object sender, DataRowChangeEventArgs e)
		{
			// Throwing from RowChanging lets the exception escape the change, so a row without an
			// employee is refused on add or edit. The Proposed version is read because the new
			// value is not yet current at this point.
			if (e.Action == DataRowAction.Change || e.Action == DataRowAction.Add)
			{
				NullableInt employeeID = (NullableInt) e.Row[m_oEmployeeIDColumn, DataRowVersion.Proposed];
				if (employeeID.IsNull == true)
				{
					throw new FriendlyException("An employee must be selected.");
				} // if
			} // if

			if (e.Action == DataRowAction.Change)
			{
				// Remember the last date and in time as defaults for new rows.
				m_oDateColumn.DefaultValue = e.Row[m_oDateColumn];
				// After a changed row, the date and in values become the column defaults, so the
				// next new row starts from the last entry edited.
				m_oInColumn.DefaultValue = e.Row[m_oInColumn];
			} // if

			this.MaybeRaiseDirty();
		} // method

		/// <summary>
		/// Derives the hidden fields from the visible ones after each add or change. It detaches
		/// itself for the duration, because writing to e.Row raises RowChanged again and would
		/// recurse. The finally block always attaches it again.
		/// </summary>
		private void CalcValues(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Change || e.Action == DataRowAction.Add)
			{
				Table.RowChanged -= new DataRowChangeEventHandler(this.CalcValues);
				try
				{
					// Calculate hours, date and in fields.
					if ((m_iColumns & TimecardColumnEnum.Hours) != 0)
					{
						// Hours mode: In is the Date value. Out is Date plus the stored seconds,
						// or null when they are zero. For example, a date at midnight with 7200
						// gives Out at 02:00.
						int iHours = (int) e.Row[m_oHoursColumn];
						System.DateTime oIn = (System.DateTime) e.Row[m_oDateColumn];
						e.Row[m_oInColumn] = oIn;
						e.Row[m_oOutColumn] = (iHours == 0) ? NullableDate.Null : NullableDate.Date2(oIn.AddSeconds(iHours));
					}
					else
					{
						// In/Out mode: Date is In with the time stripped, and the seconds field is
						// Out minus In. For example, In 09:00 and Out 17:30 store 30600, and a
						// null Out stores 0.
						System.DateTime oIn = (System.DateTime) e.Row[m_oInColumn];
						e.Row[m_oDateColumn] = oIn.Date;
						NullableDate oOut = (NullableDate) e.Row[m_oOutColumn];
						int iHours;
						if (oOut.IsNull == true)
						{
							iHours = 0;
						}
						else
						{
							iHours = (int) (oOut.Date.Subtract(oIn).TotalSeconds);
						} // if
						e.Row[m_oHoursColumn] = iHours;
					} // if
					
					// Calculate mileage field.
					if ((m_iColumns & TimecardColumnEnum.Odometer) != 0)
					{
						// Odometer mode: mileage is stop minus start, so 1200 and 1350 give 150.
						int iOdometerStart = (int) e.Row[m_oOdometerStartColumn];
						int iOdometerStop = (int) e.Row[m_oOdometerStopColumn];
						e.Row[m_oMileageColumn] = iOdometerStop - iOdometerStart;
					}
					else
					{
						// Mileage-only mode stores the mileage as start 0 and stop equal to the
						// mileage. Stop minus start then still equals the mileage in
						// GetColumnValuesFromObject.
						e.Row[m_oOdometerStartColumn] = 0;
						e.Row[m_oOdometerStopColumn] = e.Row[m_oMileageColumn];
					} // if
				}
				finally
				{
					Table.RowChanged += new DataRowChangeEventHandler(this.CalcValues);
				} // finally
			} // if
		} // method

		/// <summary>
		/// Turns one entry into a row array in exactly the column order created by Init. Both Date
		/// and In get item.In, Out is In plus Seconds (null when Seconds is 0), and Mileage is
		/// OdometerStop minus OdometerStart.
		/// </summary>
		protected Object[] GetColumnValuesFromObject(NullableInt itemID, EmployeeTime item)
		{
			ArrayList alRowContents = new ArrayList();
			alRowContents.Add(itemID.Value);
			alRowContents.Add(NullableInt.Int(item.EmployeeID));
			alRowContents.Add(item.In);
			alRowContents.Add(item.Seconds);
			alRowContents.Add(item.In);
			alRowContents.Add((item.Seconds == 0) ? NullableDate.Null : NullableDate.Date2(item.In.AddSeconds(item.Seconds)));
			alRowContents.Add(item.ProjectID.Value);
			alRowContents.Add(item.TypeID);
			alRowContents.Add(item.BillingRate);
			alRowContents.Add(item.FixedBilling);
			alRowContents.Add(item.PayRate);
			alRowContents.Add(item.FixedPay);
			alRowContents.Add(item.OdometerStart);
			alRowContents.Add(item.OdometerStop);
			alRowContents.Add(item.OdometerStop - item.OdometerStart);
			alRowContents.Add(item.EmployeeComment);
			alRowContents.Add(item.StatusID);
			alRowContents.Add(item.ManagerComment);
			return alRowContents.ToArray();
		} // method

		/// <summary>
		/// Reverse of GetColumnValuesFromObject for the given row version. Save passes Original for
		/// deleted rows and Current for the others. The schema mask decides which fields are the
		/// source of Seconds and of the odometer values.
		/// </summary>
		private void FillItemFromRow(SqlConnection openConnection, SqlTransaction transaction, EmployeeTime item, DataRow row, DataRowVersion version)
		{
			item.EmployeeID = ((NullableInt) row[m_oEmployeeIDColumn, version]).ID;
			item.In = (System.DateTime) row[m_oInColumn, version];
			// Hours mode takes the seconds straight from the Hours column. Otherwise they are
			// derived from Out minus In, matching CalcValues.
			if ((m_iColumns & TimecardColumnEnum.Hours) != 0)
			{
				item.Seconds = (int) row[m_oHoursColumn, version];
			}
			else
			{
				NullableDate oOut = (NullableDate) row[m_oOutColumn, version];
				item.Seconds = oOut.IsNull ? 0 : (int) (oOut.Date - item.In).TotalSeconds;
			} // if

			item.BillingRate = (decimal) row[m_oBillingRateColumn, version];
			item.FixedBilling = (decimal) row[m_oFixedBillingColumn, version];
			item.PayRate = (decimal) row[m_oPayRateColumn, version];
			item.FixedPay = (decimal) row[m_oFixedPayColumn, version];
			item.TypeID = (int) row[m_oTimeTypeIDColumn, version];
			item.ProjectID = new NullableInt(row[m_oProjectIDColumn, version]);
			if ((m_iColumns & TimecardColumnEnum.Odometer) != 0)
			{
				item.OdometerStart = (int) row[m_oOdometerStartColumn, version];
				item.OdometerStop = (int) row[m_oOdometerStopColumn, version];
			}
			else
			{
				// Without odometer columns, the mileage is saved as a stop reading with start 0,
				// the same shape CalcValues produces.
				item.OdometerStart = 0;
				item.OdometerStop = (int) row[m_oMileageColumn, version];
			} // if

			item.EmployeeComment = (string) row[m_oEmployeeCommentColumn, version];
			item.StatusID = (EmployeeTimeStatusEnum) row[m_oStatusIDColumn, version];
			item.ManagerComment = (string) row[m_oManagerCommentColumn, version];
		} // method

		/// <summary>
		/// Callback for the time-schema sync. Only an Amended notice for the schema currently
		/// selected triggers a rebuild; other schemas and other reasons are ignored.
		/// </summary>
		private void RepaintColumns(object sender, RequeryReasonEnum reason, IListItem item)
		{
			if (reason == RequeryReasonEnum.Amended && item.Key == ctlSchema.SelectedInt)
			{
				RepaintColumns();
			} // if
		} // method

		/// <summary>
		/// Rebuilds the visible column styles from the schema mask. SelectedSchema must be a
		/// TimeSchema, because it is cast directly. The mask also drives CalcValues and
		/// FillItemFromRow, so changing it changes how rows are calculated and saved.
		/// </summary>
		protected void RepaintColumns()
		{
			m_iColumns = (TimecardColumnEnum) (((TimeSchema) ctlSchema.SelectedSchema).ColumnMask | m_iInherentColumnMask);

			// Move focus off the grid if it has it.
			if (dataGrid1.Focused == true)
			{
				// Moves focus to the schema button when the grid has it, so the edit control isn't
				// left open while its style is removed.
				btnSchemas.Focus();
			} // if

			// Reset the table's styles.
			if (ColumnStyles.Count > 0)
			{
				// Commits any pending cell edit before the styles it belongs to are cleared.
				EndCurrentEdit();
			} // if

			ColumnStyles.Clear();


			// Shortcircut through the selected schema and add the appropiate column styles.
			if ((m_iColumns & TimecardColumnEnum.Employee) != 0)
			{
				// Styles are added in a fixed order, so the column order on screen never changes
				// between schemas.
				ColumnStyles.Add(m_oEmployeeColumnStyle);
			} // if

			// Hours mode shows Date and Hours, and every other mode shows In and Out. Exactly one
			// of the two pairs is always visible.
			if ((m_iColumns & TimecardColumnEnum.Hours) != 0)
			{
				ColumnStyles.Add(m_oDateColumnStyle);
				ColumnStyles.Add(m_oHoursColumnStyle);
			}
			else
			{
				ColumnStyles.Add(m_oInColumnStyle);			
				ColumnStyles.Add(m_oOutColumnStyle);
			} // if
			
			if ((m_iColumns & TimecardColumnEnum.Project) != 0)
			{
				ColumnStyles.Add(m_oProjectIDColumnStyle);
			} // if

			if ((m_iColumns & TimecardColumnEnum.Type) != 0)
			{
				ColumnStyles.Add(m_oTimeTypeIDStyle);
			} // if

			if ((m_iColumns & TimecardColumnEnum.BillingRate) != 0)
			{
				ColumnStyles.Add(m_oBillingRateColumnStyle);
			} // if

			if ((m_iColumns & TimecardColumnEnum.FixedBilling) != 0)
			{
				ColumnStyles.Add(m_oFixedBillingColumnStyle);
			} // if

			if ((m_iColumns & TimecardColumnEnum.PayRate) != 0)
			{
				ColumnStyles.Add(m_oPayRateColumnStyle);
			} // if

			if ((m_iColumns & TimecardColumnEnum.FixedPay) != 0)
			{
				ColumnStyles.Add(m_oFixedPayColumnStyle);
			} // if

			// Odometer takes priority: with both flags set, Start and Stop are shown and Mileage
			// is not.
			if ((m_iColumns & TimecardColumnEnum.Odometer) != 0)
			{
				ColumnStyles.Add(m_oOdometerStartColumnStyle);
				ColumnStyles.Add(m_oOdometerStopColumnStyle);
			}
			else if ((m_iColumns & TimecardColumnEnum.Mileage) != 0)
			{
				ColumnStyles.Add(m_oMileageColumnStyle);
			} // if

			if ((m_iColumns & TimecardColumnEnum.EmployeeComment) != 0)
			{
				ColumnStyles.Add(m_oEmployeeCommentColumnStyle);
			} // if

			// Manager-facing schemas show Status and Manager Comment, and new rows default to
			// Approved. In other schemas new rows default to Updated.
			if ((m_iColumns & TimecardColumnEnum.Status) != 0)
			{
				ColumnStyles.Add(m_oStatusColumnStyle);
				ColumnStyles.Add(m_oManagerCommentColumnStyle);
				m_oStatusIDColumn.DefaultValue = EmployeeTimeStatusEnum.Approved;
			}
			else
			{
				m_oStatusIDColumn.DefaultValue = EmployeeTimeStatusEnum.Updated;
			} // if

			// Resets the selection to the top-left cell when it is anywhere else, since the old
			// column index may no longer exist.
			DataGridCell oCell = dataGrid1.CurrentCell;
			if (oCell.ColumnNumber > 0 || oCell.RowNumber > 0)
			{
				dataGrid1.CurrentCell = new DataGridCell(0, 0);
			} // if
		} // method

		/// <summary>
		/// ColumnChanged handler that picks which of employee, project or type changed. It collects
		/// the other two from the row and passes all three to SetRateFromChangedEmployeeProject.
		/// Changes to any other column do nothing.
		/// </summary>
		private void SetRate(object sender, DataColumnChangeEventArgs e)
		{
			NullableInt oEmployeeID = null;
			NullableInt oProjectID = null;
			int iTypeID = 0;
			bool fNeedToStore = false;

			if (e.Column == m_oEmployeeIDColumn)
			{
				oEmployeeID = (NullableInt) e.ProposedValue;
				if (oEmployeeID.IsNull == true)
				{
					return;
				}

				// Set new employee's default typeid.
				Table.RowChanged -= new DataRowChangeEventHandler(this.CalcValues);
				// A new employee brings their default time type, looked up through
				// GetEmployeeRate, which may query the database. Writing the type column raises
				// ColumnChanged again, so this method re-enters for the type column before
				// continuing.
				EmployeeRate oRate = m_oData.GetEmployeeRate(oEmployeeID.ID);
				if (oRate != null)
				{
					e.Row[m_oTimeTypeIDColumn] = oRate.DefaultTimeTypeID;
				} // if
				Table.RowChanged -= new DataRowChangeEventHandler(this.CalcValues);
				Table.RowChanged += new DataRowChangeEventHandler(this.CalcValues);

				// Re-reads the type from the row so the rate lookup below uses the type just
				// assigned.
				oProjectID = new NullableInt(e.Row[m_oProjectIDColumn]);
				iTypeID = (int) e.Row[m_oTimeTypeIDColumn];
				fNeedToStore = true;
			}
			else if (e.Column == m_oProjectIDColumn)
			{
				oEmployeeID = (NullableInt) e.Row[m_oEmployeeIDColumn];
				oProjectID = new NullableInt(e.ProposedValue);
				iTypeID = (int) e.Row[m_oTimeTypeIDColumn];
				fNeedToStore = true;
			}
			else if (e.Column == m_oTimeTypeIDColumn)
			{
				oEmployeeID = (NullableInt) e.Row[m_oEmployeeIDColumn];
				oProjectID = new NullableInt(e.Row[m_oProjectIDColumn]);
				iTypeID = (int) e.ProposedValue;
				fNeedToStore = true;
			} // if

			if (fNeedToStore == true)
			{
				SetRateFromChangedEmployeeProject(oEmployeeID, oProjectID, iTypeID, e.Row);
			} // if
		} // method

		/// <summary>
		/// Works out pay and billing rates for the employee, project and type, and writes them into
		/// currentRow. When currentRow is null, they become the column defaults for new rows
		/// instead. A null employee does nothing, and only non-null results overwrite a value.
		/// </summary>
		protected void SetRateFromChangedEmployeeProject(NullableInt employeeID, NullableInt projectID, int typeID, DataRow currentRow)
		{
			if (employeeID.IsNull == true)
			{
				return;
			} // if

			// Both handlers are detached so the rate writes below don't recalculate or re-enter
			// the lookup. The finally block attaches them again.
			Table.RowChanged -= new DataRowChangeEventHandler(this.CalcValues);
			Table.ColumnChanged -= new DataColumnChangeEventHandler(this.SetRate);
			try
			{
				TimeTypeSelect oTimeType;
				// Type IDs missing from the combo give an empty TimeTypeSelect, rather than
				// failing.
				if (m_oTimeTypeIDStyle.Hash.Contains(typeID) == true)
				{
					oTimeType = (TimeTypeSelect) m_oTimeTypeIDStyle.Hash[typeID];
				}
				else
				{
					oTimeType = new TimeTypeSelect();
				} // if
			
				// Load the employee project to get the correct bill rate.
				EmployeeProjectSelect oEmployeeProject = null;
				// Once the worker has built the employee-project hash, it is used. Before that,
				// the row is read from the database, as of today.
				if (m_oData.EmployeeProjectRatesLoaded == true)
				{
					oEmployeeProject = m_oData.EmployeeProjectsHash.Get(employeeID.ID, projectID.ID);
				}
				else
				{
					using(SqlConnection openConnection = m_oGlobal.OpenConnection())
					{
						oEmployeeProject = EmployeeProjects.Select(openConnection, employeeID.ID, projectID.ID, System.DateTime.Today);
					}
				} // if

				// Load the project to get the proper rates.
				ProjectX oProject = null;
				// Once projects are loaded, the project comes from the combo's hash, and IDs not
				// found there leave it null. Before that, it is read from the database.
				if (m_oData.ProjectsLoaded == true)
				{
					if (m_oProjectIDColumnStyle.Hash.Contains(projectID.ID) == true)
					{
						oProject = (ProjectX) m_oProjectIDColumnStyle.Hash[projectID.ID];
					} // if
				}
				else
				{
					using(SqlConnection openConnection = m_oGlobal.OpenConnection())
					{
						oProject = Projects.Select(openConnection, projectID.ID);
					}
				} // if

				// Get the employee rate.
				EmployeeRate oEmployee = m_oData.GetEmployeeRate(employeeID.ID);

				// Determine the final rates, and store them in the row.
				NullableDecimal oPayRate;
				NullableDecimal oBillingRate;
				NullableDecimal oPayFixed;
				NullableDecimal oBillingFixed;
				// GetTimeCardRates combines the four sources into four nullable results. Any it
				// leaves null keep the row's current value.
				EmployeeTimes.GetTimeCardRates(oEmployee, oTimeType, oEmployeeProject, oProject, out oBillingRate, out oPayRate, out oBillingFixed, out oPayFixed);
				// True if any rate came back, which decides whether the grid repaints at the end.
				bool fRates = (oPayRate.IsNull == false || oBillingRate.IsNull == false || oPayFixed.IsNull == false || oBillingFixed.IsNull == false);
			
				if (oPayRate.IsNull == false)
				{
					if (currentRow == null)
					{
						m_oPayRateColumn.DefaultValue = oPayRate.Decimal;
					}
					else
					{
						currentRow[m_oPayRateColumn] = oPayRate.Decimal;
					} // if
				} // if

				if (oBillingRate.IsNull == false)
				{
					if (currentRow == null)
					{
						m_oBillingRateColumn.DefaultValue = oBillingRate.Decimal;
					}
					else
					{
						currentRow[m_oBillingRateColumn] = oBillingRate.Decimal;
					} // if
				} // if

				if (oPayFixed.IsNull == false)
				{
					if (currentRow == null)
					{
						m_oFixedPayColumn.DefaultValue = oPayFixed.Decimal;
					}
					else
					{
						currentRow[m_oFixedPayColumn] = oPayFixed.Decimal;
					} // if
				} // if

				if (oBillingFixed.IsNull == false)
				{
					if (currentRow == null)
					{
						m_oFixedBillingColumn.DefaultValue = oBillingFixed.Decimal;
					}
					else
					{
						currentRow[m_oFixedBillingColumn] = oBillingFixed.Decimal;
					} // if
				} // if
				if (fRates == true)
				{
					this.Refresh();
				} // if
			}
			finally
			{
				Table.RowChanged += new DataRowChangeEventHandler(this.CalcValues);
				Table.ColumnChanged += new DataColumnChangeEventHandler(this.SetRate);
			} // finally
		} // method

		/// <summary>
		/// Runs the whole save in one transaction. Rollback errors are swallowed so the original
		/// exception is the one rethrown. AcceptChanges runs only after a successful commit, so
		/// failed saves keep their pending rows.
		/// </summary>
		public void Save()
		{
			using(SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = openConnection.BeginTransaction();
				try
				{
					Save(transaction);
					transaction.Commit();
				}
				catch
				{
					try {transaction.Rollback();} catch{}
					throw;
				}
			}
			AcceptChanges();
		} // method

		/// <summary>
		/// Writes pending changes in a fixed order: deleted rows, then modified rows, then added
		/// rows. Keys for the added rows are kept for AcceptChanges. On failure it throws a
		/// FriendlyException when a SqlException is inside, otherwise an ApplicationException.
		/// SaveAlso runs inside the same transaction only after all rows succeed.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			// If there are any entries whose row status is delete, just delete them.
			// Normally, this would be handled by:
			//   dataAdapter.Update(myDataTable) 
			// however, someday we will call a stored proc and want some distinction between
			// deleting and editing.
			EmployeeTime oTimeCard = null;
			DataRow oRow = null;
			// Commits the cell being edited so its value is part of what gets saved.
			EndCurrentEdit();
			try
			{
				System.Data.DataRow[] selectedRows = Table.Select("", "", DataViewRowState.Deleted);
				if (selectedRows != null)
				{
					foreach(DataRow row in selectedRows)
					{
						oRow = row;
						oTimeCard = new EmployeeTime();
						// Deleted rows have no Current version, so the Original values are read.
						// The filled item is used only to describe the row in an error message.
						this.FillItemFromRow(null, transaction, oTimeCard, row, DataRowVersion.Original);
					
						int recordID = (int) row[m_oItemIDColumn, DataRowVersion.Original];
						EmployeeTimes.Delete(transaction, recordID);
					} // foreach
				} // if

				// If there are any entries whose row status is modified, update them.
				// Normally, this would be handled by:
				//   dataAdapter.Update(myDataTable) 
				// however, someday we will call a stored proc and want some distinction between
				// updating and inserting.
				oRow = null;
				// oRow was reset to null just before this, so a failure among updates or inserts
				// does not restore any row. Only a failing delete does.
				selectedRows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
				if (selectedRows != null)
				{
					foreach(DataRow row in selectedRows)
					{
						int recordID = (int) row[m_oItemIDColumn];
						oTimeCard = new EmployeeTime();
						this.FillItemFromRow(null, transaction, oTimeCard, row, DataRowVersion.Current);
						oTimeCard.Update(transaction, recordID);
					}
				} // if

				// Intercept the rows that have been added, and add this new one to the database, too.
				m_oRowsHashedByKeyOfNewlyInsertedItem.Clear();
				// The hash is cleared before the inserts, so it holds only keys from this save.
				selectedRows = Table.Select("", "", DataViewRowState.Added);
				if (selectedRows != null)
				{
					foreach(DataRow row in selectedRows)
					{
						oTimeCard = new EmployeeTime();
						this.FillItemFromRow(null, transaction, oTimeCard, row, DataRowVersion.Current);
						int generatedKey = oTimeCard.Insert(transaction);
						// The row keeps its placeholder ItemID for now. AcceptChanges writes the
						// generated key into it.
						m_oRowsHashedByKeyOfNewlyInsertedItem[generatedKey] = row;
					}
				} // if
			}
			catch (Exception e)
			{
				string strMessage;
				// Extracts any SqlException nested in the exception, along with a message. The
				// exception type then picks FriendlyException (SQL error) or ApplicationException
				// below.
				SqlException oSqlException = WelleFen.Data.GetInnerSqlException(e, out strMessage);
				if (oSqlException != null)
				{
					strMessage = TALLETRAUtilities.GetFriendlySqlMessage(oSqlException);
				} // if

				if (oTimeCard != null)
				{
					if (oRow != null)
					{
						// Only a failing delete reaches this: the deleted row is restored to the
						// grid and the message says so.
						oRow.RejectChanges();
						strMessage = strMessage + " The timecard entry was resurrected.";
					} // if

					// Now tag the timecard that resulted in an error onto the end of the exception.
					string strFullName = WellaRia.People.GetFullNameFromPersonID(transaction, oTimeCard.EmployeeID);
					strMessage = strMessage + " (" + strFullName;
					// Adds the failing entry to the message. Without a date column it gives the
					// start and end times. Otherwise it gives the date and the hours as decimal
					// text, for example "on <date>,<hours>".
					if (m_oDateColumn == null)
					{
						strMessage = strMessage + " at " + oTimeCard.In.ToShortTimeString();
						if (oTimeCard.Seconds != 0)
						{
							strMessage = strMessage + " to " + oTimeCard.In.AddSeconds(oTimeCard.Seconds).ToShortTimeString();
						} // if
					}
					else
					{
						strMessage = strMessage + " on " + oTimeCard.In.ToShortDateString();
						if (oTimeCard.Seconds != 0)
						{
							strMessage = strMessage + "," + NullableDate.ConvertSecondsToHoursText(oTimeCard.Seconds, HoursDaysFormat.ShowDecimalHours);
						} // if
					} // if
					strMessage = strMessage + ")";
				} // if

				if (oSqlException == null)
				{
					throw new ApplicationException(strMessage, e);
				} // if
				throw new FriendlyException(strMessage);
			}
			// Subclasses add their own writes here, inside the same transaction as the rows.
			SaveAlso(transaction);
		} // method

		/// <summary>
		/// Implement this in your sub-class (if necessary) to store data beyond what ctlTimeBase will store.
		/// </summary>
		protected virtual void SaveAlso(System.Data.SqlClient.SqlTransaction transaction)
		{
		} // method

		/// <summary>
		/// Opens the schema editor. Any changes reach this control through the TimeSchemaSync
		/// subscription made in Init.
		/// </summary>
		private void btnSchemas_Click(object sender, System.EventArgs e)
		{
			using(frmTimeSchemas form = new frmTimeSchemas())
			{
				form.ShowDialog(this, m_oGlobal);
			}
		} // method

		/// <summary>
		/// Writes each generated key into its inserted row before calling base.AcceptChanges, so
		/// those writes are accepted with the rest. Then the hash is emptied and Dirty is cleared.
		/// </summary>
		public override void AcceptChanges()
		{
			foreach (int generatedKey in m_oRowsHashedByKeyOfNewlyInsertedItem.Keys)
			{
				DataRow insertedRow = (DataRow) m_oRowsHashedByKeyOfNewlyInsertedItem[generatedKey];
				insertedRow[m_oItemIDColumn] = generatedKey;
			} // foreach
			m_oRowsHashedByKeyOfNewlyInsertedItem.Clear();

			base.AcceptChanges();

			Dirty = false;
		} // method


		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The worker is aborted only while it is Running. A thread in any other state is left
			// alone.
			if (disposing)
			{
				if (m_oWorkerThread != null && m_oWorkerThread.ThreadState == System.Threading.ThreadState.Running)
				{
					m_oWorkerThread.Abort();
					m_oWorkerThread = null;
				} // if

				if (m_oGlobal != null)
				{
					// Removes the subscription made in Init, so the sync stops calling into this
					// disposed control.
					m_oGlobal.Syncs.TimeSchemaSync.Unsubscribe(new RequerySyncDelegate(this.RepaintColumns));
				} // if

				if(components != null)
				{
					components.Dispose();
				} // if
			} // if
			base.Dispose(disposing);
		} // method

		#region Windows Form Designer generated code
		/// <summary>
		/// Lays out the schema combo, the "..." button and the grid beneath them, and sets the load
		/// timer to 250 ms. The timer is not started here; Init starts it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ctlSchema = new SelriVel.ctlSelectTimeSchema();
			this.btnSchemas = new System.Windows.Forms.Button();
			this.tmrAreProjectsLoaded = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.AccessibleName = "DataGrid";
			this.dataGrid1.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
			this.dataGrid1.Location = new System.Drawing.Point(0, 32);
			this.dataGrid1.Size = new System.Drawing.Size(344, 264);
			this.dataGrid1.TabIndex = 130;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			this.lblTitle.Size = new System.Drawing.Size(80, 21);
			this.lblTitle.TabIndex = 100;
			this.lblTitle.Text = "Time Schema";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(0, 32);
			this.panel1.Size = new System.Drawing.Size(344, 264);
			this.panel1.TabIndex = 140;
			// 
			// ctlSchema
			// 
			this.ctlSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSchema.Location = new System.Drawing.Point(80, 0);
			this.ctlSchema.Name = "ctlSchema";
			this.ctlSchema.Size = new System.Drawing.Size(178, 21);
			this.ctlSchema.TabIndex = 110;
			this.ctlSchema.SelectionChangeCommitted += new System.EventHandler(this.ctlSchema_SelectionChangeCommitted);
			// 
			// btnSchemas
			// 
			this.btnSchemas.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSchemas.Location = new System.Drawing.Point(260, 0);
			this.btnSchemas.Name = "btnSchemas";
			this.btnSchemas.Size = new System.Drawing.Size(24, 24);
			this.btnSchemas.TabIndex = 120;
			this.btnSchemas.Text = "...";
			this.btnSchemas.Click += new System.EventHandler(this.btnSchemas_Click);
			// 
			// tmrAreProjectsLoaded
			// 
			this.tmrAreProjectsLoaded.Interval = 250;
			this.tmrAreProjectsLoaded.Tick += new System.EventHandler(this.tmrAreProjectsLoaded_Tick);
			// 
			// ctlTimeBase
			// 
			this.Caption = "Time Schema";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnSchemas,
																		  this.panel1,
																		  this.dataGrid1,
																		  this.lblTitle,
																		  this.ctlSchema});
			this.ControlsTop = 32;
			this.Name = "ctlTimeBase";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		} // method
		#endregion

		/// <summary>
		/// Loads lookup data on the worker thread. Each loaded flag and the Exception are read and
		/// written under lock(this). The public arrays and hashes are assigned before their flags
		/// are set, and the UI reads them only after seeing the flag.
		/// </summary>
		private class AsyncLoad
		{
			private bool m_fProjectsLoaded = false;
			private bool m_fEmployeeProjectRatesLoaded = false;
			private bool m_fEmployeeRatesLoaded = false;
			/// <summary>
			/// Assigned by WorkUnsafe before ProjectsLoaded is set, so readers must check that flag
			/// first.
			/// </summary>
			public ProjectSelect[] ActiveProjects;
			public ProjectSelect[] InactiveProjects;
			public EmployeeProjectsHash EmployeeProjectsHash = new EmployeeProjectsHash();
			public TimeTypeSelect[] Types;
			public Hashtable EmployeeRates;
			public IListItem[] StatusItems;
			/// <summary>
			/// Holds the first failure from WorkUnsafe. tmrAreProjectsLoaded_Tick checks it and
			/// rethrows it on the UI thread.
			/// </summary>
			private System.Exception m_oException;
			private NullableInt m_oEmployeeID = NullableInt.Null;
			private QuaroTo.Global m_oGlobal;

			public AsyncLoad(QuaroTo.Global global, NullableInt employeeID)
			{
				m_oGlobal = global;
				employeeID.CopyTo(m_oEmployeeID);
			} // constructor
			
			/// <summary>
			/// Thread entry point. It catches every exception into Exception, so none escapes the
			/// worker thread.
			/// </summary>
			public void Work()
			{
				// Under no circumstances may this function propagate an exception because the thread which holds it must report
				// the exception on the UI thread.
				try
				{
					WorkUnsafe();
				}
				catch(System.Exception ex)
				{
					Exception = ex;
				}
			} // method

			/// <summary>
			/// Returns the rate from the loaded table when possible. Otherwise it queries the
			/// database for today's rate. A fetched rate is cached only when the table is already
			/// loaded, so the table is never touched before the worker has assigned it.
			/// </summary>
			public EmployeeRate GetEmployeeRate(int employeeID)
			{
				EmployeeRate oRate = null;
				// The flag is read once under the lock, so both checks below see the same answer.
				bool ratesLoaded = this.EmployeeRatesLoaded;
				if (ratesLoaded == true && EmployeeRates.Contains(employeeID) == true)
				{
					oRate = (EmployeeRate) this.EmployeeRates[employeeID];
				}
				else
				{
					// Fail all the way over to the database.
					using (SqlConnection openConnection = this.m_oGlobal.OpenConnection())
					{
						oRate = WellaRia.EmployeeRates.Select(openConnection, NullableInt.Int(employeeID), NullableInt.Null, NullableInt.Null, System.DateTime.Today);
					}
					if (ratesLoaded == true && oRate != null)
					{
						this.EmployeeRates[employeeID] = oRate;
					} // if
				} // if
				return oRate;
			} // method

			/// <summary>
			/// Reads projects, types, status items and employee-project rows on one connection.
			/// Employee-project rows are those as of today for all employees when no employee ID
			/// was given, otherwise just that employee's. The connection is disposed before the
			/// hash is built. Employee rates are loaded on a second connection, and the flags are
			/// set in dependency order, with ProjectsLoaded last.
			/// </summary>
			public void WorkUnsafe()
			{
				bool fFoundAny;
				EmployeeProjectSelect[] oEmployeeProjects;

				SqlConnection openConnection = WelleFen.Data.OpenConnection(m_oGlobal.ConnectionString);
				try
				{
					ActiveProjects = Projects.List(openConnection, ProjectFilter.ActiveOnly);
					InactiveProjects = Projects.List(openConnection, ProjectFilter.Inactive);
					Types = TimeTypes.List(openConnection);
					StatusItems = EmployeeTimes.ListStatusItems(openConnection);
					if (m_oEmployeeID.IsNull == true)
					{
						oEmployeeProjects = EmployeeProjects.List(openConnection, EmployeeProjectFilter.AsOf(openConnection, TriState.True, System.DateTime.Today), out fFoundAny);
					}
					else
					{
						oEmployeeProjects = EmployeeProjects.List(openConnection, EmployeeProjectFilter.Employee(openConnection, m_oEmployeeID.ID, NullableDate.Today), out fFoundAny);
					} // if
				}
				finally
				{
					if (openConnection != null) {openConnection.Dispose();}
				}

				// EmployeeProjectRatesLoaded is set only after the hash is filled, because SetRate
				// reads the hash as soon as the flag is true.
				this.EmployeeProjectsHash.Add(oEmployeeProjects);
				EmployeeProjectRatesLoaded = true;

				using (SqlConnection oSqlConnection2 = WelleFen.Data.OpenConnection(m_oGlobal.ConnectionString))
				{
					EmployeeRates = WellaRia.EmployeeRates.Hash(oSqlConnection2, m_oEmployeeID);
				}
				EmployeeRatesLoaded = true;

				// Set last, so when the UI sees it, every other field has already been assigned.
				ProjectsLoaded = true;
			} // method
			
			/// <summary>
			/// Guarded by lock(this) because the worker writes it and the UI timer reads it.
			/// </summary>
			public System.Exception Exception
			{
				get {lock(this){return m_oException;}}
				set {lock(this){m_oException = value;}}
			} // property Exception

			public bool ProjectsLoaded
			{
				get {lock(this){return m_fProjectsLoaded;}}
				set {lock(this){m_fProjectsLoaded = value;}}
			} // property ProjectsLoaded

			public bool EmployeeRatesLoaded
			{
				get {lock(this){return m_fEmployeeRatesLoaded;}}
				set {lock(this){m_fEmployeeRatesLoaded = value;}}
			} // property EmployeeRatesLoaded

			public bool EmployeeProjectRatesLoaded
			{
				get {lock(this){return m_fEmployeeProjectRatesLoaded;}}
				set {lock(this){m_fEmployeeProjectRatesLoaded = value;}}
			} // property EmployeeProjectRatesLoaded

		} // class

		/// <summary>
		/// Two-level lookup of employee ID, then project ID, to an employee-project row, used by
		/// SetRateFromChangedEmployeeProject.
		/// </summary>
		private class EmployeeProjectsHash
		{
			private Hashtable m_oKeyedByEmployeeID = new Hashtable();

			// method - Add
			public void Add(EmployeeProjectSelect[] items)
			{
				foreach (EmployeeProjectSelect item in items)
				{
					this.Add(item);
				} // foreach
			} // method

			// method - Add
			public void Add(EmployeeProjectSelect item)
			{
				// The inner table for an employee is created on first use.
				Hashtable keyedByProjectID;
				if (this.m_oKeyedByEmployeeID.ContainsKey(item.EmployeeID) == true)
				{
					keyedByProjectID = (Hashtable) this.m_oKeyedByEmployeeID[item.EmployeeID];
				}
				else
				{
					keyedByProjectID = new Hashtable();
					this.m_oKeyedByEmployeeID[item.EmployeeID] = keyedByProjectID;
				} // if
				// A second row for the same employee and project replaces the first.
				keyedByProjectID[item.ProjectID] = item;
			} // method

			// method - Get
			public EmployeeProjectSelect Get(int employeeID, int projectID)
			{
				// Returns null when either the employee or the project key is missing, and never
				// throws for an unknown pair.
				if (m_oKeyedByEmployeeID.Contains(employeeID) == false)
				{
					return null;
				} // if
				Hashtable keyedByProjectID = (Hashtable) m_oKeyedByEmployeeID[employeeID];
				if (keyedByProjectID.Contains(projectID) == false)
				{
					return null;
				} // if
				return (EmployeeProjectSelect) keyedByProjectID[projectID];
			} // method
		} // class
	}  // class
} // namespace
