/*
 * Runs an employee profile report for one chosen employee, limited to the report sections set in a
 * mask, with no date limit. The ShowDialog overload sets up the employee picker, mask and caption,
 * then hands off to the base dialog. When the report comes back empty, a message is shown and the
 * dialog stays open. Otherwise the dialog closes and the report opens in a viewer under the
 * owner's MDI parent.
 */
using System;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterEmployeeSub.
	/// </summary>
	public class frmFilterEmployeeSub : frmFilterEmployee
	{
		/// <summary>
		/// Report sections to include. It is set only by ShowDialog, so that call must come before
		/// a report is opened.
		/// </summary>
		protected WellaRia.EmployeeProfileReportSectionEnum m_iSectionMask;

		public virtual void ShowDialog(IWin32Window owner, Global global, NullableInt employeeID, EmployeeProfileReportSectionEnum sectionMask, string caption, TriState activeEmployees)
		{
			// The picker is prepared and the mask stored before the base ShowDialog runs, so both
			// are ready when the report is opened.
			ctlEmployeeID.Init(global, true);
			ctlEmployeeID.Active = activeEmployees;
			m_iSectionMask = sectionMask;
			this.Text = caption;
			this.ShowDialog(owner, global, employeeID);
		}

		protected override void OpenReportAfterVerifyingEmployeeSelection()
		{
			EmployeeProfileReport	report = new EmployeeProfileReport();
			// MinValue and MaxValue mean no period narrows the report. A true result from Run
			// means the report is empty.
			bool emptyReport = report.Run(m_oGlobal, EmployeeID.ID, DateTime.MinValue, DateTime.MaxValue, m_iSectionMask);
			Application.DoEvents();
			if (emptyReport)
			{
				StandardMsgs.Inform(this, "Nothing to report.", "Empty Report");
				return;
			}
			
			// The parent is looked up from Owner before the dialog is closed, so the viewer opens
			// under the MDI frame and not under this dialog.
			Form parent = WindowUtilities.GetMDIParent(Owner);
			this.DialogResult = DialogResult.OK;	// just to close the dialog
			
			frmReportViewer	frm = new frmReportViewer();
			frm.Show(parent, m_oGlobal, report);
		}
		public frmFilterEmployeeSub()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void InitializeComponent()
		{
		}
	}
}
