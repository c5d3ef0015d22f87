/*
 * Combines many employees into one printable report. Each AddEmployee call stacks a detail
 * subreport, a summary subreport or both into the single Detail section at a running vertical
 * offset, then adds a page break. ServerVersion and ShowDays must be set before the AddEmployee
 * calls, because each call reads them when building its subreports. FetchData yields exactly one
 * record, so the Detail section and all its stacked subreports render once. Progress, cancellation
 * and an exception slot are shared with another thread under lock(this); the page footer advances
 * progress and acts on a cancel request.
 */
using System;
using System.Collections;
using System.Data;
using WelleFen;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
    public class rptLeaveForEmployee : DataDynamics.ActiveReports.ActiveReport, IAsyncProgress
	{
        /// <summary>
        /// The unit word passed to each summary subreport and used in UsedHoursLabel; the ShowDays
        /// setter keeps all three in step.
        /// </summary>
        private string m_tUnits = "Hrs";
        private bool m_fShowDays;
        private string m_tCurrentText = "";
        private int m_iCurrent = 0;
        private int m_iTotal = 0;
        private bool m_fCancel;
        private System.Exception m_oException = null;
        public int ServerVersion;
        /// <summary>
        /// Stays true until an AddEmployee call receives a detail or summary table that has rows.
        /// </summary>
        public bool IsEmpty = true;
        public string UsedHoursLabel = "Used Hrs";

        /// <summary>
        /// The vertical offset for the next subreport or page break; it only grows as employees are
        /// added.
        /// </summary>
        private float y = 0f;
        /// <summary>
        /// Lets FetchData yield a single record: it is false on the first call and true afterwards.
        /// </summary>
        private bool m_fLast = false;
        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDatebot = null;
        private DataDynamics.ActiveReports.TextBox txtPages = null;
        private DataDynamics.ActiveReports.Label lblPage = null;

		public rptLeaveForEmployee()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
            TorvaTor.rptMatrix.InitReportHeaders(this, this.lblDatebot, false);
        }

        /// <summary>
        /// Setting true gives "Days" and "Used Days", and false gives "Hrs" and "Used Hrs".
        /// Changing it after AddEmployee does not alter subreports already built.
        /// </summary>
        public bool ShowDays
        {
            set 
            {
                m_fShowDays = value;
                m_tUnits = value ? "Days" : "Hrs";
                UsedHoursLabel = "Used " + m_tUnits;
            }
            get { return m_fShowDays; }
        }

        #region Method for managing cancellation and exceptions on a separate thread.
        public System.Exception Exception
        {
            get { lock(this) { return m_oException; } }
            set { lock(this) { m_oException = value; } }
        }
        public bool Cancel
        {
            get { lock(this) { return m_fCancel; } }
            set { lock(this) { m_fCancel = value; } }
        }
        /// <summary>
        /// Progress is capped at Total: with 3 employees added and 5 page footers formatted, it
        /// reports 3. The text is the footer count as a string.
        /// </summary>
        public void GetCurrent(out string text, out int progress)
        {
            lock(this)
            {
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
            get { lock(this) { return m_iTotal; } }
            set { lock(this) { m_iTotal = value; } }
        }
        #endregion

        /// <summary>
        /// Total counts every call, including calls that return false. Tables with zero rows are
        /// treated as null, and if both end up null nothing is added and false is returned.
        /// </summary>
        public bool AddEmployee(
            DataTable detail, 
            Hashtable daysHashedByLeaveID, 
            Hashtable typesHash,
            string detailTitle,
            string detailSubtitle,
            string totalLabel,
            DataTable summary, 
            string summaryTitle,
            DateTime filterStart,
            DateTime filterStop
            )
        {
            this.Total++;
            if (detail != null && detail.Rows.Count == 0)
            {
                detail = null;
            }
            if (summary != null && summary.Rows.Count == 0)
            {
                summary = null;
            }
            if (detail == null & summary == null)
            {
                return false;
            }

            this.IsEmpty = false;
            SubReport sr;
            // Each subreport is given height 1 and the offset advances by that. With both tables,
            // detail sits at 0, the summary at 1.3 after a 0.3 gap, and the page break at 2.31,
            // where the next employee begins.
            if (detail != null)
            {
                rpLeaveForEmployee_Detail r = new rpLeaveForEmployee_Detail();
                r.Init( daysHashedByLeaveID, typesHash, detail, this.ServerVersion, 
                    detailTitle, detailSubtitle, totalLabel, this.UsedHoursLabel, filterStart, filterStop, this.ShowDays );
                sr = new SubReport();
                sr.Report = r;
                sr.Left = 0.0f;
                sr.Top = y;
                sr.Width = this.PrintWidth;
                sr.Height = 1f;
                y += sr.Height;
                Detail.Controls.Add(sr);
            }
            if (summary != null)
            {
                if (detail != null)
                {
                    y += 0.3f;
                }
                rpLeaveForEmployee_Summary r = new rpLeaveForEmployee_Summary();
                r.Init( summary, summaryTitle, m_tUnits );
                sr = new SubReport();
                sr.Report = r;
                sr.Left = 0.0f;
                sr.Top = y;
                sr.Width = this.PrintWidth;
                sr.Height = 1f;
                y += sr.Height;
                Detail.Controls.Add(sr);
            }
            y += 0.01f;
            DataDynamics.ActiveReports.PageBreak bk = new DataDynamics.ActiveReports.PageBreak();
            bk.Top = y;
            this.Detail.Controls.Add(bk);
            return true;
        }

        /// <summary>
        /// The first call yields a record and sets m_fLast, and every later call reports EOF.
        /// </summary>
        private void rptLeaveForEmployee_FetchData(object sender, FetchEventArgs eArgs)
        {
            eArgs.EOF = m_fLast;
            m_fLast = true;
        }


        /// <summary>
        /// Runs once per page footer and updates the counter and text inside the same lock that
        /// GetCurrent takes. A cancel request made through the Cancel property takes effect only
        /// here, through the inherited Cancel method.
        /// </summary>
        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            lock(this)
            {
                m_iCurrent++;
                m_tCurrentText = m_iCurrent.ToString();
                if (m_fCancel)
                {
                    base.Cancel();
                }
            }
            // Allow processing of background messages so that the
            // dialog window can display incremental status
            System.Windows.Forms.Application.DoEvents();

            this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeReport()
        {
            // Controls are picked by position, so these indexes must match the control order
            // stored in the layout.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptLeaveForEmployee.rpx");
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            ((DataDynamics.ActiveReports.Section)(this.PageFooter)).Format += new System.EventHandler(this.PageFooter_Format);
            this.FetchData += new DataDynamics.ActiveReports.ActiveReport.FetchEventHandler(this.rptLeaveForEmployee_FetchData);
        }
    }
}
