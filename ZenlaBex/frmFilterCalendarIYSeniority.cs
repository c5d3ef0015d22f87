/*
 * Builds a one-month calendar of seniority anniversaries for the people in the inherited filter
 * and the ranges set in ctlRange. ShowDialog fills ctlRange from the user settings. OpenReport
 * batches the people, queries the anniversaries into a table and shows them in a report viewer.
 * The range mask is written back to the user settings whether or not any rows match.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilterCalendarIYSeniority : frmFilterCalendarIY
	{
		/// <summary>
		/// Its SeniorityMask is set by ShowDialog and read by OpenReport.
		/// </summary>
		private ctlSeniorityRange ctlRange;

		public frmFilterCalendarIYSeniority() 
		{
			InitializeComponent();
		}


		public override void ShowDialog(IWin32Window owner, Global global)
		{
			// Preloads the last saved seniority ranges before the dialog is shown.
			ctlRange.SeniorityMask	= global.UserSettings.SeniorityMask;
			base.ShowDialog(owner, global);
		}


		private void InitializeComponent()
		{
            this.ctlRange = new ctlSeniorityRange();
            this.SuspendLayout();
            // 
            // chkInitials
            // 
            this.chkInitials.Location = new System.Drawing.Point(8, 280);
            this.chkInitials.Visible = true;
            // 
            // label1
            // 
            this.label1.Visible = true;
            // 
            // label2
            // 
            this.label2.Visible = true;
            // 
            // ctlMonth
            // 
            this.ctlMonth.Visible = true;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(312, 216);
            this.btnPreview.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(312, 248);
            this.btnCancel.Visible = true;
            // 
            // ctlRange
            // 
            this.ctlRange.Location = new System.Drawing.Point(8, 72);
            this.ctlRange.Name = "ctlRange";
            this.ctlRange.Size = new System.Drawing.Size(272, 200);
            this.ctlRange.TabIndex = 8;
            // 
            // frmFilterCalendarIYSeniority
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(418, 312);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ctlFilter1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.ctlMonth);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkInitials);
            this.Controls.Add(this.ctlRange);
            this.Name = "frmFilterCalendarIYSeniority";
            this.Text = "Filter Calendar of Seniority Anniversaries";
            this.ResumeLayout(false);

        }

		protected override bool OpenReport()
		{
			int	nYear	= Year;
			int	nMask;
			System.Data.DataTable	dtResult;

			// Read once, so the query and the saved setting use the same mask.
			nMask	= ctlRange.SeniorityMask;
			using (SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				// The batch ID passes the filtered people to the query on this same connection.
				int	nBatchID	= m_oFilter.Batch(oConn);

				// Month is both start and end month, so only the selected month is listed.
				using (IDataReader reader = Employees.ListSeniorityAnniversariesAsReader(oConn,
																						nBatchID,
																						nMask,
																						Month,
																						Month,
																						nYear))
				{
					dtResult	= Data.ConvertDataReaderToDataTable(reader);
				}
			}

			Application.DoEvents();

			// With no rows, the user is told and no report is built.
			if (dtResult.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No anniversaries occur for the dates and people that you selected.", "Empty Calendar");
				// Saved even when nothing matches, so the next dialog reopens with these ranges.
				m_oGlobal.UserSettings.SeniorityMask	= nMask;
				return (false);
			}

			Form frmMDIParent	= WindowUtilities.GetMDIParent(this);

			rptCalendar	oRpt = new rptCalendar();
			// Reuses the birthday calendar layout for anniversaries.
			oRpt.RunBirthday(dtResult, Month, Year, Initials, "Seniority Anniversary Calendar");

			frmReportViewer frmViewer = new frmReportViewer();
			frmViewer.Show(frmMDIParent, m_oGlobal, oRpt);

			m_oGlobal.UserSettings.SeniorityMask	= nMask;

			return (true);
		}
	}
}
