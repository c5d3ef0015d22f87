/*
 * Shows and edits a set of timecard entries in a data grid, then writes them to the database. Init
 * builds a fixed table of columns and their grid styles, then starts a worker thread (AsyncLoad)
 * that reads projects, time types, status items and rates. Two UI timers check that worker:
 * tmrAreProjectsLoaded fills the combo columns and enables the control, and tmrMassChange offers
 * to repeat a time type change across rows. The selected time schema's column mask decides which
 * styles RepaintColumns shows, and the same mask decides how CalcValues and FillItemFromRow turn
 * Date/Hours or In/Out values into seconds. Row and column change handlers are unhooked and
 * rehooked around every bulk or recursive write, so rows can be loaded, recalculated, accepted and
 * saved without running validation, rate lookups or dirty tracking again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.Serialization;

using WelleFen;
using Debug = WelleFen.Debug;
using QuaroTo;
using WellaRia;

using PrisaTia;
using SelriVel;

namespace ZaldeZo
{
	/// <summary>
	/// Base grid control for timecard entry. A subclass can override Requery to load real entries
	/// and SaveAlso to write extra data in the same transaction.
	/// </summary>
	public class ctlTimeBase : ctlAxGrid
	{
        /// <summary>
        /// Public flag that no method in this class reads or sets.
        /// </summary>
        public bool Changed = false;

		/// <summary>
		/// Set by Init and used by every database call, the schema sync subscription and the schema
		/// dialog, so Init must run before any of them.
		/// </summary>
		protected Global m_oGlobal = null;
        protected SelriVel.ctlSelectTimeSchema ctlSchema;
        protected System.Windows.Forms.Button btnSchemas;

        /// <summary>
        /// Polls the worker thread's progress: every 250 ms until projects are loaded, then every
        /// 2500 ms until employee rates are loaded.
        /// </summary>
        private System.Windows.Forms.Timer tmrAreProjectsLoaded;
        /// <summary>
        /// Started by ValidateRow after three identical time type changes in a row; its tick asks
        /// whether to apply the same change to every row.
        /// </summary>
        private System.Windows.Forms.Timer tmrMassChange;
        protected System.Windows.Forms.Label label2;

        /// <summary>
        /// Raised by MaybeRaiseDirty on the first change after a load or an accept, not on each
        /// change.
        /// </summary>
        public event System.EventHandler DirtyRaised;

        /// <summary>
        /// True from the first user change until Requery or AcceptChanges resets it, which limits
        /// DirtyRaised to one raise per clean period.
        /// </summary>
        public bool Dirty;

        public override void SetPermission(ReadWriteCreateDeleteEnum permission)
        {
            base.SetPermission(permission);
        }

        private System.ComponentModel.IContainer components = null;
        private Thread m_oWorkerThread = null;

        /// <summary>
        /// Last proposed and current time type IDs seen by ValidateRow; together they identify the
        /// change pair being counted toward a mass change.
        /// </summary>
        private int m_iLastProposedTimeTypeID = -1;
        private int m_iLastCurrentTimeTypeID = -1;
        /// <summary>
        /// Number of consecutive row edits that repeated the same old-to-new time type pair;
        /// reaching 3 starts tmrMassChange.
        /// </summary>
        private int m_iConsequTypeChange = 0;
        /// <summary>
        /// Gates tmrMassChange. It is false until the first Requery, and it is false while the
        /// mass-change prompt and its own edits run, so those edits cannot start another prompt.
        /// </summary>
        private bool m_fMassEditEnable = false;

        /// <summary>
        /// Style for the GMT+ offset column. RepaintColumns shows it only in In/Out mode when the
        /// schema asks for GMT hours.
        /// </summary>
        DataGridNUDColumnStyle m_oGMTColumnStyle;

        // DataGridStyles
        DataGridPersonColumnStyle m_oEmployeeColumnStyle;
        DataGridDateTimeColumnStyle m_oPPEColumnStyle;
        DataGridDateTimeColumnStyle m_oDateColumnStyle;
        DataGridHoursColumnStyle m_oHoursColumnStyle;
        DataGridDateTimeColumnStyle m_oInColumnStyle;
        DataGridDateTimeColumnStyle m_oOutColumnStyle;
        DataGridComboColumnStyle m_oProjectIDColumnStyle;
        DataGridNUDColumnStyle m_oPayRateColumnStyle;
        DataGridNUDColumnStyle m_oFixedPayColumnStyle;
        DataGridNUDColumnStyle m_oBillingRateColumnStyle;
        DataGridNUDColumnStyle m_oFixedBillingColumnStyle;
        DataGridComboColumnStyle m_oTimeTypeIDStyle;
        DataGridNUDColumnStyle m_oOdometerStartColumnStyle;
        DataGridNUDColumnStyle m_oOdometerStopColumnStyle;
        DataGridNUDColumnStyle m_oMileageColumnStyle;
        DataGridTextBoxColumnStyle m_oEmployeeCommentColumnStyle;
        DataGridComboColumnStyle m_oStatusColumnStyle;
        DataGridTextBoxColumnStyle m_oManagerCommentColumnStyle;
        DataGridTextRO m_oSourceInStyle;
        DataGridTextRO m_oSourceOutStyle;

        /// <summary>
        /// Active column mask: the schema's mask ORed with m_iInherentColumnMask. It selects the
        /// visible styles and the calculation mode in CalcValues and FillItemFromRow.
        /// </summary>
        protected TimecardColumnEnum m_iColumns;

        // OtherStuff
        protected DataColumn m_oEmployeeIDColumn;
        protected DataColumn m_oStatusIDColumn;
        /// <summary>
        /// Table columns in the order Init adds them; GetColumnValuesFromObject builds row arrays
        /// by position, so both must keep the same order.
        /// </summary>
        DataColumn m_oItemIDColumn, m_oDateColumn, m_oPPEColumn, m_oHoursColumn, m_oInColumn, m_oOutColumn,
            m_oProjectIDColumn, m_oTimeTypeIDColumn, m_oBillingRateColumn, m_oFixedBillingColumn, m_oPayRateColumn,
            m_oFixedPayColumn, m_oOdometerStartColumn, m_oOdometerStopColumn, m_oMileageColumn,
            m_oEmployeeCommentColumn, m_oManagerCommentColumn, m_oSourceInColumn, m_oSourceOutColumn, m_oGMTColumn;

        /// <summary>
        /// Shared with the worker thread that loads lookup data; the UI thread reads its
        /// lock-guarded flags before it uses the loaded arrays.
        /// </summary>
        AsyncLoad m_oData;
        
        /// <summary>
        /// Set once the loaded projects, types and status items are in the combo styles, which
        /// switches the load timer to waiting for employee rates.
        /// </summary>
        bool m_fAssignedProjects;

        /// <summary>
        /// Columns forced on whatever the schema says; Init adds Employee when no single employee
        /// is given, so the user can pick one per row.
        /// </summary>
        private TimecardColumnEnum m_iInherentColumnMask;

        /// <summary>
        /// Builds the designer layout only; the grid columns are created later in Init.
        /// </summary>
        public ctlTimeBase()
        {
            this.InitializeComponent();

            this.AlternatingBackColor = Color.LemonChiffon;
        }

		/// <summary>
		/// Adapter so MaybeRaiseDirty can handle DataTable row events such as RowDeleted.
		/// </summary>
		protected void MaybeRaiseDirty (object sender, System.Data.DataRowChangeEventArgs e)
        {
            this.MaybeRaiseDirty();
        }

        /// <summary>
        /// Adapter so MaybeRaiseDirty can handle the BeganEdit events of all column styles.
        /// </summary>
        protected void MaybeRaiseDirty (object sender, System.EventArgs e)
        {
            this.MaybeRaiseDirty();
        }

        /// <summary>
        /// DirtyRaised fires before Dirty is set, so a handler still sees Dirty as false. Later
        /// calls do nothing until Dirty is reset.
        /// </summary>
        protected void MaybeRaiseDirty ()
        {
            if (!this.Dirty)
            {
                if (this.DirtyRaised != null)
                {
                    this.DirtyRaised(this, new System.EventArgs());
                }

                this.Dirty = true;
            }
        }

        /// <summary>
        /// Repaints at once, but does not raise SchemaChanged; only a committed selection in the
        /// combo does that.
        /// </summary>
        public void SetSchema (int schemaID)
        {
            this.ctlSchema.SelectedInt = schemaID;
            this.RepaintColumns();
        }

        /// <summary>
        /// Builds every column and style, then starts background loading. The control stays
        /// disabled until tmrAreProjectsLoaded has filled the project, type and status combos. A
        /// null employeeID means entries for any employee, so the Employee column is always shown.
        /// </summary>
        public void Init (Global global, SelectPersonOptionEnum employeeColumnOptionMask, NullableInt employeeID)
        {
            this.Clear();
            this.Enabled = false;

            // With a given employee the inherent mask keeps its previous value (none on a new
            // control), and the schema alone decides whether Employee is shown.
            if (employeeID.IsNull)
            {
                this.m_iInherentColumnMask = TimecardColumnEnum.Employee;
            }

            this.m_oGlobal = global;

            // Schema edits made elsewhere come back through this sync callback; Dispose removes
            // the subscription.
            this.m_oGlobal.Syncs.TimeSchemaSync.Subscribe(false, new RequerySyncDelegate(this.RepaintColumns));

            this.ctlSchema.Init(global);
            // The schema combo is filled before columns are built, so RepaintColumns can read its
            // selection.
            this.ctlSchema.Requery();

            // Init columns
            this.m_oItemIDColumn = this.Columns.Add("ItemID", typeof(object));

            // One shared handler, so a begun edit in any column marks the control dirty.
            EventHandler oEventHandler = new EventHandler(this.MaybeRaiseDirty);
            this.m_oEmployeeColumnStyle = new DataGridPersonColumnStyle("Employee", "Employee");
            this.m_oEmployeeColumnStyle.Init(this.m_oGlobal, employeeColumnOptionMask);

            this.m_oEmployeeColumnStyle.BeganEdit += oEventHandler;
            this.m_oEmployeeIDColumn = this.Columns.Add(this.m_oEmployeeColumnStyle.MappingName, typeof(NullableInt));
            this.m_oEmployeeIDColumn.AllowDBNull = false;
            // A new row starts with no employee; ValidateRow rejects the row until one is chosen.
            this.m_oEmployeeIDColumn.DefaultValue = NullableInt.Null;
            m_oPPEColumnStyle = new DataGridDateTimeColumnStyle("PPE", false);
            // The pay period end keeps only the date part.
            m_oPPEColumnStyle.ClipTime = true;
            m_oPPEColumnStyle.BeganEdit += oEventHandler;
            m_oPPEColumn = this.Columns.Add(m_oPPEColumnStyle.MappingName, typeof(System.DateTime));
            m_oPPEColumn.AllowDBNull = false;
            m_oPPEColumn.DefaultValue = System.DateTime.Today;

            this.m_oDateColumnStyle = new DataGridDateTimeColumnStyle("Date", false);
            this.m_oDateColumnStyle.ClipTime = true;
            this.m_oDateColumnStyle.BeganEdit += oEventHandler;
            this.m_oDateColumn = this.Columns.Add(this.m_oDateColumnStyle.MappingName, typeof(System.DateTime));
            this.m_oDateColumn.AllowDBNull = false;
            this.m_oDateColumn.DefaultValue = System.DateTime.Today;

            // The hours style rounds thirds of hours unless the company flag turns that off.
            this.m_oHoursColumnStyle = new DataGridHoursColumnStyle("Hours", (global.Flags & CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes) == 0);
            this.m_oHoursColumnStyle.BeganEdit += oEventHandler;
            // Despite its name this column holds seconds: CalcValues adds it with AddSeconds, and
            // FillItemFromRow copies it into item.Seconds. For example 3 hours is stored as 10800.
            this.m_oHoursColumn = this.Columns.Add(this.m_oHoursColumnStyle.MappingName, typeof(int));
            this.m_oHoursColumn.AllowDBNull = false;
            this.m_oHoursColumn.DefaultValue = 0;

            this.m_oInColumnStyle = new DataGridDateTimeColumnStyle("In", false);
            // Shows the day name, the culture's short date and 24-hour time, e.g. "Mon" plus the
            // short date plus "08:00:00".
            this.m_oInColumnStyle.CustomFormat = "ddd " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
            this.m_oInColumnStyle.Format = DateTimePickerFormat.Custom;
            this.m_oInColumnStyle.ClipTime = false;
            this.m_oInColumnStyle.SetXLongWidth();
            this.m_oInColumnStyle.BeganEdit += oEventHandler;
            this.m_oInColumn = this.Columns.Add(this.m_oInColumnStyle.MappingName, typeof(System.DateTime));
            this.m_oInColumn.AllowDBNull = false;
            this.m_oInColumn.DefaultValue = System.DateTime.Today;

            this.m_oOutColumnStyle = new DataGridDateTimeColumnStyle("Out", true);
            this.m_oOutColumnStyle.CustomFormat = "ddd " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
            this.m_oOutColumnStyle.Format = DateTimePickerFormat.Custom;
            this.m_oOutColumnStyle.NullText = "<To Be Determined>";
            this.m_oOutColumnStyle.ClipTime = false;
            this.m_oOutColumnStyle.SetXXLongWidth();
            this.m_oOutColumnStyle.BeganEdit += oEventHandler;
            // Out is nullable: an open entry has no end time, which shows as "<To Be Determined>"
            // and counts as zero seconds.
            this.m_oOutColumn = this.Columns.Add(this.m_oOutColumnStyle.MappingName, typeof(NullableDate));
            this.m_oOutColumn.AllowDBNull = false;
            this.m_oOutColumn.DefaultValue = NullableDate.Null;

            m_oGMTColumnStyle = new DataGridNUDColumnStyle("GMT+");
            m_oGMTColumnStyle.ExpectNullableDecimals = true;
            // Whole-hour offsets with a forced sign: 5 shows "+5", -3 shows "-3" and 0 shows "0".
            // ShowCheckBox lets the user leave the value null.
            m_oGMTColumnStyle.SetDecimalPlacesAndFormat(0, "+0;-0;0");
            m_oGMTColumnStyle.ShowCheckBox = true;
            m_oGMTColumnStyle.BeganEdit += oEventHandler;
            m_oGMTColumn = this.Columns.Add(m_oGMTColumnStyle.MappingName, typeof(NullableDecimal));
            m_oGMTColumn.AllowDBNull = false;
            m_oGMTColumn.DefaultValue = NullableDecimal.Null;

            this.m_oProjectIDColumnStyle = new DataGridComboColumnStyle("ProjectID", this.m_oGlobal.CompanySettings.ProjectLabel);
            this.m_oProjectIDColumnStyle.NullText = "<None>";
            // The "<None>" item and the DBNull-allowing column let an entry have no project.
            this.m_oProjectIDColumnStyle.AddItem("<None>");
            this.m_oProjectIDColumnStyle.BeganEdit += oEventHandler;
            this.m_oProjectIDColumn = this.Columns.Add(this.m_oProjectIDColumnStyle.MappingName, typeof(object));
            this.m_oProjectIDColumn.AllowDBNull = true;

            this.m_oTimeTypeIDStyle = new DataGridComboColumnStyle("TypeID", "Type");
            this.m_oTimeTypeIDStyle.BeganEdit += oEventHandler;
            this.m_oTimeTypeIDColumn = this.Columns.Add(this.m_oTimeTypeIDStyle.MappingName, typeof(int));
            // No default is set here; the load timer sets the first loaded type's ID as the
            // default once types arrive.
            this.m_oTimeTypeIDColumn.AllowDBNull = false;

            this.m_oBillingRateColumnStyle = new DataGridNUDColumnStyle("Billing Rate");
            this.m_oBillingRateColumnStyle.DecimalPlaces = 4;
            this.m_oBillingRateColumnStyle.BeganEdit += oEventHandler;
            this.m_oBillingRateColumnStyle.SetLongWidth();
            this.m_oBillingRateColumn = this.Columns.Add(this.m_oBillingRateColumnStyle.MappingName, typeof(decimal));
            this.m_oBillingRateColumn.AllowDBNull = false;
            // The four rate columns default to 0 until SetRateFromChangedEmployeeProject writes
            // looked-up rates.
            this.m_oBillingRateColumn.DefaultValue = 0;

            this.m_oFixedBillingColumnStyle = new DataGridNUDColumnStyle("Fixed Billing");
            this.m_oFixedBillingColumnStyle.DecimalPlaces = 4;
            this.m_oFixedBillingColumnStyle.BeganEdit += oEventHandler;
            this.m_oFixedBillingColumnStyle.SetLongWidth();
            this.m_oFixedBillingColumn = this.Columns.Add(this.m_oFixedBillingColumnStyle.MappingName, typeof(decimal));
            this.m_oFixedBillingColumn.AllowDBNull = false;
            this.m_oFixedBillingColumn.DefaultValue = 0;

            this.m_oPayRateColumnStyle = new DataGridNUDColumnStyle("Pay Rate");
            this.m_oPayRateColumnStyle.DecimalPlaces = 4;
            this.m_oPayRateColumnStyle.BeganEdit += oEventHandler;
            this.m_oPayRateColumnStyle.SetLongWidth();
            this.m_oPayRateColumn = this.Columns.Add(this.m_oPayRateColumnStyle.MappingName, typeof(decimal));
            this.m_oPayRateColumn.AllowDBNull = false;
            this.m_oPayRateColumn.DefaultValue = 0;

            this.m_oFixedPayColumnStyle = new DataGridNUDColumnStyle("Fixed Pay");
            this.m_oFixedPayColumnStyle.DecimalPlaces = 4;
            this.m_oFixedPayColumnStyle.BeganEdit += oEventHandler;
            this.m_oFixedPayColumnStyle.SetLongWidth();
            this.m_oFixedPayColumn = this.Columns.Add(this.m_oFixedPayColumnStyle.MappingName, typeof(decimal));
            this.m_oFixedPayColumn.AllowDBNull = false;
            this.m_oFixedPayColumn.DefaultValue = 0;

            this.m_oOdometerStartColumnStyle = new DataGridNUDColumnStyle("Odometer Start");
            this.m_oOdometerStartColumnStyle.DecimalPlaces = 0;
            this.m_oOdometerStartColumnStyle.BeganEdit += oEventHandler;
            this.m_oOdometerStartColumnStyle.SetLongWidth();
            // Odometer values are whole numbers; in mileage-only mode CalcValues stores the
            // mileage in Odometer Stop with Start set to 0.
            this.m_oOdometerStartColumn = this.Columns.Add(this.m_oOdometerStartColumnStyle.MappingName, typeof(int));
            this.m_oOdometerStartColumn.AllowDBNull = false;
            this.m_oOdometerStartColumn.DefaultValue = 0;

            this.m_oOdometerStopColumnStyle = new DataGridNUDColumnStyle("Odometer Stop");
            this.m_oOdometerStopColumnStyle.DecimalPlaces = 0;
            this.m_oOdometerStopColumnStyle.BeganEdit += oEventHandler;
            this.m_oOdometerStopColumnStyle.SetLongWidth();
            this.m_oOdometerStopColumn = this.Columns.Add(this.m_oOdometerStopColumnStyle.MappingName, typeof(int));
            this.m_oOdometerStopColumn.AllowDBNull = false;
            this.m_oOdometerStopColumn.DefaultValue = 0;

            this.m_oMileageColumnStyle = new DataGridNUDColumnStyle("Mileage");
            this.m_oMileageColumnStyle.DecimalPlaces = 0;
            this.m_oMileageColumnStyle.BeganEdit += oEventHandler;
            this.m_oMileageColumn = this.Columns.Add(this.m_oMileageColumnStyle.MappingName, typeof(int));
            this.m_oMileageColumn.AllowDBNull = false;
            this.m_oMileageColumn.DefaultValue = 0;

            this.m_oEmployeeCommentColumnStyle = new DataGridTextBoxColumnStyle("Employee Comment");
            this.m_oEmployeeCommentColumnStyle.BeganEdit += oEventHandler;
            this.m_oEmployeeCommentColumn = this.Columns.Add(this.m_oEmployeeCommentColumnStyle.MappingName, typeof(string));
            this.m_oEmployeeCommentColumn.AllowDBNull = false;
            this.m_oEmployeeCommentColumn.DefaultValue = "";

            this.m_oStatusColumnStyle = new DataGridComboColumnStyle("Status");
            this.m_oStatusColumnStyle.BeganEdit += oEventHandler;
            this.m_oStatusIDColumn = this.Columns.Add(this.m_oStatusColumnStyle.MappingName, typeof(int));
            this.m_oStatusIDColumn.AllowDBNull = false;
            // RepaintColumns overwrites this default with Pending or Approved, depending on
            // whether the schema needs manager approval.
            this.m_oStatusIDColumn.DefaultValue = EmployeeTimeStatusEnum.Pending;

            this.m_oManagerCommentColumnStyle = new DataGridTextBoxColumnStyle("Manager Comment");
            this.m_oManagerCommentColumnStyle.BeganEdit += oEventHandler;
            this.m_oManagerCommentColumn = this.Columns.Add(this.m_oManagerCommentColumnStyle.MappingName, typeof(string));
            this.m_oManagerCommentColumn.AllowDBNull = false;
            this.m_oManagerCommentColumn.DefaultValue = "";

            // The two source columns are read-only and hold "Client" for rows entered in this
            // grid.
            this.m_oSourceInStyle = new DataGridTextRO("Source In");
            this.m_oSourceInColumn = this.Columns.Add(this.m_oSourceInStyle.MappingName, typeof(string));
            this.m_oSourceInColumn.AllowDBNull = false;
            this.m_oSourceInColumn.DefaultValue = "Client";
            this.m_oSourceOutStyle = new DataGridTextRO("Source Out");            
            this.m_oSourceOutColumn = this.Columns.Add(this.m_oSourceOutStyle.MappingName, typeof(string));
            this.m_oSourceOutColumn.AllowDBNull = false;
            this.m_oSourceOutColumn.DefaultValue = "Client";

            // Lookup data loads on a separate thread, so the UI stays responsive; results are read
            // back through the polling timer.
            this.m_oData = new AsyncLoad(this.m_oGlobal, employeeID);
            this.m_oWorkerThread = new Thread(new ThreadStart(m_oData.Work));
            this.m_oWorkerThread.Start();

            // Polling starts at the designer interval of 250 ms.
            this.tmrAreProjectsLoaded.Start();
        }

        /// <summary>
        /// Runs on the UI thread, so combo styles can be filled here from the worker's results. A
        /// worker exception is rethrown here, wrapped, after the timer stops.
        /// </summary>
        private void tmrAreProjectsLoaded_Tick (object sender, System.EventArgs e)
        {
            Debug.AssertIfNull(this.m_oData, "m_oData");

            // If work encountered an unhandled exception
            if (this.m_oData.Exception != null)
            {   
                // then stop checking
                this.tmrAreProjectsLoaded.Stop();

                // and throw an application exception
                throw new ApplicationException("Exception occurred while asynchronously retrieving rate information.", this.m_oData.Exception);
            }

            // Second phase: once combos are filled, only wait for the employee rate table and for
            // the thread to finish, then stop polling and drop the thread reference.
            if (this.m_fAssignedProjects)
            {
                if (this.m_oData.EmployeeRatesLoaded && this.m_oWorkerThread != null && this.m_oWorkerThread.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    this.tmrAreProjectsLoaded.Stop();
                    this.m_oWorkerThread = null;
                }
            }
            else if (this.m_oData.ProjectsLoaded)
            {
                Debug.AssertIfNull(this.m_oData.Types, "m_oData.Types");
                Debug.AssertIfNull(this.m_oData.StatusItems, "m_oData.StatusItems");
                Debug.AssertIfNull(this.m_oData.ActiveProjects, "m_oData.ActiveProjects");
                Debug.AssertIfNull(this.m_oData.InactiveProjects, "m_oData.InactiveProjects");

                // Set before the combos are filled, so the next tick goes to the second phase even
                // if filling throws.
                this.m_fAssignedProjects = true;

                if (this.m_oData.Types.Length > 0)
                {
                    this.m_oTimeTypeIDColumn.DefaultValue = (this.m_oData.Types[0]).TypeID;
                }

                this.m_oTimeTypeIDStyle.AddItems(this.m_oData.Types);

                // Lets the type combo reload itself through RequeryTimeTypes.
                this.m_oTimeTypeIDStyle.EnableRequery(new VoidDelegate(this.RequeryTimeTypes), typeof(TimeTypeSelect));

                this.m_oStatusColumnStyle.AddItems(this.m_oData.StatusItems);
                this.m_oProjectIDColumnStyle.AddItems(this.m_oData.ActiveProjects);
                this.m_oProjectIDColumnStyle.AddInactiveItems(this.m_oData.InactiveProjects);

                // Lets the project combo reload itself through RequeryProjects.
                this.m_oProjectIDColumnStyle.EnableRequery(new VoidDelegate(this.RequeryProjects), typeof(ProjectSelect));

                // Rate data takes longer to arrive, so later checks are spaced at 2.5 seconds.
                this.tmrAreProjectsLoaded.Interval = 2500;

                // Once accumuation has finished successfully, enable the control
                this.Enabled = true;

                // The timer's next clock tick should determine whether rate information is ready
            }
        }

        /// <summary>
        /// Reads active and inactive projects on one connection, then replaces the combo's items,
        /// keeping inactive projects apart from active ones.
        /// </summary>
        private void RequeryProjects ()
        {
            ProjectSelect[] oActive, oInactive;

            using (SqlConnection cn = this.m_oGlobal.OpenConnection())
            {
                oActive = Projects.List(cn, ProjectFilter.ActiveOnly);
                oInactive = Projects.List(cn, ProjectFilter.Inactive);
            }

            this.m_oProjectIDColumnStyle.Clear();
            this.m_oProjectIDColumnStyle.AddItems(oActive);
            this.m_oProjectIDColumnStyle.AddInactiveItems(oInactive);
        }

        /// <summary>
        /// Replaces the time type items with a fresh list; the column's default type is not changed
        /// here.
        /// </summary>
        private void RequeryTimeTypes ()
        {
            TimeTypeSelect[] items;

            using (SqlConnection cn = this.m_oGlobal.OpenConnection())
            {
                items = TimeTypes.List(cn);
            }

            this.m_oTimeTypeIDStyle.Clear();
            this.m_oTimeTypeIDStyle.AddItems(items);
        }

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)] 
		[System.ComponentModel.ReadOnly(true)]
        public int SchemaID
        {
            get
            {
                return this.ctlSchema.SelectedInt;
            }
        }

        /// <summary>
        /// Repaints for the new schema before SchemaChanged handlers run, so they see the new
        /// columns.
        /// </summary>
        private void ctlSchema_SelectionChangeCommitted (object sender, System.EventArgs e)
        {
            this.RepaintColumns();

            this.OnSchemaChanged(new System.EventArgs());
        }

        protected virtual void OnSchemaChanged (System.EventArgs e)
        {
            if (this.SchemaChanged != null)
            {
                this.SchemaChanged(this, e);
            }
        }

        public event EventHandler SchemaChanged;

        /// <summary>
        /// Default load: three sample entries made by CreateRandomEntry in a read-only grid. The
        /// table is cleared before repainting, so the old rows are not shown with the new styles.
        /// </summary>
        protected virtual void Requery ()
        {
            ArrayList oEntries = new ArrayList();

            for (int i = 0; i < 3; i ++)
            {
                oEntries.Add(this.CreateRandomEntry(i));
            }

            this.Table.Clear();
            this.RepaintColumns();


            this.Requery((EmployeeTimeSelect[]) oEntries.ToArray(typeof(EmployeeTimeSelect)));

            this.DataGrid.ReadOnly = true;
        }

        /// <summary>
        /// Adds one row per entry with the row handlers unhooked, so loading does not validate,
        /// recalculate rates or mark the control dirty. Rows are appended; the caller clears the
        /// table first if needed. A null array just rebinds the current rows.
        /// </summary>
        public void Requery (EmployeeTimeSelect[] oEntries)
        {
            this.UnhookRowChangeEventHandlers();

            this.Unbind();

            if (oEntries != null)
            {
                object[] dataRow;

                foreach (EmployeeTimeSelect item in oEntries)
                {
                    dataRow = this.GetColumnValuesFromObject(NullableInt.Int(item.ItemID), item);
                    this.Table.Rows.Add(dataRow);
                }
            }

            this.Bind();
            this.Dirty = false;

            this.HookRowChangeEventHandlers();

            // Mass type edits are allowed only after the first load.
            this.m_fMassEditEnable = true;
        }

        /// <summary>
        /// Offset n gives an entry starting at 08:00 today plus 25n hours, lasting n+1 hours.
        /// Offset 1 gives tomorrow at 09:00, 7200 seconds; offset 2 gives the day after at 10:00,
        /// 10800 seconds.
        /// </summary>
        private EmployeeTimeSelect CreateRandomEntry (int offset)
        {
            System.DateTime dt = System.DateTime.Today;
            dt = new System.DateTime(dt.Year, dt.Month, dt.Day, 8, 0, 0).AddHours(25 * offset);

            EmployeeTimeSelect item = new EmployeeTimeSelect();

            item.ItemID = offset;
            item.In = dt;
            item.Seconds = (offset + 1) * 3600;
            item.StatusID = EmployeeTimeStatusEnum.Pending;

            return item;
        }

        /// <summary>
        /// Removes all four data handlers. Handlers that write to the table call this first, so
        /// their own writes do not call them again.
        /// </summary>
        private void UnhookRowChangeEventHandlers ()
        {
            this.Table.RowDeleted -= new DataRowChangeEventHandler(this.MaybeRaiseDirty);
            this.Table.RowChanging -= new DataRowChangeEventHandler(this.ValidateRow);
            this.Table.RowChanged -= new DataRowChangeEventHandler(this.CalcValues);
            this.Table.ColumnChanged -= new DataColumnChangeEventHandler(this.SetRate);
        }

        /// <summary>
        /// Restores the same four handlers; every unhook in this class is paired with this call in
        /// a finally block.
        /// </summary>
        private void HookRowChangeEventHandlers ()
        {
            this.Table.RowDeleted += new DataRowChangeEventHandler(this.MaybeRaiseDirty);
            this.Table.RowChanging += new DataRowChangeEventHandler(this.ValidateRow);
            this.Table.RowChanged += new DataRowChangeEventHandler(this.CalcValues);
            this.Table.ColumnChanged += new DataColumnChangeEventHandler(this.SetRate);
        }

        /// <summary>
        /// RowChanging handler: rejects rows without an employee, carries the Date and In of an
        /// added row over to the next new row, and counts repeated time type changes for the
        /// mass-change prompt.
        /// </summary>
        private void ValidateRow(object sender, DataRowChangeEventArgs e)
        {
            // Prevent infinite looping
            this.UnhookRowChangeEventHandlers();

            try
            {
                if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
                {
                    // The proposed value is checked because the change is not committed yet; the
                    // thrown exception propagates out of the add or edit.
                    NullableInt employeeID = (NullableInt) e.Row[this.m_oEmployeeIDColumn, DataRowVersion.Proposed];

                    if (employeeID.IsNull)
                    {
                        throw new FriendlyException("An employee must be selected.");
                    }
                }

                if (e.Action == DataRowAction.Add)
                {
                    // Set the header date to whatever date the user has modified from the previous row's value
                    this.m_oDateColumn.DefaultValue = e.Row[this.m_oDateColumn];
                    // Example: if a user adds a row for 3 March, the next new row also starts on 3
                    // March instead of today.
                    this.m_oInColumn.DefaultValue = e.Row[this.m_oInColumn];
                }
                else
                {
                    int newValue = (int) e.Row[ this.m_oTimeTypeIDColumn , DataRowVersion.Proposed ];
                    int oldValue = (int) e.Row[ this.m_oTimeTypeIDColumn , DataRowVersion.Current ];
                    
                    // The streak restarts when this edit leaves the type unchanged or changes a
                    // different pair than last time. Example: changing A to B on three rows gives
                    // counts 1, 2, 3; an edit that keeps the type unchanged in between resets the
                    // count to 1.
                    if(( newValue == oldValue ) || ( newValue != m_iLastProposedTimeTypeID ) || ( oldValue != m_iLastCurrentTimeTypeID ))
                    {
                        this.m_iConsequTypeChange = 0;
                    }
                    this.m_iConsequTypeChange++;

                    this.m_iLastProposedTimeTypeID = newValue;
                    this.m_iLastCurrentTimeTypeID = oldValue;

                    // At exactly 3 the timer starts, giving 500 ms before the prompt; the timer is
                    // not started while mass edit is blocked.
                    if ( this.m_iConsequTypeChange == 3 )
                    {
                        this.tmrMassChange.Enabled = this.m_fMassEditEnable;
                    }
                }

                this.MaybeRaiseDirty();
            }
            finally
            {
                this.HookRowChangeEventHandlers();
            }
        }

        /// <summary>
        /// Stops the timer and blocks further prompts, then asks whether to change every row still
        /// of the old type to the new type. The finally block resets the count and allows prompts
        /// again, even if the dialog or edits throw.
        /// </summary>
        private void tmrMassChange_Tick ( object sender , System.EventArgs e )
        {
            this.tmrMassChange.Enabled = false;

            this.m_fMassEditEnable = false;
				
            try
            {
                // Both IDs come from the last ValidateRow pair, looked up in the type combo's
                // loaded items.
                TimeTypeSelect oOldType = (TimeTypeSelect) this.m_oTimeTypeIDStyle.Hash[this.m_iLastCurrentTimeTypeID];
                TimeTypeSelect oNewType = (TimeTypeSelect) this.m_oTimeTypeIDStyle.Hash[this.m_iLastProposedTimeTypeID];

                DialogResult result = StandardMsgs.Ask(
                    this,
                    "Do you want to change " + oOldType.Type + " to " + oNewType.Type + " on all these entries?", 
                    "Repeat Change?");
                    
                if (result == DialogResult.Yes)
                {
                    // Each current row whose type still matches the old type gets the new one; the
                    // hooked handlers still run on these writes, so rates are recalculated per
                    // row.
                    DataRow[] oChanged = this.GetChanges(DataViewRowState.CurrentRows);
                    foreach (DataRow row in oChanged)
                    {
                        if ((int) row[this.m_oTimeTypeIDColumn, DataRowVersion.Current] == oOldType.TypeID)
                        {
                            row[this.m_oTimeTypeIDColumn] = this.m_iLastProposedTimeTypeID;
                        }
                    }
                    this.DataGrid.Refresh();
                }
            }
            finally
            {
                this.m_iConsequTypeChange = 0;

                this.m_fMassEditEnable = true;
            }
        }

        /// <summary>
        /// RowChanged handler: keeps the Date/Hours pair and the In/Out pair in step, and the
        /// odometer and mileage columns, so both representations stay correct whichever schema is
        /// shown.
        /// </summary>
        private void CalcValues (object sender, DataRowChangeEventArgs e)
        {
            // Prevent infinite looping
            this.UnhookRowChangeEventHandlers();

            try
            {
                if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
                {
                    // Date/Hours mode: In becomes the date at midnight and Out is In plus the
                    // stored seconds. Date 3 March with 27000 gives Out 07:30 that day; 0 gives an
                    // open entry.
                    if ((this.m_iColumns & TimecardColumnEnum.DateHours) != 0)
                    {
                        // Calculate the new out datetime
                        int hours = (int) e.Row[this.m_oHoursColumn];
                        DateTime dt = (DateTime) e.Row[this.m_oDateColumn];

                        e.Row[this.m_oInColumn] = dt;
                        e.Row[this.m_oOutColumn] = (hours == 0 ? NullableDate.Null : NullableDate.Date2(dt.AddSeconds(hours)));
                    }
                    else
                    {
                        // Calculate duration
                        DateTime dt = (DateTime) e.Row[this.m_oInColumn];
                        e.Row[this.m_oDateColumn] = dt.Date;

                        NullableDate outValue = (NullableDate) e.Row[this.m_oOutColumn];
                        int duration;
                        if (outValue.IsNull)
                        {
                            duration = 0;
                        }
                        else
                        {
                            duration = Convert.ToInt32(outValue.Date.Subtract(dt).TotalSeconds);
                        }
                        e.Row[this.m_oHoursColumn] = duration;
                    }

                    if ((this.m_iColumns & TimecardColumnEnum.UseOdometer) != 0)
                    {
                        int odometerStart = (int) e.Row[this.m_oOdometerStartColumn];
                        int odometerStop = (int) e.Row[this.m_oOdometerStopColumn];
                        
                        // Mileage is derived: Start 1200 and Stop 1250 give 50.
                        e.Row[this.m_oMileageColumn] = odometerStop - odometerStart;
                    }
                    else
                    {
                        e.Row[this.m_oOdometerStartColumn] = 0;
                        e.Row[this.m_oOdometerStopColumn] = e.Row[this.m_oMileageColumn];
                    }
                }
            }
            finally
            {
                this.HookRowChangeEventHandlers();
            }
        }

        /// <summary>
        /// Builds a row array in exactly the order Init added the columns. Date and In both take
        /// item.In, Hours takes the seconds, and Out is derived from In plus seconds, null when
        /// seconds are 0.
        /// </summary>
        protected object[] GetColumnValuesFromObject (NullableInt itemID, EmployeeTime item)
        {
            ArrayList dataRow = new ArrayList();

            // ItemID
            dataRow.Add(itemID.Value);

            // EmployeeID
            dataRow.Add(NullableInt.Int(item.EmployeeID));

            // PPE
            dataRow.Add(item.PPE.Date);

            dataRow.Add(item.In);
            dataRow.Add(item.Seconds);

            // In
            dataRow.Add(item.In);

            // Out
            dataRow.Add(item.Seconds == 0 ? NullableDate.Null : NullableDate.Date2(item.In.AddSeconds(item.Seconds)));

            dataRow.Add(item.GMT_Hours.ToNullableDecimal());

            // ProjectID
            dataRow.Add(item.ProjectID.Value);

            dataRow.Add(item.TypeID);
            dataRow.Add(item.BillingRate);
            dataRow.Add(item.FixedBilling);
            dataRow.Add(item.PayRate);
            dataRow.Add(item.FixedPay);
            dataRow.Add(item.OdometerStart);
            dataRow.Add(item.OdometerStop);
            // Mileage is not stored on the item; it is rebuilt as Stop minus Start.
            dataRow.Add(item.OdometerStop - item.OdometerStart);
            dataRow.Add(item.EmployeeComment);
            dataRow.Add(item.StatusID);
            dataRow.Add(item.ManagerComment);
            dataRow.Add(item.SourceIn);
            dataRow.Add(item.SourceOut);

            return dataRow.ToArray();
        }

        /// <summary>
        /// Copies one row version into an entity; Save passes Original for deleted rows, whose
        /// current values cannot be read. The time, odometer and mileage fields are read by the
        /// same mode rules CalcValues uses.
        /// </summary>
        private void FillItemFromRow (SqlConnection openConnection, SqlTransaction transaction, EmployeeTime item, DataRow row, DataRowVersion version)
        {
            item.EmployeeID = ((NullableInt) row[this.m_oEmployeeIDColumn, version]).ID;
            item.PPE = new NullableDate((System.DateTime) row[this.m_oPPEColumn, version]);

            item.In = ((System.DateTime) row[this.m_oInColumn, version]);
            if ((this.m_iColumns & TimecardColumnEnum.DateHours) != 0)
            {
                item.Seconds = (int) row[this.m_oHoursColumn, version];
            }
            else
            {
                NullableDate outValue = (NullableDate) row[this.m_oOutColumn, version];
                if (outValue.IsNull)
                {
                    item.Seconds = 0;
                }
                else
                {
                    // In/Out mode derives seconds from Out minus In, rounded by Convert.ToInt32.
                    System.TimeSpan ts = outValue.Date - item.In;
                    item.Seconds = Convert.ToInt32(ts.TotalSeconds);
                }
            }

            ((NullableDecimal) row[this.m_oGMTColumn, version]).NullableInt.CopyTo(item.GMT_Hours);
            item.BillingRate = (decimal) row[this.m_oBillingRateColumn, version];
            item.FixedBilling = (decimal) row[this.m_oFixedBillingColumn, version];
            item.PayRate = (decimal) row[this.m_oPayRateColumn, version];
            item.FixedPay = (decimal) row[this.m_oFixedPayColumn, version];
            item.TypeID = (int) row[this.m_oTimeTypeIDColumn, version];
            // A DBNull project (the "<None>" choice) goes into a NullableInt.
            item.ProjectID = new NullableInt(row[this.m_oProjectIDColumn, version]);

            if ((this.m_iColumns & TimecardColumnEnum.UseOdometer) != 0)
            {
                item.OdometerStart = (int) row[this.m_oOdometerStartColumn, version];
                item.OdometerStop = (int) row[this.m_oOdometerStopColumn, version];
            }
            else
            {
                item.OdometerStart = 0;
                item.OdometerStop = (int) row[this.m_oMileageColumn, version];
            }

            item.EmployeeComment = (string) row[this.m_oEmployeeCommentColumn, version];
            item.StatusID = (EmployeeTimeStatusEnum) row[this.m_oStatusIDColumn, version];
            item.ManagerComment = (string) row[this.m_oManagerCommentColumn, version];
            item.SourceIn = (string) row[this.m_oSourceInColumn,version];
            item.SourceOut = (string) row[this.m_oSourceOutColumn,version];
        }

        /// <summary>
        /// Schema sync callback: repaints only when the updated schema is the one currently
        /// selected.
        /// </summary>
        private void RepaintColumns(object sender, RequeryReasonEnum reason, IListItem item)
        {
            if (reason == RequeryReasonEnum.Update && item.Key == this.ctlSchema.SelectedInt)
            {
                this.RepaintColumns();
            }
        }

        /// <summary>
        /// Rebuilds the visible column styles from the schema mask. Focus leaves the grid and any
        /// edit is committed before the styles are cleared. Styles are added in a fixed order:
        /// employee, dates, project, type, rates, odometer or mileage, comments, approval, source.
        /// </summary>
        protected void RepaintColumns ()
        {
            m_iColumns = (WellaRia.TimecardColumnEnum)((int)this.ctlSchema.SelectedSchema.ColumnMask | (int)this.m_iInherentColumnMask);

            // Moving focus to the button first keeps the grid from holding an edit control for a
            // style about to be removed.
            if (this.DataGrid.Focused)
            {
                this.btnSchemas.Focus();
            }
			
            // With no styles yet, as on the first paint, there is no edit to end.
            if (this.ColumnStyles.Count > 0)
            {
                this.EndCurrentEdit();
            }

            this.ColumnStyles.Clear();

            if ((this.m_iColumns & TimecardColumnEnum.Employee) != 0)
            {
                this.ColumnStyles.Add(this.m_oEmployeeColumnStyle);
            }

            // PPE
            if ((this.m_iColumns & TimecardColumnEnum.PPE) != 0)
            {
                ColumnStyles.Add(m_oPPEColumnStyle);
            }

            // The two modes are exclusive: Date/Hours or In/Out, and the GMT offset only appears
            // with In/Out.
            if ((this.m_iColumns & TimecardColumnEnum.DateHours) != 0)
            {
                // Display Duration and not In/Out

                this.ColumnStyles.Add(this.m_oDateColumnStyle);
                this.ColumnStyles.Add(this.m_oHoursColumnStyle);
            }
            else
            {
                // We display In/Out and not Duration
                this.ColumnStyles.Add(this.m_oInColumnStyle);
                this.ColumnStyles.Add(this.m_oOutColumnStyle);
                if ((this.m_iColumns & TimecardColumnEnum.GMTHours) != 0)
                {
                    this.ColumnStyles.Add(this.m_oGMTColumnStyle);
                }
            }

            if ((this.m_iColumns & TimecardColumnEnum.Project) != 0)
            {
                this.ColumnStyles.Add(this.m_oProjectIDColumnStyle);
            }

            if ((this.m_iColumns & TimecardColumnEnum.TimeType) != 0)
            {
                this.ColumnStyles.Add(this.m_oTimeTypeIDStyle);
            }

            if ((this.m_iColumns & TimecardColumnEnum.BillingRate) != 0)
            {
                this.ColumnStyles.Add(this.m_oBillingRateColumnStyle);
            }

            if ((this.m_iColumns & TimecardColumnEnum.FixedBillingRate) != 0)
            {
                this.ColumnStyles.Add(this.m_oFixedBillingColumnStyle);
            }

            if ((this.m_iColumns & TimecardColumnEnum.PayRate) != 0)
            {
                this.ColumnStyles.Add(this.m_oPayRateColumnStyle);
            }

            if ((this.m_iColumns & TimecardColumnEnum.FixedPayRate) != 0)
            {
                this.ColumnStyles.Add(this.m_oFixedPayColumnStyle);
            }

            // Odometer takes precedence; with both flags set, only Start and Stop are shown and
            // mileage is derived.
            if ((this.m_iColumns & TimecardColumnEnum.UseOdometer) != 0)
            {
                this.ColumnStyles.Add(this.m_oOdometerStartColumnStyle);
                this.ColumnStyles.Add(this.m_oOdometerStopColumnStyle);
            }
            else if ((this.m_iColumns & TimecardColumnEnum.UseMileage) != 0)
            {
                this.ColumnStyles.Add(this.m_oMileageColumnStyle);
            }

            if ((this.m_iColumns & TimecardColumnEnum.EmployeeComment) != 0)
            {
                this.ColumnStyles.Add(this.m_oEmployeeCommentColumnStyle);
            }

            // Without manager approval new rows default to Approved, since no column lets anyone
            // change the status.
            if ((this.m_iColumns & TimecardColumnEnum.ManagerApproval) != 0)
            {
                this.ColumnStyles.Add(this.m_oStatusColumnStyle);
                this.ColumnStyles.Add(this.m_oManagerCommentColumnStyle);

                m_oStatusIDColumn.DefaultValue = EmployeeTimeStatusEnum.Pending;
            }
            else
            {
                // approved by default
                m_oStatusIDColumn.DefaultValue = EmployeeTimeStatusEnum.Approved;
            }

            if ((this.m_iColumns & TimecardColumnEnum.Source) != 0)
            {
                ColumnStyles.Add(this.m_oSourceInStyle);
                ColumnStyles.Add(this.m_oSourceOutStyle);
            }

            // Mono's grid binds its styles to their columns only when its data source changes, not when a bound grid's styles change.
            object source = this.DataGrid.DataSource;
            this.DataGrid.DataSource = null;
            this.DataGrid.DataSource = source;

            // Select 1st row and 1st column
            DataGridCell currentCell = this.DataGrid.CurrentCell;
            // The current cell is moved only when it is not already (0,0), since setting it may
            // fail on a grid whose column count changed.
            if (currentCell.ColumnNumber > 0 || currentCell.RowNumber > 0)
            {
                this.DataGrid.CurrentCell = new DataGridCell(0, 0);
            }
        }

        /// <summary>
        /// ColumnChanged handler: when the employee, project or time type changes, gathers all
        /// three values (using the proposed value for the changed one) and sets the row's rates.
        /// Other columns are ignored.
        /// </summary>
        private void SetRate(object sender, DataColumnChangeEventArgs e)
        {
            // Prevent infinite recursion
            this.UnhookRowChangeEventHandlers();

            try
            {
                NullableInt employeeID = null;
                NullableInt projectID = null;
                int typeID = 0;

                bool calculateRates = false;

                // employee changed:  employee, timeType
                if (e.Column == this.m_oEmployeeIDColumn)
                {
                    // A cleared employee returns early; the finally block still rehooks the
                    // handlers.
                    employeeID = (NullableInt) e.ProposedValue;
                    if (employeeID.IsNull)
                    {
                        // cannot calculate rates unless we have an employee
                        return;
                    }

                    EmployeeRate oRate = this.m_oData.GetEmployeeRate(employeeID.ID);

                    if (oRate != null)
                    {
                        // set time type to employee's default if it's there
                        e.Row[this.m_oTimeTypeIDColumn] = oRate.DefaultTimeTypeID;
                    }

                    projectID = new NullableInt(e.Row[this.m_oProjectIDColumn]);
                    typeID = (int) e.Row[this.m_oTimeTypeIDColumn];
                    calculateRates = true;
                }

                // project changed: project
                else if (e.Column == this.m_oProjectIDColumn)
                {
                    employeeID = (NullableInt) e.Row[this.m_oEmployeeIDColumn];
                    projectID = new NullableInt(e.ProposedValue);
                    typeID = (int) e.Row[this.m_oTimeTypeIDColumn];
                    calculateRates = true;
                }

                // time type changed: employee, project timeType
                else if (e.Column == this.m_oTimeTypeIDColumn)
                {
                    employeeID	= (NullableInt) e.Row[this.m_oEmployeeIDColumn];
                    projectID	= new NullableInt(e.Row[this.m_oProjectIDColumn]);
                    typeID		= (int) e.ProposedValue;
                    calculateRates = true;
                }

                if (calculateRates)
                {
                    this.SetRateFromChangedEmployeeProject(employeeID, projectID, typeID, e.Row);
                }
            }
            finally
            {
                this.HookRowChangeEventHandlers();
            }
        }

        /// <summary>
        /// Gets the time type, employee-project link, project and employee rate, from loaded caches
        /// when ready and the database otherwise, then computes the four rates. Only non-null rates
        /// are written. A null currentRow writes them as column defaults for new rows instead of
        /// into a row.
        /// </summary>
        protected void SetRateFromChangedEmployeeProject (NullableInt employeeID, NullableInt projectID, int typeID, DataRow currentRow)
        {
            // Shouldn't return against of selection is correctly handled
            if (employeeID.IsNull)
            {
                return;
            }

            // Get the timeType
            TimeTypeSelect timeType;
            if (this.m_oTimeTypeIDStyle.Hash.Contains(typeID))
            {
                timeType = (TimeTypeSelect) this.m_oTimeTypeIDStyle.Hash[typeID];
            }
            else
            {
                // An unknown type ID gives an empty type, so the lookup still runs with no
                // type-specific rate.
                timeType = new TimeTypeSelect();
            }

            // Get the employeeProject
            EmployeeProjectSelect oEmployeeProject = null;
            // Before the worker has filled the hash, each lookup reads the employee-project rate
            // as of today from the database.
            if (this.m_oData.EmployeeProjectRatesLoaded)
            {
                oEmployeeProject = this.m_oData.EmployeeProjectsHash.Get(employeeID.ID, projectID.ID);
            }
            else
            {
                using (SqlConnection cn = this.m_oGlobal.OpenConnection())
                {
                    oEmployeeProject = EmployeeProjects.Select(cn, employeeID.ID, projectID.ID, System.DateTime.Today);
                }
            }

            // Get the project
            ProjectX oProject = null;
            if (this.m_oData.ProjectsLoaded)
            {
                // Once projects are loaded the project comes from the combo's items; a project
                // missing there stays null.
                if (this.m_oProjectIDColumnStyle.Hash.Contains(projectID.ID))
                {
                    oProject = (ProjectX) this.m_oProjectIDColumnStyle.Hash[projectID.ID];
                }
            }
            else
            {
                using (SqlConnection cn = this.m_oGlobal.OpenConnection())
                {
                    oProject = Projects.Select(cn, projectID.ID);
                }
            }

            // Get the employeeRate
            EmployeeRate oEmployeeRate = this.m_oData.GetEmployeeRate(employeeID.ID);

            // Looking up stuff
            NullableDecimal payRate;
            NullableDecimal billingRate;
            NullableDecimal fixedPay;
            NullableDecimal fixedBilling;

            EmployeeTimes.GetTimeCardRates(oEmployeeRate, timeType, oEmployeeProject, oProject, out billingRate, out payRate, out fixedBilling, out fixedPay);

            // The grid is refreshed only when at least one rate was found.
            bool flushChange = !payRate.IsNull || !billingRate.IsNull || !fixedPay.IsNull || !fixedBilling.IsNull;

            // Set default pay rate
            if (!payRate.IsNull)
            {
                if (currentRow == null)
                {
                    this.m_oPayRateColumn.DefaultValue = payRate.Decimal;
                }
                else
                {
                    currentRow[this.m_oPayRateColumn] = payRate.Decimal;
                }
            }

            // Set default billing rate
            if (!billingRate.IsNull)
            {
                if (currentRow == null)
                {
                    this.m_oBillingRateColumn.DefaultValue = billingRate.Decimal;
                }
                else
                {
                    currentRow[this.m_oBillingRateColumn] = billingRate.Decimal;
                }
            }

            // Set default fixed pay
            if (!fixedPay.IsNull)
            {
                if (currentRow == null)
                {
                    this.m_oFixedPayColumn.DefaultValue = fixedPay.Decimal;
                }
                else
                {
                    currentRow[this.m_oFixedPayColumn] = fixedPay.Decimal;
                }
            }

            // Set default fixed billing
            if (!fixedBilling.IsNull)
            {
                if (currentRow == null)
                {
                    this.m_oFixedBillingColumn.DefaultValue = fixedBilling.Decimal;
                }
                else
                {
                    currentRow[this.m_oFixedBillingColumn] = fixedBilling.Decimal;
                }
            }

            if (flushChange)
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// Saves all pending changes in one transaction. Rollback errors are ignored so the
        /// original exception is rethrown. Changes are accepted only after commit, so after a
        /// failure all row states stay pending and a new save retries the same work.
        /// </summary>
        public void Save ()
        {
            using (SqlConnection cn = this.m_oGlobal.OpenConnection())
            {
                SqlTransaction transaction = cn.BeginTransaction ();
                try
                {
                    this.Save(transaction);
                    transaction.Commit();
                }
                catch
                {
                    try
                    {
                        transaction.Rollback ();
                    }catch{}

                    throw;
                }
            }

            this.AcceptChanges();
        }

        /// <summary>
        /// Writes deletes, then updates, then inserts inside the caller's transaction, then calls
        /// SaveAlso. On a failure the error is rethrown with the entry's employee and time added: a
        /// SQL error as a FriendlyException with a friendly text, anything else as an
        /// ApplicationException that keeps the original.
        /// </summary>
        public void Save (SqlTransaction transaction)
        {
            // A pending grid edit is committed while the row handlers are still hooked, so it is
            // validated, recalculated and included in the row states selected below.
            this.EndCurrentEdit ();

            // Prevent infinite looping (change event handlers are not supposed to allow value changes)
            this.UnhookRowChangeEventHandlers();

            try
            {
                EmployeeTime timecard = null;
                DataRow changedRow = null;

                try
                {
                    // Find deleted rows
                    DataRow[] rows = this.Table.Select("", "", DataViewRowState.Deleted);
                    if (rows != null)
                    {
                        foreach (DataRow row in rows)
                        {
                            changedRow = row;
                            timecard = new EmployeeTime();
                            this.FillItemFromRow(null, transaction, timecard, row, DataRowVersion.Original);

                            int itemID = (int) row[this.m_oItemIDColumn, DataRowVersion.Original];

                            EmployeeTimes.Delete(transaction, itemID);
                        }
                    }
                    // changedRow is set only while deleting, so only a failed delete brings its
                    // row back in the grid.
                    changedRow = null;

                    // Find modified rows
                    rows = this.Table.Select("", "", DataViewRowState.ModifiedCurrent);
                    if (rows != null)
                    {
                        foreach (DataRow row in rows)
                        {
                            int itemID = (int) row[this.m_oItemIDColumn];
                            timecard = new EmployeeTime();
                            this.FillItemFromRow(null, transaction, timecard, row, DataRowVersion.Current);

                            timecard.Update(transaction, itemID);
                        }
                    }
            
                    // Find added rows
                    rows = this.Table.Select("", "", DataViewRowState.Added);
                    if (rows != null)
                    {
                        foreach (DataRow row in rows)
                        {
                            timecard = new EmployeeTime();
                            this.FillItemFromRow(null, transaction, timecard, row, DataRowVersion.Current);

                            // Column 0 is ItemID, so the new database ID goes into the added row.
                            row[0] = timecard.Insert(transaction);
                        }
                    }
                }
                catch (Exception e)
                {
                    string m;
                    SqlException sqlException = Data.GetInnerSqlException (e, out m);
                    if (sqlException != null)
                    {
                        m = TALLETRAUtilities.GetFriendlySqlMessage(sqlException);
                    }

                    // timecard holds the entry in progress when the failure happened, which lets
                    // the message name its employee and time.
                    if (timecard != null)
                    {
                        if (changedRow != null)
                        {
                            changedRow.RejectChanges();
                            m += " The timecard entry was resurrected.";
                        }

                        string name = People.GetFullNameFromPersonID(transaction, timecard.EmployeeID);
                        m = m + " (" + name;

                        // With no Date column the message gives start and end times; otherwise the
                        // date and the duration as hours text.
                        if (this.m_oDateColumn == null)
                        {
                            m = m + " at " + timecard.In.ToShortTimeString();

                            if (timecard.Seconds != 0)
                            {
                                m = m + " to " + timecard.In.AddSeconds(timecard.Seconds).ToShortTimeString();
                            }
                        }
                        else
                        {
                            m = m + " on " + timecard.In.ToShortDateString();
                            if (timecard.Seconds != 0)
                            {
                                m = m + "," + NullableDate.ConvertSecondsToHoursText(timecard.Seconds, HoursDaysFormat.ShortBrief);
                            }
                        }
                        m = m + ")";
                    }

                    if (sqlException == null)
                    {
                        throw new ApplicationException(m, e);
                    }
                    else
                    {
                        throw new FriendlyException(m);
                    }
                }

                // Runs after the rows are saved, in the same transaction, with the row handlers
                // still unhooked.
                this.SaveAlso(transaction);
            }
            finally
            {
                this.HookRowChangeEventHandlers();
            }
        }

        /// <summary>
        /// If derived controls need to call additional save methods, overload this method
        /// </summary>
        protected virtual void SaveAlso (SqlTransaction transaction)
        {
        }

        /// <summary>
        /// Opens the schema editor as a modal dialog over this control and disposes it after it
        /// closes.
        /// </summary>
        private void btnSchemas_Click(object sender, System.EventArgs e)
        {
            using (frmTimeSchemas frmTimeSchemas = new frmTimeSchemas())
            {
                frmTimeSchemas.ShowDialog ( this , this.m_oGlobal);
            }
        }

        /// <summary>
        /// Accepts with handlers unhooked, so the state change does not run validation or mark the
        /// control dirty, then clears Dirty.
        /// </summary>
        public override void AcceptChanges()
        {
            this.UnhookRowChangeEventHandlers();

            try
            {
                base.AcceptChanges();
                this.Dirty = false;
            }
            finally
            {
                this.HookRowChangeEventHandlers();
            }
        }

        /// <summary>
        /// Aborts the loader only while it is running, removes the schema sync subscription added
        /// in Init, and disposes the designer components, which include both timers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.m_oWorkerThread != null && this.m_oWorkerThread.ThreadState == System.Threading.ThreadState.Running)
                {
                    this.m_oWorkerThread.Abort();
                    this.m_oWorkerThread = null;
                }

                if (this.m_oGlobal != null)
                {
                    this.m_oGlobal.Syncs.TimeSchemaSync.Unsubscribe(new RequerySyncDelegate(this.RepaintColumns));
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the schema combo, its button and label sit in a 32-pixel strip above
        /// the grid host. Both timers are owned by components, with tmrAreProjectsLoaded set to 250
        /// ms and tmrMassChange to 500 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ctlSchema = new SelriVel.ctlSelectTimeSchema();
            this.btnSchemas = new System.Windows.Forms.Button();
            this.tmrAreProjectsLoaded = new System.Windows.Forms.Timer(this.components);
            this.tmrMassChange = new System.Windows.Forms.Timer(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.pnlHost.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHost
            // 
            this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.pnlHost.Dock = System.Windows.Forms.DockStyle.None;
            this.pnlHost.Location = new System.Drawing.Point(0, 32);
            this.pnlHost.Size = new System.Drawing.Size(768, 264);
            // 
            // ctlSchema
            // 
            this.ctlSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlSchema.Location = new System.Drawing.Point(80, 0);
            this.ctlSchema.MaxDropDownItems = 8;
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
            // tmrMassChange
            // 
            this.tmrMassChange.Interval = 500;
            this.tmrMassChange.Tick += new System.EventHandler(this.tmrMassChange_Tick);
            // 
            // label2
            // 
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 21);
            this.label2.TabIndex = 0;
            this.label2.Text = "Time Schema";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlTimeBase
            // 
            this.Caption = "";
            this.Controls.Add(this.pnlHost);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnSchemas);
            this.Controls.Add(this.ctlSchema);
            this.Name = "ctlTimeBase";
            this.Size = new System.Drawing.Size(768, 296);
            this.pnlHost.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Loader run on the worker thread. Results go into public fields, and lock-guarded flags
        /// tell the UI thread which parts are ready: first the employee-project hash, then
        /// projects, types and status items, last the employee rate table.
        /// </summary>
        private class AsyncLoad
        {
            QuaroTo.Global m_oGlobal;
            /// <summary>
            /// Null means load employee projects and rates for all employees as of today; otherwise
            /// only for this employee.
            /// </summary>
            NullableInt m_oEmployeeID = NullableInt.Null;

            public ProjectSelect[] ActiveProjects;
            public ProjectSelect[] InactiveProjects;
            public TimeTypeSelect[] Types;
            public EmployeeProjectsHash EmployeeProjectsHash = new EmployeeProjectsHash();
            public Hashtable EmployeeRates;
            public IListItem[] StatusItems;

            private bool m_fProjectsLoaded;
            private bool m_fEmployeeProjectRatesLoaded;
            private bool m_fEmployeeRatesLoaded;
            private Exception m_oException;
           

            public AsyncLoad (Global global, NullableInt employeeID)
            {
                this.m_oGlobal = global;
                employeeID.CopyTo(this.m_oEmployeeID);
            }

            /// <summary>
            /// Thread entry point: exceptions are stored instead of ending the thread, so the UI
            /// timer can rethrow them on its own thread.
            /// </summary>
            public void Work ()
            {
                // Wraps exceptions thrown so that the caller can wait until finished
                try
                {
                    this.WorkUnsafe();
                }
                catch (Exception e)
                {
                    this.Exception = e;
                }
            }

            /// <summary>
            /// Returns a cached rate once the rate table has loaded; otherwise queries today's rate
            /// for the employee. A rate is cached only after EmployeeRates has been assigned, since
            /// before that the table is null. The result is null when no rate is found.
            /// </summary>
            public EmployeeRate GetEmployeeRate (int employeeID)
            {
                EmployeeRate rate = null;

                bool ratesLoaded = this.EmployeeRatesLoaded;

                if (ratesLoaded && this.EmployeeRates.Contains(employeeID))
                {
                    rate = (EmployeeRate) this.EmployeeRates[employeeID];
                }
                else
                {
                    using (SqlConnection cn = this.m_oGlobal.OpenConnection())
                    {
                        rate = WellaRia.EmployeeRates.Select(cn, NullableInt.Int(employeeID), NullableInt.Null, NullableInt.Null, System.DateTime.Today);
                    }

                    if (ratesLoaded && rate != null)
                    {
                        this.EmployeeRates[employeeID] = rate;
                    }
                }

                return rate;
            }

            /// <summary>
            /// Reads projects, types, status items and employee projects on one connection, closed
            /// in finally before the results are published.
            /// </summary>
            private void WorkUnsafe ()
            {              
                bool authorized;
                EmployeeProjectSelect[] oEmployeeProjects;

                // Get all projects in an active, available-to-assign status
                SqlConnection cn = Data.OpenConnection(this.m_oGlobal.ConnectionString);

                try
                {
                    this.ActiveProjects = Projects.List(cn, ProjectFilter.ActiveOnly);
                    this.InactiveProjects = Projects.List(cn, ProjectFilter.Inactive);

                    this.Types = TimeTypes.List(cn);
                    this.StatusItems = EmployeeTimes.ListStatusItems(cn);

                    if (this.m_oEmployeeID.IsNull)
                    {
                        // All employees: projects assigned as of today. One employee: that
                        // employee's projects as of today.
                        oEmployeeProjects = EmployeeProjects.List(cn, EmployeeProjectFilter.AsOf(cn, TriState.True, System.DateTime.Today), out authorized);
                    }
                    else
                    {
                        oEmployeeProjects = EmployeeProjects.List(cn, EmployeeProjectFilter.Employee(cn, this.m_oEmployeeID.ID, NullableDate.Today), out authorized);
                    }
                }
                finally
                {
                    if (cn != null)
                    {
                       cn.Dispose();
                    }
                }

                // The hash is filled before both flags are set, so a reader that sees
                // ProjectsLoaded also finds the employee-project rates ready.
                this.EmployeeProjectsHash.Add(oEmployeeProjects);
                this.EmployeeProjectRatesLoaded = true;

                this.ProjectsLoaded = true;

               
                // Employee rates are read last on a second connection; EmployeeRatesLoaded is set
                // only after the table is assigned.
                using (cn = Data.OpenConnection(this.m_oGlobal.ConnectionString))
                {
                    this.EmployeeRates = WellaRia.EmployeeRates.Hash(cn, this.m_oEmployeeID);
                }

                this.EmployeeRatesLoaded = true;
            }

            /// <summary>
            /// Each property locks this instance, so flags and the exception written by the worker
            /// are seen by the UI thread.
            /// </summary>
            public Exception Exception
            {
                get { lock (this) { return this.m_oException; } }
                set { lock (this) { this.m_oException = value;} }
            }

            public bool ProjectsLoaded
            {
                get { lock (this) { return this.m_fProjectsLoaded; } }
                set { lock (this) { this.m_fProjectsLoaded = value; } }
            }

            public bool EmployeeRatesLoaded
            {
                get { lock (this) { return this.m_fEmployeeRatesLoaded; } }
                set { lock (this) { this.m_fEmployeeRatesLoaded = value; } }
            }

            public bool EmployeeProjectRatesLoaded
            {
                get { lock (this) { return this.m_fEmployeeProjectRatesLoaded; } }
                set { lock (this) { this.m_fEmployeeProjectRatesLoaded = value; } }
            }
        }

        /// <summary>
        /// Two-level lookup of employee-project records: employee ID first, then project ID. A
        /// later record for the same pair replaces an earlier one.
        /// </summary>
        class EmployeeProjectsHash
        {
            Hashtable m_oKeyedByEmployeeID = new Hashtable();

            public void Add (EmployeeProjectSelect[] items)
            {
                foreach (EmployeeProjectSelect item in items)
                {
                    this.Add(item);
                }
            }

            /// <summary>
            /// Creates the inner table the first time an employee appears.
            /// </summary>
            public void Add (EmployeeProjectSelect item)
            {
                Hashtable employees;
                if (this.m_oKeyedByEmployeeID.ContainsKey(item.EmployeeID))
                {
                    employees = (Hashtable) this.m_oKeyedByEmployeeID[item.EmployeeID];
                }
                else
                {
                    employees = new Hashtable();
                    this.m_oKeyedByEmployeeID[item.EmployeeID] = employees;
                }

                employees[item.ProjectID] = item;
            }

            /// <summary>
            /// Returns null when the employee or the project under that employee is missing, so
            /// callers fall back to other rates.
            /// </summary>
            public EmployeeProjectSelect Get (int employeeID, int projectID)
            {
                if (this.m_oKeyedByEmployeeID.Contains(employeeID) == false)
                {
                    return null;
                }

                Hashtable oEmployee = (Hashtable) this.m_oKeyedByEmployeeID[employeeID];
                
                if (oEmployee.Contains(projectID) == false)
                {
                    return null;
                }

                return (EmployeeProjectSelect) oEmployee[projectID];
            }
        }
    }
}
