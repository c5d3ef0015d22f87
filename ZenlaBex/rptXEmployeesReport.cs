/*
 * Lists former employees from a DataTable, optionally grouped by rehire value and by reason, with
 * each group header showing its row count. Run tests two bits of a mask to hide or enable each
 * grouping and remembers the matching columns. CountData then walks the whole table once, tallying
 * rows per rehire value and per reason within each rehire value, before the base Run renders
 * anything. The two group-header Format handlers read those tallies to rewrite their captions. The
 * column fields must therefore be set before counting, and counting must finish before rendering.
 */
using System;
using System.Collections;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using WellaRia;
using TorvaTor;

namespace ZenlaBex
{
	public class rptXEmployeesReport : ActiveReport
	{
		DataTable m_oTable;
		int m_iRehires = 0;
		int m_iNotRehires = 0;
		Hashtable m_oRehireGroupCount = new Hashtable();
		Hashtable m_oNotRehireGroupCount = new Hashtable();
		DataColumn m_oReasonIDColumn = null;
		DataColumn m_oRehireColumn = null;
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblJobtitle = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Line Line2 = null;
		private DataDynamics.ActiveReports.Label Label = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.GroupHeader grpRehire = null;
		private DataDynamics.ActiveReports.TextBox txtRehire = null;
		private DataDynamics.ActiveReports.GroupHeader grpReasonID = null;
		private DataDynamics.ActiveReports.TextBox txtReasonID = null;
		private DataDynamics.ActiveReports.TextBox txtReason = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtEmployee = null;
		private DataDynamics.ActiveReports.TextBox txtTerminated = null;
		private DataDynamics.ActiveReports.TextBox txtLastPosition = null;
		private DataDynamics.ActiveReports.TextBox txtNote = null;
		private DataDynamics.ActiveReports.TextBox txtDOH = null;
		private DataDynamics.ActiveReports.TextBox TextBox = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter2 = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		public rptXEmployeesReport()
		{
			InitializeReport();
			lblDate.Text = DateTime.Now.ToShortDateString();
			// Both date boxes share one format string from WelleFen.NullableDate, so they print
			// alike.
			txtTerminated.OutputFormat = WelleFen.NullableDate.GetShortDateYYFormatString();
			txtDOH.OutputFormat = WelleFen.NullableDate.GetShortDateYYFormatString();
			rptMatrix.InitReportHeaders(this, null, true);
		}

		public void Run(DataTable table, string title,  XEmployeesReportOptionEnum optionMask)
		{
			// A clear bit hides the rehire header and leaves m_oRehireColumn null, which is how
			// CountData and both handlers learn that the grouping is off. If the table has no
			// Rehire column, the lookup also leaves the field null.
			if (((long) optionMask & (long)XEmployeesReportOptionEnum.GroupByRehire) == 0)
				grpRehire.Visible = false;
			else
				m_oRehireColumn = table.Columns["Rehire"];
			if (((long) optionMask & (long)XEmployeesReportOptionEnum.GroupByReasonID) == 0)
				grpReasonID.Visible = false;
			else
				m_oReasonIDColumn = table.Columns["ReasonID"];
			lblReportHeader.Text = title;
			DataSource = table;
			m_oTable = table;
			// Must follow the two column lookups, since only groupings with a found column are
			// counted. It must also precede Run, so the Format handlers see the final totals.
			CountData();
			Run();
		}

		private void PageFooter_Format(object sender, EventArgs eArgs)
		{
			lblPage.Text = "Page " + PageNumber.ToString() + " of ";
		}

		private void grpRehire_Format(object sender, EventArgs eArgs)
		{
			if (m_oRehireColumn == null || txtRehire.Value == null)
			{
				return; 
			}
 
			// Example: with two true rows and one false row counted, a true group reads "Would
			// Rehire (2)" and a false group reads "Would Not Rehire (1)". A value that is not a
			// bool makes this cast throw.
			bool rehire = (bool) txtRehire.Value;
			if (rehire)
				txtRehire.Text = "Would Rehire (" + m_iRehires.ToString() + ")";
			else
				txtRehire.Text = "Would Not Rehire (" + m_iNotRehires.ToString() + ")";
		}

