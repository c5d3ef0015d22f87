/*
 * Lists insurance premiums for the chosen benefit, or for all of them, and shows them in a premium
 * report. ShowDialog must come first because it stores the Global that Preview uses for its
 * connection and fills the benefit list. Preview reads the premiums into a table, adds each row's
 * benefit name with one lookup per row, and closes only after showing a non-empty report.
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
	/// Filter for the premium schedule: the premiums of one insurance benefit, or of all, per
	/// provider, plan and coverage.
	/// </summary>
	public class frmFilterBenefitPremiumSchedule : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private ctlSelectBenefit ctlBenefitID;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;

		public frmFilterBenefitPremiumSchedule()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			ctlBenefitID.Init(global);
			// The list is requeried with a null ID and "<All>" text, then index 0 is selected, so
			// the dialog always opens with an entry chosen.
			ctlBenefitID.Requery(NullableInt.Null, "<All>");
			ctlBenefitID.SelectedIndex = 0;
			base.ShowDialog(owner);
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			DataTable table;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// The selected ID is passed as it is, and the three other filters are left empty.
				using (IDataReader reader = InsuranceBenefits.ListPremiumsAsReader(connection, ctlBenefitID.SelectedID, "", "", ""))
				{
					table = Data.ConvertDataReaderToDataTable(reader);
				}
				// The rows carry the benefit's ID; the schedule shows its name.
				table.Columns.Add("Benefit", typeof(string));
				// The reader is disposed before this loop because each lookup runs a new command
				// on the same connection, and a SqlConnection cannot do that while a reader is
				// still open on it. A row with a DBNull BenefitID makes the int cast throw.
				foreach (DataRow row in table.Rows)
					row["Benefit"] = InsuranceBenefits.GetInsuranceFromInsuranceID(connection, (int)row["BenefitID"]);
			}
			Application.DoEvents();
			// An empty result ends here and leaves the dialog open for another choice.
			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No premiums are entered for the benefits that you selected.", "Empty Report");
				return;
			}
			rptBenefitPremiums report = new rptBenefitPremiums();
			report.Run(table);
			frmReportViewer viewer = new frmReportViewer();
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
			this.ctlBenefitID = new ctlSelectBenefit();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Benefit";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlBenefitID
			// 
			this.ctlBenefitID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlBenefitID.Location = new System.Drawing.Point(80, 8);
			this.ctlBenefitID.Name = "ctlBenefitID";
			this.ctlBenefitID.Size = new System.Drawing.Size(200, 21);
			this.ctlBenefitID.TabIndex = 1;
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(80, 40);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 2;
			this.btnPreview.Text = "Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(184, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmFilterBenefitPremiumSchedule
			// 
			this.AcceptButton = this.btnPreview;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(290, 74);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.ctlBenefitID,
																		  this.btnPreview,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterBenefitPremiumSchedule";
			this.ShowInTaskbar = false;
			this.Text = "Premium Schedule";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
