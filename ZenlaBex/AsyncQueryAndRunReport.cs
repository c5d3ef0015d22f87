/*
 * Runs a report build on a worker thread and, from the calling thread, waits, offers cancellation,
 * then reports a failure, reports an empty result or shows the report. A subclass overrides
 * WorkSafe to produce the report. Work runs WorkSafe on the thread and leaves the report, an empty
 * flag or the caught exception in fields. Run reads those fields once the 500 ms wait ends with
 * the thread finished, or once the busy dialog has closed.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using WellaRia;
using QuaroTo;
using WelleFen;
using PrisaTia;
using TorvaTor;

namespace ZenlaBex
{
	public abstract class AsyncQueryAndRunReport
	{
		Form m_oOwner;
		protected ReportColumnCollection m_oReportColumns;
		protected ReportColumnSelections m_oSelections;
		protected Global m_oGlobal;
		protected ReportTemplate4 m_oReport;

		protected Exception m_oException = null;
		protected bool m_fEmptyReport = false;
		protected DataDynamics.ActiveReports.ActiveReport m_oActiveReport = null;
		protected string m_tMessage = "Creating report...";
		protected bool m_fAuthorized = true;

		protected AsyncQueryAndRunReport(
			Form owner, 
			Global global, 
			ReportTemplate4 report, 
			ReportColumnCollection reportColumns, 
			ReportColumnSelections selections)
		{
			m_oOwner = owner;
			m_oGlobal = global;
			m_oReportColumns = reportColumns;
			m_oSelections = selections;
			m_oReport = report;
		}

		/// <summary>
		/// Returns true if the report was displayed or false if the user cancelled.
		/// </summary>
		public bool Run()
		{
			Thread thread = new Thread(new ThreadStart(Work));

			thread.Start();
			// Waiting up to 500 ms first means a quick build never shows the busy dialog.
			thread.Join(TimeSpan.FromMilliseconds(500));

			bool fUserCanceled = false;
			// A thread that has already finished skips the dialog. One that is blocked or sleeping
			// still gets it, because it is still alive.
			if (thread.IsAlive)
			{
				using (frmBusyMessageCancel frm = new frmBusyMessageCancel())
				{
					frm.ShowDialog(m_oOwner, thread, m_tMessage, TimeSpan.MaxValue, true);
					fUserCanceled = frm.Cancel;
				}
			}

			if (fUserCanceled)
			{
				return false;
			}

			if (m_oException != null)
			{
				// The worker's exception is rethrown here on the caller's thread, wrapped, with
				// the original kept as the inner exception.
				throw new ApplicationException(m_oException.Message, m_oException);
			}

			if (m_fEmptyReport)
			{
				if (!m_fAuthorized)
				{
					StandardMsgs.Inform(m_oOwner, "Some results were hidden because of lack of permissions.", "Empty Report");
				}
				else
				{
					StandardMsgs.Inform(m_oOwner, "No entries match your criteria.", "Empty Report");
				}
				return false;
			}

			Debug.AssertIfNull(m_oReport, "m_oActiveReport (WorkSafe should define m_oActiveReport.)");
			Form mdiParent = WindowUtilities.GetMDIParent(m_oOwner);
			string exportTarget = frmReportViewer.ShowOrExport(mdiParent, m_oGlobal, m_oActiveReport, m_oReport.ReportOutputSelections, !m_fAuthorized);

			return exportTarget == null;
		}

		void Work()
		{
			try
			{
				m_oActiveReport = WorkSafe();
				// A null from WorkSafe counts as an empty report rather than an error. The base
				// WorkSafe returns null, so a subclass that does not override it always leads to
				// the empty-report message.
				m_fEmptyReport = (m_oActiveReport == null);
			}
			catch (Exception ex)
			{
				m_oException = ex;
			}
		}

		protected virtual DataDynamics.ActiveReports.ActiveReport WorkSafe()
		{
            return null;
		}
	}
}
