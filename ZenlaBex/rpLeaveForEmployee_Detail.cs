/*
 * Renders one employee's leave records from a DataTable as a detail report. Multi-day leave rows
 * can get a nested day-by-day subreport, and a footer shows the total of used time. Init must be
 * called after construction and before the report runs: it picks source columns by server version,
 * hides the earned column when nothing is earned, and tightens the header when there is no
 * subtitle. FetchData then walks the table with the m_iRow cursor, styles each row from its
 * attribute flags and adds regular rows into m_cTotalUsed. GroupFooter1_Format prints that total
 * after the rows.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using WelleFen;
using WellaRia;
using TorvaTor;

namespace ZenlaBex
{
    public class rpLeaveForEmployee_Detail : DataDynamics.ActiveReports.ActiveReport
    {
        /// <summary>
        /// Passed unchanged as the last argument to rptLOA_Days.Init for each nested day subreport.
        /// </summary>
        private bool m_fShowDaysInsteadOfHours;
        private DataTable m_oTable;
        /// <summary>
        /// Running total of the used column, counting only rows flagged neither Excused nor
        /// Calculated; a null used value adds nothing.
        /// </summary>
        private decimal m_cTotalUsed = 0M;
        /// <summary>
        /// Index of the next table row FetchData will emit; it starts at 0 and only moves forward.
        /// </summary>
        private int m_iRow = 0;
        /// <summary>
        /// Maps a LeaveID to a DataTable of that leave's days and may be null; when it is not null,
        /// Init always shows the earned column.
        /// </summary>
        private Hashtable m_oDaysHashedByLeaveID;
        private Hashtable m_oTypesHash;
        /// <summary>
        /// These column ordinals are resolved by name in Init so FetchData can index rows by
        /// position. The ExpectedReturn and Note ordinals are -1 below server version 91, and
        /// FetchData then skips the note rewrite.
        /// </summary>
        private int m_iAttributesColumn;
        private int m_iStartColumn;
        private int m_iStopColumn;
        private int m_iUsedColumn;
        private int m_iEarnedColumn;
        private int m_iIDColumn;
        private int m_iExpectedReturnColumn;
        private int m_iNoteColumn;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
        private DataDynamics.ActiveReports.Label lblDate = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.Label Label5 = null;
        private DataDynamics.ActiveReports.Label lblUsedHrs = null;
        private DataDynamics.ActiveReports.Label lblEarned = null;
        private DataDynamics.ActiveReports.Label lblNote = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.Label lblSubtitle = null;
        private DataDynamics.ActiveReports.Label lblAcc = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtType = null;
        private DataDynamics.ActiveReports.TextBox txtUsed = null;
        private DataDynamics.ActiveReports.TextBox txtEarned = null;
        private DataDynamics.ActiveReports.TextBox txtNote = null;
        private DataDynamics.ActiveReports.TextBox txtDate = null;
        private DataDynamics.ActiveReports.TextBox txtAcc = null;
        private DataDynamics.ActiveReports.SubReport SubReport = null;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
        private DataDynamics.ActiveReports.TextBox txtTotalUsed = null;
        private DataDynamics.ActiveReports.Label lblTotal = null;
        /// <summary>
        /// The reporting window: FetchData raises each row's displayed start to m_dtFilterStart and
        /// lowers its displayed stop to m_dtFilterStop.
        /// </summary>
        private DateTime m_dtFilterStart;
        private DateTime m_dtFilterStop;

        public rpLeaveForEmployee_Detail()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeReport();
            // This comes after InitializeReport so the section and control fields are already
            // assigned when the report is handed over.
            TorvaTor.rptMatrix.InitReportHeaders(this, null, false);
        }

        /// <summary>
        /// Must run after the constructor, because it writes to labels and text boxes that
        /// InitializeReport assigns. It must also run before the report runs, because FetchData
        /// depends on the column ordinals resolved here.
        /// </summary>
        public void Init( Hashtable daysHashedByLeaveID, Hashtable typesHash, DataTable dataSource, int serverVersion, 
            string title, string subtitle, string totalLabel, string usedHoursLabel, DateTime filterStart, DateTime filterStop,
            bool showDaysInsteadOfHours )
        {
            this.m_fShowDaysInsteadOfHours = showDaysInsteadOfHours;
            this.m_dtFilterStart = filterStart;
            this.m_dtFilterStop = filterStop;
            this.m_oTypesHash = typesHash;
            this.m_oDaysHashedByLeaveID = daysHashedByLeaveID;
            this.m_oTable = dataSource;
            this.DataSource = dataSource;
            lblReportHeader.Text = title;
            lblSubtitle.Text = subtitle;
            lblTotal.Text = totalLabel;
            lblUsedHrs.Text = usedHoursLabel;
            // The server version chooses the column set: 200 and up reads "Used Period Days", 91
            // to 199 reads "Used Units", and below 91 uses hour columns with no expected-return or
            // note column. For example, serverVersion 150 takes the middle branch. The DataField
            // settings keep the bound text boxes on the same columns.
            if (serverVersion >= 200)
            {
                m_iUsedColumn = m_oTable.Columns.IndexOf("Used Period Days");
                m_iEarnedColumn = m_oTable.Columns.IndexOf("Earned Units");
                m_iExpectedReturnColumn = m_oTable.Columns.IndexOf("Expected Return");
                m_iNoteColumn = m_oTable.Columns.IndexOf("Note");
                txtUsed.DataField = "Used Period Days";
                txtEarned.DataField = "Earned Units";
                txtAcc.DataField = "Accumulated Units";
            }
            else if (serverVersion >= 91 )
            {
                m_iUsedColumn = m_oTable.Columns.IndexOf("Used Units");
                m_iEarnedColumn = m_oTable.Columns.IndexOf("Earned Units");
                m_iExpectedReturnColumn = m_oTable.Columns.IndexOf("Expected Return");
                m_iNoteColumn = m_oTable.Columns.IndexOf("Note");
                txtUsed.DataField = "Used Units";
                txtEarned.DataField = "Earned Units";
                txtAcc.DataField = "Accumulated Units";
            }
            else
            {
                m_iUsedColumn = m_oTable.Columns.IndexOf("Used Hrs");
                m_iEarnedColumn = m_oTable.Columns.IndexOf("Earned Hrs");
                m_iExpectedReturnColumn = -1;
                m_iNoteColumn = -1;
                txtUsed.DataField = "Used Hrs";
                txtEarned.DataField = "Earned Hrs";
                txtAcc.DataField = "Accumulated Hrs";
            }
            // DataColumnCollection.IndexOf returns -1 for a name the table does not have.
            m_iIDColumn = m_oTable.Columns.IndexOf("LeaveID");
            m_iAttributesColumn = m_oTable.Columns.IndexOf("Attributes");
            m_iStartColumn = m_oTable.Columns.IndexOf("Start");
            m_iStopColumn = m_oTable.Columns.IndexOf("Stop");
            // Earned is shown whenever a day hash is supplied. Otherwise it is shown only if some
            // row has a non-null, non-zero earned value, and the scan stops at the first such row.
            bool fShowEarned = daysHashedByLeaveID != null;
            if (!fShowEarned)
            {
                foreach (DataRow row in dataSource.Rows)
                {
                    NullableDecimal earned = new NullableDecimal(row[m_iEarnedColumn]);
                    if (!earned.IsNull && earned.Decimal != 0)
                    {
                        fShowEarned = true;
                        break;
                    }
                }
            }
            // With earned hidden, the accumulated and note columns slide left by the gap between
            // the earned and accumulated labels. The note also widens by that amount so its right
            // edge stays put. For example, lblEarned.Left 3 and lblAcc.Left 4 give adjust 1: Acc
            // moves to 3 and Note's left edge moves back by 1.
            if (!fShowEarned)
            {
                this.lblEarned.Visible = false;
                this.txtEarned.Visible = false;
                float adjust = lblAcc.Left - lblEarned.Left;
                lblAcc.Left -= adjust;
                lblNote.Left -= adjust;
                lblNote.Width += adjust;
                txtAcc.Left -= adjust;
                txtNote.Left -= adjust;
                txtNote.Width += adjust;
            }

            // Without a subtitle, every header control except the title and the rule moves up by
            // the subtitle's height, and the header shrinks by the same height. The rule is then
            // placed at the bottom of the already-moved lblDate, so the loop must run first for
            // that position to be right.
            if (subtitle.Length == 0)
            {
                foreach( ARControl control in GroupHeader1.Controls )
                {
                    if (control != lblReportHeader && control != Line1)
                    {
                        control.Top -= lblSubtitle.Height;
                    }
                }
                GroupHeader1.Height -= lblSubtitle.Height;
                Line1.Y1 = lblDate.Top + lblDate.Height;
                Line1.Y2 = lblDate.Top + lblDate.Height;
            }
        }

        /// <summary>
        /// Each call emits row m_iRow and advances the cursor. Once the cursor passes the last row
        /// it sets EOF, so an empty table yields no detail rows.
        /// </summary>
        private void rpLeaveForEmployee_Detail_FetchData(object sender, DataDynamics.ActiveReports.ActiveReport.FetchEventArgs eArgs)
        {
            if (m_iRow < m_oTable.Rows.Count)
            {
                DataRow row = m_oTable.Rows[m_iRow];
                EmployeeAbsenceAttributes attributes = (EmployeeAbsenceAttributes)row[m_iAttributesColumn];
                int iLeaveID = (int)row[m_iIDColumn];
                NullableDate start = new NullableDate(row[m_iStartColumn]);
                NullableDate stop = new NullableDate(row[m_iStopColumn]);
                NullableDecimal hours = new NullableDecimal(row[m_iUsedColumn]);
                // Only the displayed range is clamped to the filter window. For example, a leave
                // from 1 March to 20 March under a filter of 10 March to 31 March shows as 10
                // March to 20 March. Null ends stay null.
                if (!start.IsNull)
                {
                    if (start.Date.CompareTo(m_dtFilterStart) < 0)
                    {
                        start.Date = m_dtFilterStart;
                    }
                }

                if (!stop.IsNull)
                {
                    if (stop.Date.CompareTo(m_dtFilterStop) > 0)
                    {
                        stop.Date = m_dtFilterStop;
                    }
                }

                // Both ordinals are -1 below server version 91, so the expected-return prefix is
                // built only on newer servers.
                if (m_iExpectedReturnColumn >= 0 && m_iNoteColumn >= 0)
                {
                    NullableDate r = new NullableDate(row[m_iExpectedReturnColumn]);
                    if (r.IsNotNull)
                    {
                        // The prefixed note is written back into the source row, so the DataTable
                        // itself holds the changed text after this row is fetched.
                        row[m_iNoteColumn] = "Expected return " 
                            + r.ToShortDateYYString("") + ". " 
                            + row[m_iNoteColumn].ToString();
                    }
                }
                // Pending rows print gray and all others black; the color is chosen independently
                // of the font below.
                System.Drawing.Color c;
                if ((attributes & EmployeeAbsenceAttributes.Pending) != 0)
                {
                    c = Color.Gray;
                }
                else
                {
                    c = Color.Black;
                }
                Font f;
                // Excused takes precedence over Calculated, so a row with both flags gets
                // strikeout. Only rows with neither flag get regular text and add their used
                // amount to the total; for example, a Pending-only row with 8 used still adds 8.
                if ( (attributes & EmployeeAbsenceAttributes.Excused) != 0 )
                {
                    f = new Font( this.txtDate.Font.FontFamily, this.txtDate.Font.Size, System.Drawing.FontStyle.Strikeout );
                }
                else if ( (attributes & EmployeeAbsenceAttributes.Calculated) != 0 )
                {
                    f = new Font( this.txtDate.Font.FontFamily, this.txtDate.Font.Size, System.Drawing.FontStyle.Italic );
                }
                else
                {
                    f = new Font( this.txtDate.Font.FontFamily, this.txtDate.Font.Size, System.Drawing.FontStyle.Regular );
                    if (!hours.IsNull)
                    {
                        m_cTotalUsed += hours.Decimal;
                    }
                }
                // The font goes only to the date, type and used boxes, while the color goes to all
                // six text boxes; txtEarned, txtAcc and txtNote keep their layout font.
                this.txtDate.Font = f;
                this.txtDate.ForeColor = c;
                this.txtType.Font = f;
                this.txtType.ForeColor = c;
                this.txtUsed.ForeColor = c;
                this.txtAcc.ForeColor = c;
                this.txtUsed.Font = f;
                this.txtEarned.ForeColor = c;
                this.txtNote.ForeColor = c;

                this.txtDate.Text = NullableDate.FormatDateRange(start, stop, DateFormat.Long);

                // The detail controls are shared by every row, so the subreport is hidden first
                // and shown again only when this row qualifies. Without this reset, a previous
                // row's subreport would carry over.
                this.SubReport.Visible = false;
                // A nested day list appears only for Leave-flagged rows whose LeaveID maps to a
                // day table with more than one row. Hashtable returns null for a missing key, and
                // a one-day leave gets no subreport.
                if ( ( attributes & EmployeeAbsenceAttributes.Leave ) != 0 )
                {
                    // Leave days are to be printed under the row
                    DataTable days = m_oDaysHashedByLeaveID != null ? (DataTable)m_oDaysHashedByLeaveID[iLeaveID] : null;
                    if (days != null)
                    {
                        if (days.Rows.Count > 1)
                        {
                            rptLOA_Days r = new rptLOA_Days();
                            r.Init( days, m_oTypesHash, m_fShowDaysInsteadOfHours );
                            this.SubReport.Report = r;
                            this.SubReport.Visible = true;
                        }
                    }
                }
                m_iRow++;
            }
            else
            {
                eArgs.EOF = true;
            }
        }
        /// <summary>
        /// This runs when the footer is laid out after the rows, so it prints the sum built up
        /// across all FetchData calls.
        /// </summary>
        private void GroupFooter1_Format(object sender, System.EventArgs eArgs)
        {
            this.txtTotalUsed.Value = this.m_cTotalUsed;
        }

        #region ActiveReport Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeReport()
        {
            // The layout is loaded from an embedded resource and the controls are then picked by
            // position, so these indexes must match the control order stored in that layout.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptLeaveForEmployee_Detail.rpx");
            this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
            this.lblDate = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[1]));
            this.Label5 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
            this.lblUsedHrs = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
            this.lblEarned = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[4]));
            this.lblNote = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[5]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[6]));
            this.lblSubtitle = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[7]));
            this.lblAcc = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[8]));
            this.txtType = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtUsed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.txtEarned = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.txtNote = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.txtDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.txtAcc = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.SubReport = ((DataDynamics.ActiveReports.SubReport)(this.Detail.Controls[6]));
            this.txtTotalUsed = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[0]));
            this.lblTotal = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[1]));
            // Without these handlers, the row cursor, the styling and the footer total would never
            // run.
            this.FetchData += new DataDynamics.ActiveReports.ActiveReport.FetchEventHandler(this.rpLeaveForEmployee_Detail_FetchData);
            this.GroupFooter1.Format += new System.EventHandler(this.GroupFooter1_Format);
        }

        #endregion
    }
}
