/*
 * Extends the employee profile dialog with a period picker that defaults to year to date. The
 * report is limited to the chosen start and stop dates instead of all dates. The ShowDialog
 * override fills in the period list first, then lets the base set the employee picker, section
 * mask and caption. An empty result shows a message and keeps the dialog open. Otherwise the
 * dialog closes and the report opens in a viewer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PrisaTia;
using WelleFen;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterEmployeeSubPeriod.
	/// </summary>
	public class frmFilterEmployeeSubPeriod : frmFilterEmployeeSub
	{
		private ctlFilterList ctlFilterList1;

		public frmFilterEmployeeSubPeriod()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public override void ShowDialog(IWin32Window owner, Global global, NullableInt employeeID, EmployeeProfileReportSectionEnum sectionMask, string caption, TriState activeEmployees)
		{
			// The period list needs the global context and a default period before the base shows
			// the form.
			this.ctlFilterList1.Init(global, new SelectedPeriodStandard(PeriodOptionEnum.YearToDate));
			base.ShowDialog(owner, global, employeeID, sectionMask, caption, activeEmployees);
		}

		protected override void OpenReportAfterVerifyingEmployeeSelection()
		{
			DateTime	startDate;
			DateTime	stopDate;
			// Both dates are read from the period picker at the moment the report runs, so they
			// reflect the user's last choice.
			this.ctlFilterList1.GetPeriod(out startDate, out stopDate);

			EmployeeProfileReport	report = new EmployeeProfileReport();
			// A true result means the report is empty, the same as in the base class.
			bool returnval = report.Run(m_oGlobal, EmployeeID.ID, startDate, stopDate, m_iSectionMask);
			Application.DoEvents();
			if (returnval)
			{
				StandardMsgs.Inform(this, "Nothing matched the employee/period.", "Empty Report");
				return;
			}
			
			Form parent = WindowUtilities.GetMDIParent(Owner);
			// This dialog closes with Close, while the base class does it by setting DialogResult.
			this.Close();
			frmReportViewer	frm = new frmReportViewer();
			frm.Show(parent, m_oGlobal, report);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlFilterList1 = new ctlFilterList();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(304, 176);
			this.btnClose.TabIndex = 21;
			this.btnClose.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 176);
			this.btnPreview.TabIndex = 20;
			this.btnPreview.Visible = true;
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.Visible = true;
			// 
			// label3
			// 
			this.label3.Visible = true;
			// 
			// ctlFilterList1
			// 
			this.ctlFilterList1.Location = new System.Drawing.Point(8, 40);
			this.ctlFilterList1.Name = "ctlFilterList1";
			this.ctlFilterList1.Size = new System.Drawing.Size(392, 128);
			this.ctlFilterList1.TabIndex = 10;
			// 
			// frmFilterEmployeeSubPeriod
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 210);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClose,
																		  this.btnPreview,
																		  this.ctlEmployeeID,
																		  this.label3,
																		  this.ctlFilterList1});
			this.Name = "frmFilterEmployeeSubPeriod";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