		private void grpReasonID_Format(object sender, EventArgs eArgs)
		{
			// Leaves the caption as bound when reason grouping is off, when rehire grouping is on
			// but has no value, or when the reason is null.
			if (m_oReasonIDColumn == null || (m_oRehireColumn != null && txtRehire.Value == null) || txtReason.Value == null)
			{
				return; 
			}
 
			// With rehire grouping off, rehire is false here, just as in CountData, which then
			// files every reason in the not-rehire table.
			bool rehire = m_oRehireColumn != null && (bool) txtRehire.Value;
			int iCount;
			if (rehire)
				iCount = (int)m_oRehireGroupCount[txtReasonID.Value];
			else
				iCount = (int) m_oNotRehireGroupCount[txtReasonID.Value];

			string sPrefix = "";
			if (m_oRehireColumn != null)
			{
				if (rehire)
					sPrefix = "Would Rehire, ";
				else
					sPrefix = "Would Not Rehire, ";
			}
			// A reason ID of DBNull.Value is also the hash key CountData used, so those rows share
			// the Unspecified caption. Example: with rehire grouping on, two true rows with no
			// reason give "Would Rehire, Unspecified (2)".
			if (txtReasonID.Value == DBNull.Value)
				txtReasonID.Text = sPrefix + "Unspecified"; 
			else
				txtReasonID.Text = sPrefix + txtReason.Text;
			txtReasonID.Text += " (" + iCount.ToString() + ")";
		}

		private void CountData()
		{
			if (m_oRehireColumn == null && m_oReasonIDColumn == null)
			{
				return;
			}
 
			foreach (DataRow row in m_oTable.Rows)
			{
				bool rehire = false;
				if (m_oRehireColumn != null)
				{
					// The Rehire column must hold non-null booleans; a DBNull here makes the cast
					// throw.
					rehire = (bool) row[m_oRehireColumn];
					if (rehire)
						m_iRehires++;
					else
						m_iNotRehires++;
				}

				// Reason tallies are split by the same row's rehire value, so a reason appearing
				// under both rehire values gets a separate count in each.
				if (m_oReasonIDColumn != null)
				{
					object value = row[m_oReasonIDColumn];
					if (rehire)
						Increment(m_oRehireGroupCount, value);
					else
						Increment(m_oNotRehireGroupCount, value);
				}
			}
		}

		private void Increment(Hashtable hash, object reasonID)
		{
			// Keys compare by the boxed value's Equals, so equal IDs from different rows share one
			// entry. The first sighting stores 1.
			if (hash.Contains(reasonID))
			{
				int iCount = (int)hash[reasonID];
				hash[reasonID] = iCount + 1;
			}
			else
				hash[reasonID] = 1; 
		}

		public void InitializeReport()
		{
			// The handlers wired at the end read txtRehire, txtReasonID and txtReason, so these
			// group header controls must stay at the indexes listed below.
			this.LoadLayout(this.GetType(), "ZenlaBex.rptXEmployeesReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.grpRehire = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["grpRehire"]));
			this.grpReasonID = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["grpReasonID"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter2 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter2"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblJobtitle = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
			this.Line2 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[4]));
			this.Label = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
			this.txtRehire = ((DataDynamics.ActiveReports.TextBox)(this.grpRehire.Controls[0]));
			this.txtReasonID = ((DataDynamics.ActiveReports.TextBox)(this.grpReasonID.Controls[0]));
			this.txtReason = ((DataDynamics.ActiveReports.TextBox)(this.grpReasonID.Controls[1]));
			this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtTerminated = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtLastPosition = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtNote = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtDOH = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.TextBox = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
			this.grpReasonID.Format += new System.EventHandler(this.grpReasonID_Format);
			this.grpRehire.Format += new System.EventHandler(this.grpRehire_Format);
		}
	}
}
