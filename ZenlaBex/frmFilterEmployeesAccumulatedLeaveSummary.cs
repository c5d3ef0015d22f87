/*
 * Collects employee filter criteria, an as-of date and a days-or-hours choice, then runs the
 * accumulated leave summary report. ShowDialog stores the global context and seeds the checkbox
 * from user settings before the base dialog opens.
 */
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using QuaroTo;
using ZenlaBex;

namespace ZenlaBex
{
	public class frmFilterEmployeesAccumulatedLeaveSummary : frmFilterEmployees
	{
		private System.Windows.Forms.DateTimePicker dtpStart;
		private System.Windows.Forms.LinkLabel lnkTip;
		private System.Windows.Forms.CheckBox chkDays;
		private System.Windows.Forms.Label label2;

		public frmFilterEmployeesAccumulatedLeaveSummary()
		{
			InitializeComponent();
		}

		public void ShowDialog
		(
			IWin32Window owner
			, Global global
		)
		{
			m_oGlobal = global;

			chkDays.Checked = global.UserSettings.LeaveShowDaysInsteadOfHours;

			base.ShowDialog(owner, global);
		}

		protected override void OpenReport()
		{
			Form parent = WindowUtilities.GetMDIParent(Owner);
			// The choice is saved before the report runs, so it persists even if the run fails.
			m_oGlobal.UserSettings.LeaveShowDaysInsteadOfHours = chkDays.Checked;

			// Closes only on a successful run; otherwise the dialog stays open for the criteria to
			// be changed.
			if (Reports.RunAccumulatedLeaveSummary(parent, m_oGlobal, dtpStart.Value, FilterCriteriaEmployees, chkDays.Checked))
			{
				Close();
			}
		}

		private void lnkTip_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			StandardMsgs.Inform(ApexHelp.TipAvailableVsAccumulated, "Available Vs Accumulated Leave");
		}

		private void InitializeComponent()
		{
			this.dtpStart = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.lnkTip = new System.Windows.Forms.LinkLabel();
			this.chkDays = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Visible = true;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(304, 96);
			this.btnClose.TabIndex = 50;
			this.btnClose.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 96);
			this.btnPreview.TabIndex = 45;
			this.btnPreview.Visible = true;
			// 
			// dtpStart
			// 
			this.dtpStart.Location = new System.Drawing.Point(176, 40);
			this.dtpStart.Name = "dtpStart";
			this.dtpStart.TabIndex = 31;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(168, 20);
			this.label2.TabIndex = 20;
			this.label2.Text = "Show Accumulated Leave as of";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lnkTip
			// 
			this.lnkTip.Location = new System.Drawing.Point(8, 64);
			this.lnkTip.Name = "lnkTip";
			this.lnkTip.Size = new System.Drawing.Size(408, 23);
			this.lnkTip.TabIndex = 35;
			this.lnkTip.TabStop = true;
			this.lnkTip.Text = "What is the difference between \"Available Leave\" and \"Accumulated Leave\"?";
			this.lnkTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkTip.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTip_LinkClicked);
			// 
			// chkDays
			// 
			this.chkDays.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDays.Location = new System.Drawing.Point(8, 96);
			this.chkDays.Name = "chkDays";
			this.chkDays.Size = new System.Drawing.Size(192, 24);
			this.chkDays.TabIndex = 40;
			this.chkDays.Text = "Show time in days instead of hours";
			// 
			// frmFilterEmployeesAccumulatedLeaveSummary
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(426, 128);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlFilter1,
																		  this.label1,
																		  this.btnClose,
																		  this.btnPreview,
																		  this.chkDays,
																		  this.lnkTip,
																		  this.label2,
																		  this.dtpStart});
			this.Name = "frmFilterEmployeesAccumulatedLeaveSummary";
			this.Text = "Accumulated Leave Summary";
			this.ResumeLayout(false);
		}
	}
}
