/*
 * Builds a printable report that stacks one subreport per employee timecard list down its detail
 * section, optionally separated by page breaks, and exposes page-by-page progress to another
 * thread. Callers construct it, call AddEmployeeList for each list, then call SetWidth after the
 * last one so orientation and widths match the widest list. During the run, FetchData yields a
 * single record so the detail prints once, and each page footer bumps a counter, honors a pending
 * cancel and pumps the UI message loop. Progress state is guarded by locking the report instance,
 * which GetCurrent, Cancel, Total and Exception all share.
 */
namespace TorvaTor
{
    using System;
    using DataDynamics.ActiveReports;
    using WellaRia;
    using DataDynamics.ActiveReports.Document;
    using System.Data;

    public class rptTimecard : DataDynamics.ActiveReports.ActiveReport, WelleFen.IAsyncProgress
    {
        /// <summary>
        /// Shares the base loader's signature, so calls made through this class, including the one
        /// in InitializeReport, run this empty body; the constructors call base.LoadLayout
        /// explicitly to load the layout.
        /// </summary>
        public void LoadLayout(Type type, string name)
        {
        }

        //Our field declarations
        private string m_tRootPath;
        private string m_tCurrentText = "";
        private bool m_fCancel;
        /// <summary>
        /// Counts formatted pages, while m_iTotal counts added lists.
        /// </summary>
        private int m_iCurrent = 0;
        private int m_iTotal = 0;
        private Exception m_oException = null;

        /// <summary>
        /// Vertical position in inches where the next detail control is placed.
        /// </summary>
        private float y = 0;
        /// <summary>
        /// Starts at the portrait threshold used by SetWidth, so it only grows past 7 when a list
        /// is wider.
        /// </summary>
        private float m_fMaxPrintWidth = 7f;
        /// <summary>
        /// Lets FetchData report one record and then end.
        /// </summary>
        private bool m_fLast = false;

        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDatebot = null;
        private DataDynamics.ActiveReports.TextBox txtPages = null;
        private DataDynamics.ActiveReports.Label lblPage = null;

        public rptTimecard()
        {
            m_tRootPath = "";
            base.LoadLayout(GetType(), "TorvaTor.rptTimecard.rpx");
            MyInit();
        }

        public rptTimecard(string root)
        {
            m_tRootPath = root;
            // The root is concatenated directly, so it must end with a path separator.
            string layout = root + "rptTimecard.rpx";
            if (System.IO.File.Exists(layout))
            {
                LoadLayout(layout);
            }
            else
            {
                // Falls back to the embedded layout when no file exists under the root.
                base.LoadLayout(GetType(), "TorvaTor.rptTimecard.rpx");
            }

            MyInit();
        }

        private void MyInit()
        {
            //Initialize our report
            InitializeReport();
            //Load the report headers with an initial setting of the current period
            rptMatrix.InitReportHeaders(this, null, true);

            lblDatebot.Text = DateTime.Now.ToShortDateString();
        }

        public Exception Exception
        {
            get
            {
                lock (this)
                {
                    return m_oException;
                }
            }
            set
            {
                lock (this)
                {
                    m_oException = value;
                }
            }
        }

        public bool Cancel
        {
            get
            {
                lock (this)
                {
                    return m_fCancel;
                }
            }
            set
            {
                lock (this)
                {
                    m_fCancel = value;
                }
            }
        }

        public void GetCurrent(out string text, out int progress)
        {
            lock (this)
            {
                // Clamps progress to the total; with 3 lists and 5 pages formatted, progress reads
                // 3.
                if (m_iCurrent < m_iTotal)
                {
                    progress = m_iCurrent;
                }
                else
                {
                    progress = m_iTotal;
                }

                text = m_tCurrentText;
            }
        }

        public int Total
        {
            get
            {
                lock (this)
                {
                    return m_iTotal;
                }
            }
            set
            {
                lock (this)
                {
                    m_iTotal = value;
                }
            }
        }

        public void AddEmployeeList(
            DataTable dataSource,
            string employee,
            DateTime start,
            DateTime stop,
            string projectLabel,
            TimecardColumnEnum columnMask,
            LayoutColumnCollectionFlagEnum layoutColumnsFlag,
            bool pageBreak,
            bool showWeeklyTotal)
        {
            // Goes through the locked property so a polling thread sees a consistent total.
            Total++;

            rptTimecard_List list;
            SubReport sr;

            list = new rptTimecard_List(m_tRootPath);
            list.Init(
                dataSource,
                employee,
                start,
                stop,
                projectLabel,
                columnMask,
                layoutColumnsFlag,
                showWeeklyTotal,
                !pageBreak);

            sr = new SubReport();
            sr.Report = list;
            sr.CanGrow = true;
            sr.CanShrink = true;
            sr.Left = 0;
            sr.Top = y;
            sr.Width = list.PrintWidth;
            // A one-inch placeholder that grows with CanGrow; y advances by that height, so
            // without breaks lists sit at tops 0, 1, 2.
            sr.Height = 1;
            if (m_fMaxPrintWidth < sr.Width)
            {
                m_fMaxPrintWidth = sr.Width;
            }
            y += sr.Height;

            this.Detail.Controls.Add(sr);

            // With a break, a list at 0 leaves y at 1, the break goes at 1.01 and the next list
            // starts at 1.02.
            if (pageBreak)
            {
                y += .01f;
                DataDynamics.ActiveReports.PageBreak br = new DataDynamics.ActiveReports.PageBreak();
                br.Visible = true;
                br.Enabled = true;
                br.Top = y;
                y += .01f;
                this.Detail.Controls.Add(br);
            }

        }

        public void SetWidth()
        {
            this.PrintWidth = m_fMaxPrintWidth;
            // A widest list of 8.5 inches switches to landscape; exactly 7 stays portrait.
            if (m_fMaxPrintWidth <= 7f)
            {
                this.PageSettings.Orientation = PageOrientation.Portrait;
            }
            else
            {
                base.PageSettings.Orientation = PageOrientation.Landscape;
            }

            // Right-aligns the page count and places its label directly to its left.
            txtPages.Left = PrintWidth - txtPages.Width;
            lblPage.Left = txtPages.Left - lblPage.Width;

            SubReport sr;
            // Stretches every subreport to the widest list so all columns line up.
            foreach (ARControl ctl in this.Detail.Controls)
            {
                sr = ctl as SubReport;
                if (sr != null)
                {
                    sr.Width = m_fMaxPrintWidth;
                }
            }
        }

        private void rptTimecard_FetchData(object sender, DataDynamics.ActiveReports.ActiveReport.FetchEventArgs eArgs)
        {
            //We have to explicitly move this along!
            eArgs.EOF = m_fLast;
            // The first call returns EOF false and the second true, so the detail section is
            // formatted once.
            m_fLast = true;
        }

        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            lock (this)
            {
                m_iCurrent++;
                m_tCurrentText = m_iCurrent.ToString();
                if (m_fCancel)
                {
                    // Stops the run at the next page once Cancel has been set.
                    base.Cancel();
                }
            }

            // Pumps messages outside the lock so the UI can repaint and set Cancel mid-run.
            System.Windows.Forms.Application.DoEvents();
            this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
        }

        public void InitializeReport()
        {
            this.LoadLayout(this.GetType(), "TorvaTor.rptTimecard.rpx");
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            // The casts depend on the footer controls staying in this order in the layout.
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
            this.FetchData += new DataDynamics.ActiveReports.ActiveReport.FetchEventHandler(this.rptTimecard_FetchData);
        }
    }
}
