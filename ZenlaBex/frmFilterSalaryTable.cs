/*
 * Modal dialog where the user picks a pay table and a period, then builds a salary table report
 * and opens it in a report viewer. The static ShowDialog entry checks the server version and the
 * user's pay-grade permission before creating the form. MyShowDialog then stores the global
 * context, seeds the rounding checkbox from a company flag and loads both pickers. Preview reads
 * the data over one connection, runs the report, shows it and saves the rounding choice.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using DataDynamics.ActiveReports.Document;

using WelleFen;
using PrisaTia;
using TorvaTor;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	public class frmFilterSalaryTable : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.CheckBox chkRound;
		private System.Windows.Forms.Label label1;
		private SelriVel.ctlSelectPayTable ctlTable;
		private SelriVel.ctlSelectPeriod ctlPeriod;
		private System.Windows.Forms.Label label2;

		/// <summary>
		/// Assigned only in MyShowDialog, and btnPreview_Click depends on it, so the form must be
		/// opened through the static ShowDialog path.
		/// </summary>
		protected Global m_oGlobal;

		///<summary>
		///Required designer variable.
		///</summary>
		private System.ComponentModel.Container components = null;

		public frmFilterSalaryTable()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		public static void ShowDialog(IWin32Window owner, Global global)
		{
			if (!global.InsureServerVersionShowMessage(owner, 103))
				return;

			ReadWriteCreateDeleteEnum permission;
			using (SqlConnection cnn = global.OpenConnection())
				permission = Permissions.GetPermissionOnObjectForCurrentUser(cnn,
					PermissionObjectRWCDEnum.PayGrades);
			// Zero grants none of read, write, create or delete, so any nonzero permission is
			// enough to run this report.
			if (permission == 0)
			{
				StandardMsgs.Warn(owner, "You lack read permission on pay grades.", "Permission Denied");
				return;
			}

			using (frmFilterSalaryTable frm = new frmFilterSalaryTable())
				frm.MyShowDialog(owner, global);
		}

		private void MyShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;

			this.chkRound.Text = "Round pay rates to the nearest " + global.CompanySettings.Currency;
			// Tests a single bit of the company flags, so the checkbox starts checked only when
			// that bit is set.
			chkRound.Checked = ((int)global.Flags & (int)WellaRia.CompanyFlagEnum.OnReportsRoundPayToDollar) != 0;

			ctlPeriod.Init(global);
			ctlTable.Init(global, "");

			// Requery follows Init because Init is where each picker receives the global context.
			ctlPeriod.Requery();
			ctlTable.Requery();

			base.ShowDialog(owner);
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			DataTable dataTable;
			PeriodEnum periodEnum = (PeriodEnum)ctlPeriod.SelectedInt;
			int payTableID = ctlTable.SelectedInt;
			PayStepSelect[] stepList;
			PayGradeSelect[] gradeList;

			using (SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				// Period length in seconds divided by 3600 gives hours per period; a 604800-second
				// period yields 168.
				decimal behaviorRate =
					(decimal)Periods.Select(cnn, periodEnum).Seconds / (decimal)(60 * 60);
				dataTable = PayTables.ListPayAsTable(cnn, payTableID, behaviorRate);
				stepList = PaySteps.List(cnn, payTableID);
				gradeList = PayGrades.List(cnn, NullableInt.Int(payTableID));
			}
			Application.DoEvents();

			// With no rows the dialog stays open, so the user can pick another table or period.
			if (dataTable.Rows.Count == 0)
			{
				StandardMsgs.Inform("The report was empty.", "Empty Report");
				return;
			}

			rptSalaryTable report = new rptSalaryTable();
			report.Run(dataTable, ctlTable.SelectedText, Periods.GetAdjective(periodEnum),
				stepList, gradeList, chkRound.Checked);

			frmReportViewer frm = new frmReportViewer();
			frm.Show(WindowUtilities.GetMDIParent(this), m_oGlobal, report);

			Close();

			// The rounding choice is saved only after a report is shown; Cancel leaves the company
			// flag unchanged.
			m_oGlobal.SetFlag(WellaRia.CompanyFlagEnum.OnReportsRoundPayToDollar, chkRound.Checked);

		}

		///<summary>
		///Clean up any resources being used.
		///</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		///<summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFilterSalaryTable));
			this.chkRound = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlTable = new SelriVel.ctlSelectPayTable();
			this.ctlPeriod = new SelriVel.ctlSelectPeriod();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// chkRound
			// 
			this.chkRound.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkRound.Location = new System.Drawing.Point(8, 64);
			this.chkRound.Name = "chkRound";
			this.chkRound.Size = new System.Drawing.Size(200, 24);
			this.chkRound.TabIndex = 20;
			this.chkRound.Text = "Round pay rates to the nearest $$$";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(160, 96);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 32;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPreview.Location = new System.Drawing.Point(64, 96);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(88, 24);
			this.btnPreview.TabIndex = 30;
			this.btnPreview.Text = "&Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Pay Table";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlTable
			// 
			this.ctlTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTable.Location = new System.Drawing.Point(72, 8);
			this.ctlTable.Name = "ctlTable";
			this.ctlTable.Size = new System.Drawing.Size(178, 21);
			this.ctlTable.TabIndex = 1;
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlPeriod.Location = new System.Drawing.Point(72, 32);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.Size = new System.Drawing.Size(178, 21);
			this.ctlPeriod.TabIndex = 11;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 20);
			this.label2.TabIndex = 10;
			this.label2.Text = "Period";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmFilterSalaryTable
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(258, 128);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.label2,
																																	this.ctlPeriod,
																																	this.ctlTable,
																																	this.label1,
																																	this.btnCancel,
																																	this.btnPreview,
																																	this.chkRound});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterSalaryTable";
			this.ShowInTaskbar = false;
			this.Text = "Pay Table Report";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
