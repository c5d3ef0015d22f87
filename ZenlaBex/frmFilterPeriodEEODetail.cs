/*
 * Lets the user choose a location and a period, then produces the EEO Detail matrix report.
 * ShowDialog loads the location list and then defers to the base period dialog. OpenReport gathers
 * the filter values and fetches the detail table on a connection opened only for that call. It
 * stops with a message when nothing matches; otherwise it runs the report, closes the dialog and
 * shows it in a viewer under the owner's MDI parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;
using GalneTec;
using TorvaTor;

namespace ZenlaBex
{
	public class frmFilterPeriodEEODetail : ZenlaBex.frmFilterPeriod
	{
		private SelriVel.ctlSelectLocation ctlLocationID;
		private System.Windows.Forms.Label label1;

		// Designer
		private System.ComponentModel.Container components = null;

		public frmFilterPeriodEEODetail() : base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The location control needs Init before Requery. The null ID given with '&lt;All
		/// Locations&gt;' is the choice that OpenReport later treats as no location filter.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, SelectedPeriod selectedPeriod)
		{
			ctlLocationID.Init(global);
			ctlLocationID.Requery(NullableInt.Null, "<All Locations>");
			base.ShowDialog(owner, global, selectedPeriod);
		}

		protected override void OpenReport()
		{
			DateTime dtStart;
			DateTime dtEnd;
			GetPeriod(out dtStart, out dtEnd);
			NullableInt iLocationID = ctlLocationID.SelectedID;

			// The location name is prefixed to the period text only when SelectedID is not null.
			// Choosing all locations leaves the bare period text.
			string subtitle = ctlPeriod.GetPeriodText(true);
			if (!iLocationID.IsNull)
				subtitle = ctlLocationID.SelectedText + " " + subtitle;

            DataTable table;
            // The rows are materialised into a DataTable inside the using block, so the report no
            // longer needs the connection after it closes.
            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                table = Employees.ListEEODetailV91(cn, dtStart, dtEnd, iLocationID);
            }
			// On no rows the method returns before Close, which keeps the dialog available for
			// another try.
			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No entries matched your criteria.", "Empty Report");
				return;
			}

			string title = "EEO Detail";
			rptMatrix report = new rptMatrix();
			report.Run(table.DefaultView, title, subtitle);

			// Owner is still read after Close to find the MDI parent that hosts the viewer.
			Close();
			Form frmMDI = WindowUtilities.GetMDIParent(Owner);
			frmReportViewer frm = new frmReportViewer();
			frm.Show(frmMDI, m_oGlobal, report);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) if (components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ctlLocationID = new SelriVel.ctlSelectLocation();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(8, 40);
			this.ctlPeriod.Visible = true;
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(304, 176);
			this.button2.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 176);
			this.btnPreview.Visible = true;
			// 
			// ctlLocationID
			// 
			this.ctlLocationID.Location = new System.Drawing.Point(56, 8);
			this.ctlLocationID.Name = "ctlLocationID";
			this.ctlLocationID.Size = new System.Drawing.Size(176, 21);
			this.ctlLocationID.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "Location";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmFilterPeriodEEODetail
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			 this.button2,
			 this.btnPreview,
			 this.ctlPeriod,
			 this.label1,
			 this.ctlLocationID});
			this.Name = "frmFilterPeriodEEODetail";
			this.Text = "EEO Detail Report";
			this.ResumeLayout(false);
		}
	}
}
