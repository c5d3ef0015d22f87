/*
 * Lists employee benefit enrollments in a sortable list view and opens an editor for the selected
 * row. Init copies the user's benefit filter and the connection string into a MyAsyncRequery and
 * subscribes to a benefits sync. Requery runs a fresh MyAsyncRequery on a worker thread behind a
 * busy dialog. Only a finished run replaces m_oAsyncRequery, after which RefreshList turns its
 * Benefits into rows. The control is its own list sorter: it hands each row's Tag to an
 * EmployeeBenefitSelectComparer whose column and direction are set by header clicks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using WellaRia;
using PrisaTia;
using WelleFen;
using QuaroTo;

namespace TalriRex
{
    public class ctlBenefitEnrollment : ctlAxDetailBase, IComparer
    {
        private ColumnHeader colProvider;
        private ColumnHeader colPlan;
        private ColumnHeader colCoverage;
        private ColumnHeader colEligibility;
        private ColumnHeader colNote;
        private ColumnHeader colIndividualNumber;
        private ColumnHeader colGroupNumber;
        private ColumnHeader colPremiums;
        private ColumnHeader colEmployee;
        private ColumnHeader colBenefit;
        private ColumnHeader colDOB;
        private ColumnHeader colZIP;
        private ColumnHeader colVolume;
        private Container components = null;
        /// <summary>
        /// Optional source of the seniority date given to the benefit editor; when it is null,
        /// EditObject passes NullableDate.Null.
        /// </summary>
        private ReturnDateTimeDelegate m_fnGetSeniority;

        private Global m_oGlobal;
        /// <summary>
        /// Holds the last finished query. Its Filter and ConnectionString are copied by each
        /// Requery, and its Benefits feed RefreshList.
        /// </summary>
        private MyAsyncRequery m_oAsyncRequery = new MyAsyncRequery();
        private EmployeeBenefitSelectComparer m_oComparer = new EmployeeBenefitSelectComparer();

        public ctlBenefitEnrollment()
        {
            InitializeComponent();
        }

        public void Init(
            Global global,
            ReturnDateTimeDelegate fnGetSeniority
        )
        {
            m_fnGetSeniority = fnGetSeniority;
            m_oAsyncRequery.Filter = global.UserSettings.BenefitFilter;
            m_oAsyncRequery.ConnectionString = global.ConnectionString;
            m_oGlobal = global;
            // The sync calls RequeryIfNotTooLong; Dispose removes this subscription again.
            m_oGlobal.Syncs.BenefitsSync2.Subscribe(new VoidDelegate(RequeryIfNotTooLong));
            lvItems.ListViewItemSorter = this;
        }

        private void RequeryIfNotTooLong()
        {
            // Sync-triggered reloads run only while the list holds fewer than 269 rows: with 268
            // rows it requeries, with 269 or more it keeps the current rows until Requery is
            // called directly.
            if (lvItems.Items.Count < 269) Requery();
        }

        public void Requery()
        {
            // Each run gets its own worker object, so a canceled or failed run never touches
            // m_oAsyncRequery and the list keeps its previous results.
            MyAsyncRequery requery = new MyAsyncRequery();
            requery.Filter = m_oAsyncRequery.Filter;
            requery.ConnectionString = m_oAsyncRequery.ConnectionString;
            Thread t = new Thread(new ThreadStart(requery.Work));
            t.Start();
            using (frmBusyMessageCancel f = new frmBusyMessageCancel())
            {
                f.ShowDialog(this, t, "Retrieving enrollment...", TimeSpan.MaxValue, true);
            }
            // Canceled stays true until Work reaches its last step, so if the dialog closes before
            // the query ends, the run is dropped here.
            if (requery.Canceled) return;
            if (requery.Exception != null)
            {
                // A failure on the worker thread is rethrown on this thread, with the original
                // exception kept as the inner exception.
                throw new ApplicationException(requery.Exception.Message, requery.Exception);
            }
            m_oAsyncRequery = requery;
            RefreshList();
        }

        /// <summary>
        /// Returns 0 when either item is not a ListViewItem or its Tag is not an
        /// EmployeeBenefitSelect; otherwise m_oComparer decides using its SortColumn and
        /// Descending.
        /// </summary>
        public new int Compare(object a, object b)
        {
            ListViewItem itemA = a as ListViewItem;
            ListViewItem itemB = b as ListViewItem;

            if (itemA == null || itemB == null)
            {
                return 0;
            }

            EmployeeBenefitSelect objectA = itemA.Tag as EmployeeBenefitSelect;
            EmployeeBenefitSelect objectB = itemB.Tag as EmployeeBenefitSelect;

            if (objectA == null || objectB == null)
            {
                return 0;
            }

            return m_oComparer.Compare(objectA, objectB);
        }

        private void lvItems_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ColumnHeader clickedColumn = lvItems.Columns[e.Column];
            EmployeeBenefitFieldEnum column = ConvertColumnObjectToColumnNumber(clickedColumn);

            // Clicking the sorted column again flips the direction, while another column starts
            // ascending; clicking Plan, Plan, then Provider gives Plan ascending, Plan descending,
            // then Provider ascending.
            if (column == m_oComparer.SortColumn)
                { m_oComparer.Descending = !m_oComparer.Descending; }
            else
                { m_oComparer.Descending = false; }

            m_oComparer.SortColumn = column;
            lvItems.Sort();
        }

        /// <summary>
        /// Maps a header to the field the comparer sorts by; a header not matched below falls back
        /// to Employee.
        /// </summary>
        private EmployeeBenefitFieldEnum ConvertColumnObjectToColumnNumber(ColumnHeader column)
        {
            if (column == colEmployee) return EmployeeBenefitFieldEnum.Employee;
            else if (column == colDOB) return EmployeeBenefitFieldEnum.DOB;
            else if (column == colBenefit) return EmployeeBenefitFieldEnum.Benefit;
            else if (column == colEligibility) return EmployeeBenefitFieldEnum.Enrollment;
            else if (column == colProvider) return EmployeeBenefitFieldEnum.Provider;
            else if (column == colPlan) return EmployeeBenefitFieldEnum.Plan;
            else if (column == colCoverage) return EmployeeBenefitFieldEnum.Coverage;
            else if (column == colVolume) return EmployeeBenefitFieldEnum.Volume;
            else if (column == colIndividualNumber) return EmployeeBenefitFieldEnum.IndividualPolicyNumber;
            else if (column == colGroupNumber) return EmployeeBenefitFieldEnum.GroupPolicyNumber;
            else if (column == colPremiums) return EmployeeBenefitFieldEnum.EmployeePremium;
            else if (column == colNote) return EmployeeBenefitFieldEnum.Note;
            else return EmployeeBenefitFieldEnum.Employee;
        }

		public void RefreshList()
		{
			// EndRefreshingList in the finally block runs even when building a row throws or the
			// loop stops early.
			BeginRefreshingList(m_oAsyncRequery.Benefits.Length);

			try
			{
                string dateFormat = NullableDate.GetShortDateYYFormatString();

                foreach (EmployeeBenefitSelect item in m_oAsyncRequery.Benefits)
                {
                    // This is the base control's Canceled flag, not the query's; breaking keeps
                    // the rows already added.
                    if (Canceled) break;

                    // Values fill the columns by position, so they must follow the header order
                    // set in InitializeComponent, from Employee, DOB and ZIP through Premiums and
                    // Note.
                    ArrayList columnValues = new ArrayList(20);
                    columnValues.Add(item.Employee);
                    columnValues.Add(item.DOB.ToString("", dateFormat));
                    columnValues.Add(item.ZIP);
                    columnValues.Add(item.Benefit);
                    columnValues.Add(item.Enrollment);      
                    columnValues.Add(item.Provider);
                    columnValues.Add(item.Plan);
                    columnValues.Add(item.Coverage);
                    columnValues.Add(item.Volume.ToString(" "));
                    columnValues.Add(item.IndividualPolicyNumber);
                    columnValues.Add(item.GroupPolicyNumber);

                    // A zero premium shows as None; EmployeePremium 0 with EmployerPremium 125.5
                    // gives "None / 125.50".
                    string premiumText;
                    if (item.EmployeePremium == 0)
                        premiumText = "None";
                    else
                        premiumText = item.EmployeePremium.ToString("0.00");
                    premiumText += " / ";
                    if (item.EmployerPremium == 0)
                        premiumText += "None";
                    else
                        premiumText += item.EmployerPremium.ToString("0.00");
                    columnValues.Add(premiumText);

                    columnValues.Add(item.Note);
                    AddItem(item, columnValues);
                }
            }
            finally
            {
                EndRefreshingList();
            }
        }

        protected override void EditObject()
        {
            if (lvItems.SelectedItems.Count > 0)
            {
                ListViewItem selection = lvItems.SelectedItems[0];
                // The Tag is cast directly here, whereas Compare tolerates other Tag types.
                EmployeeBenefitSelect benefit = (EmployeeBenefitSelect)selection.Tag;
                using(frmEmployeeBenefit frm = new frmEmployeeBenefit())
                {
                    NullableDate seniority = NullableDate.Null;
                    if (m_fnGetSeniority != null)
                    {
                        seniority.Date = m_fnGetSeniority();
                    }
                    frm.ShowDialogForUpdate(this, m_oGlobal, benefit.EmployeeID, benefit.BenefitID, seniority);
                    if (frm.Saved) Requery();
                }
            }
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                // m_oGlobal is null when Init never ran, and then there is no subscription to
                // remove.
                if (m_oGlobal != null) m_oGlobal.Syncs.BenefitsSync2.Unsubscribe(new VoidDelegate(RequeryIfNotTooLong));
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            colEmployee = new ColumnHeader();
            colProvider = new ColumnHeader();
            colPlan = new ColumnHeader();
            colCoverage = new ColumnHeader();
            colEligibility = new ColumnHeader();
            colIndividualNumber = new ColumnHeader();
            colNote = new ColumnHeader();
            colGroupNumber = new ColumnHeader();
            colPremiums = new ColumnHeader();
            colBenefit = new ColumnHeader();
            colDOB = new ColumnHeader();
            colZIP = new ColumnHeader();
            colVolume = new ColumnHeader();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // lvItems
            // 

            lvItems.Columns.AddRange(new ColumnHeader[] {
			colEmployee,
			colDOB,
			colZIP,
			colBenefit,
			colEligibility,
			colProvider,
			colPlan,
			colCoverage,
			colVolume,
			colIndividualNumber,
			colGroupNumber,
			colPremiums,
			colNote});
            lvItems.HeaderStyle = ColumnHeaderStyle.Clickable;
            lvItems.Size = new System.Drawing.Size(456, 240);
            lvItems.TabIndex = 1;
            lvItems.ColumnClick += new ColumnClickEventHandler(this.lvItems_ColumnClick);
            // 
            // colEmployee
            // 
            colEmployee.Text = "Employee";
            colEmployee.Width = 120;
            // 
            // colProvider
            // 
            colProvider.Text = "Provider";
            colProvider.Width = 120;
            // 
            // colPlan
            // 
            colPlan.Text = "Plan";
            colPlan.Width = 120;
            // 
            // colCoverage
            // 
            colCoverage.Text = "Coverage";
            colCoverage.Width = 120;
            // 
            // colEligibility
            // 
            colEligibility.Text = "Eligibility & Enrollment";
            colEligibility.Width = 180;
            // 
            // colIndividualNumber
            // 
            colIndividualNumber.Text = "Ind Policy #";
            colIndividualNumber.Width = 90;
            // 
            // colNote
            // 
            colNote.Text = "Note";
            colNote.Width = 240;
            // 
            // colGroupNumber
            // 
            colGroupNumber.Text = "Group Policy #";
            colGroupNumber.Width = 90;
            // 
            // colPremiums
            // 
            colPremiums.Text = "Premiums (Employee / Employer)";
            colPremiums.TextAlign = HorizontalAlignment.Right;
            colPremiums.Width = 176;
            // 
            // colBenefit
            // 
            colBenefit.Text = "Benefit";
            colBenefit.Width = 120;
            // 
            // colDOB
            // 
            colDOB.Text = "DOB";
            colDOB.TextAlign = HorizontalAlignment.Right;
            // 
            // colZIP
            // 
            colZIP.Text = "ZIP / Postal";
            colZIP.Width = 90;
            // 
            // colVolume
            // 
            colVolume.Text = "Volume";
            colVolume.Width = 90;
            // 
            // Controls
            //
            Controls.AddRange(new Control[] { lnkRefreshing, lvItems, panel1 });
            // 
            // ctlBenefitEnrollment
            // 
            Name = "ctlBenefitEnrollment";
            Size = new System.Drawing.Size(456, 240);
            panel1.ResumeLayout(false);
            ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Carries one query run between threads: the UI thread sets Filter and ConnectionString,
        /// Work runs on the worker thread, and the UI thread then reads Canceled, Exception and
        /// Benefits. Every field access locks on the instance.
        /// </summary>
        private class MyAsyncRequery
        {
            /// <summary>
            /// Starts true and is reset to true when Work begins, so it reads false only once Work
            /// has finished, on success or on failure.
            /// </summary>
            private bool m_fCanceled = true;
            private String m_tConnectionString;
			public Exception m_oException = null;
            public BenefitFilter m_oFilter = new BenefitFilter();
            private EmployeeBenefitSelect[] m_oBenefits;

            public void Work()
            {
                bool isTruncated;
                BenefitFilter filter;
                string connectionString;

                // Results are reset and the inputs copied under the lock, and the query then runs
                // outside it, so the getters are not blocked for the length of the database call.
                lock(this)
                {
                    m_oBenefits = null;
                    m_oException = null;
				    m_fCanceled = true;
                    connectionString = m_tConnectionString;
                    filter = m_oFilter;
                }

                try
                {
                    EmployeeBenefitSelect[] items;
                    using (System.Data.SqlClient.SqlConnection oConn =
                        WelleFen.Data.OpenConnection(connectionString))
                    {
                        items = filter.List(oConn, out isTruncated);
                    }
                    lock(this) { m_oBenefits = items; }
                }
                catch (Exception ex)
                {
                    // The exception is stored for Requery to rethrow on the UI thread; Benefits
                    // stays null in that case.
                    lock(this) { m_oException = ex; }
                }

                lock(this) {
                    m_fCanceled = false;
                }
            }
            public EmployeeBenefitSelect[] Benefits { get { lock(this) { return m_oBenefits; } } }
            public bool Canceled { get { lock(this) { return m_fCanceled; } } }
            public Exception Exception { get { lock(this) { return m_oException; } } }
            public BenefitFilter Filter
            {
                get { lock(this) { return m_oFilter; } }
                set { lock(this) { m_oFilter = value; } }
            }
            public string ConnectionString
            {
                get { lock(this) { return m_tConnectionString; } }
                set { lock(this) { m_tConnectionString = value; } }
            }
        }
	}
}
