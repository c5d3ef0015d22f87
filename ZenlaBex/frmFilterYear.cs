/*
 * Shows a dialog that takes a holiday plan and a year and previews that plan's holidays for that
 * year. ShowDialog stores the Global, fills the plan list and selects the first plan if there is
 * one. Preview reads the holiday summary over its own connection into a DataTable and reports an
 * empty result. Otherwise it hands the table to the report viewer under this form's MDI parent and
 * closes the form.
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
	/// Filter for the holidays report: a holiday plan and a year. Preview lists the plan's holidays
	/// of that year by month.
	/// </summary>
	public class frmFilterYear : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private ctlSelectHolidayPlan ctlPlan;
		private System.Windows.Forms.Label label2;
		private PrisaTia.ctlSelectYear ctlYear;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;

		public frmFilterYear()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			// The preview handler reads m_oGlobal, so the form must be opened through this
			// overload.
			m_oGlobal = global;
			ctlPlan.Init(global, "");
			ctlPlan.Requery();
			if (ctlPlan.Items.Count > 0)
				ctlPlan.SelectedIndex = 0;
			base.ShowDialog(owner);
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			DataTable table;
			// Holidays without a plan belong to the first plan.
			int planID = ctlPlan.SelectedID.IsNull ? 1 : ctlPlan.SelectedInt;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				using (IDataReader reader = Holidays.ListSummaryAsReader(connection, planID, ctlYear.Year))
				{
					// The table is built while the reader and connection are still open; only the
					// table is used after they are disposed.
					table = Data.ConvertDataReaderToDataTable(reader);
				}
			}
			Application.DoEvents();
			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No holidays are entered for the plan and year that you selected.", "Empty Report");
				return;
			}
			LeaveHistory report = new LeaveHistory();
			report.RunHoliday(table);
			frmReportViewer viewer = new frmReportViewer();
			// Here the viewer is shown before this dialog closes, with the MDI parent looked up
			// from this form itself.
			viewer.Show(WindowUtilities.GetMDIParent(this), m_oGlobal, report);
			this.Close();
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
			this.label1 = new System.Windows.Forms.Label();
			this.ctlPlan = new ctlSelectHolidayPlan();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlYear = new PrisaTia.ctlSelectYear();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Holiday plan";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlPlan
			// 
			this.ctlPlan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlPlan.Location = new System.Drawing.Point(96, 8);
			this.ctlPlan.Name = "ctlPlan";
			this.ctlPlan.Size = new System.Drawing.Size(176, 21);
			this.ctlPlan.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 21);
			this.label2.TabIndex = 2;
			this.label2.Text = "Year";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlYear
			// 
			this.ctlYear.Location = new System.Drawing.Point(96, 40);
			this.ctlYear.Name = "ctlYear";
			this.ctlYear.Size = new System.Drawing.Size(72, 20);
			this.ctlYear.TabIndex = 3;
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(288, 8);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 10;
			this.btnPreview.Text = "Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(288, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			// 
			// frmFilterYear
			// 
			this.AcceptButton = this.btnPreview;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 74);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.ctlPlan,
																		  this.label2,
																		  this.ctlYear,
																		  this.btnPreview,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterYear";
			this.ShowInTaskbar = false;
			this.Text = "Holidays";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
