/*
 * Shows a dialog where the user picks a training course and chooses whether to drop incomplete
 * training, then builds a report of the people who took that course. ShowDialog must be called
 * first: it stores the Global that the preview handler uses later and fills the course list over a
 * short-lived connection. Preview fetches the rows over a new connection and stops with a message
 * if nothing came back. If the read was only partly authorized it warns, and it then opens the
 * report in the viewer under the owner's MDI parent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// Lists the people who took one training course (the older training filter, used on
	/// databases at version 94 or lower).
	/// </summary>
	public class frmFilterTrainingListEmployees : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label2;
		private ctlSelectTraining ctlTrainings;
		private System.Windows.Forms.CheckBox chkExcludeIncomplete;
		private System.Windows.Forms.Button btnPreviewReport;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;

		public frmFilterTrainingListEmployees()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			// m_oGlobal stays null until this runs, so the preview handler only works when this
			// overload, not a base ShowDialog, opened the form.
			m_oGlobal = global;
			ctlTrainings.Init(global);
			using (SqlConnection connection = global.OpenConnection())
			{
				ctlTrainings.Requery(connection, NullableInt.Null, "");
			}
			base.ShowDialog(owner);
		}

		private void btnPreviewReport_Click(object sender, System.EventArgs e)
		{
			// With no course selected, the handler stops before any database work.
			if (ctlTrainings.SelectedID.IsNull)
			{
				StandardMsgs.Inform(this, "Select a training course.", "Training");
				return;
			}
			DataTable table;
			bool authorized;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				table = PersonXTrainings.ListPeopleWithTrainingAsTable(connection, ctlTrainings.SelectedInt, chkExcludeIncomplete.Checked, out authorized);
			}
			// Lets pending window messages run after the query, before any message or report
			// appears.
			Application.DoEvents();
			if (table.Rows.Count == 0)
			{
				// An empty table means either nothing matched or nothing could be read, and
				// authorized tells the two cases apart.
				StandardMsgs.Inform(this, authorized ? "No employees matched your criteria." :
					"You lack read permission on employee training.", "Empty Report");
				return;
			}
			if (!authorized)
			{
				StandardMsgs.Warn(this, "This report is incomplete because you lack read permission on some employees' training.", "Incomplete Report");
			}
			rptTrainingPeople report = new rptTrainingPeople();
			report.Run(table, "Employees with " + ctlTrainings.SelectedText);
			frmReportViewer viewer = new frmReportViewer();
			// The MDI parent is taken from the owner before this dialog closes, and the viewer
			// then opens under it.
			Form mdiParent = WindowUtilities.GetMDIParent(this.Owner);
			this.Close();
			viewer.Show(mdiParent, m_oGlobal, report);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.ctlTrainings = new ctlSelectTraining();
			this.chkExcludeIncomplete = new System.Windows.Forms.CheckBox();
			this.btnPreviewReport = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 21);
			this.label2.TabIndex = 0;
			this.label2.Text = "Training course";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlTrainings
			// 
			this.ctlTrainings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTrainings.Location = new System.Drawing.Point(120, 8);
			this.ctlTrainings.Name = "ctlTrainings";
			this.ctlTrainings.Size = new System.Drawing.Size(200, 21);
			this.ctlTrainings.TabIndex = 1;
			// 
			// chkExcludeIncomplete
			// 
			this.chkExcludeIncomplete.Checked = true;
			this.chkExcludeIncomplete.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExcludeIncomplete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkExcludeIncomplete.Location = new System.Drawing.Point(8, 40);
			this.chkExcludeIncomplete.Name = "chkExcludeIncomplete";
			this.chkExcludeIncomplete.Size = new System.Drawing.Size(304, 24);
			this.chkExcludeIncomplete.TabIndex = 2;
			this.chkExcludeIncomplete.Text = "Exclude incomplete training";
			// 
			// btnPreviewReport
			// 
			this.btnPreviewReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPreviewReport.Location = new System.Drawing.Point(120, 72);
			this.btnPreviewReport.Name = "btnPreviewReport";
			this.btnPreviewReport.Size = new System.Drawing.Size(96, 24);
			this.btnPreviewReport.TabIndex = 3;
			this.btnPreviewReport.Text = "&Preview...";
			this.btnPreviewReport.Click += new System.EventHandler(this.btnPreviewReport_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(224, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// frmFilterTrainingListEmployees
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(330, 103);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkExcludeIncomplete,
																		  this.ctlTrainings,
																		  this.label2,
																		  this.btnCancel,
																		  this.btnPreviewReport});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterTrainingListEmployees";
			this.ShowInTaskbar = false;
			this.Text = "List People with Selected Training";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
