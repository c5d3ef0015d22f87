/*
 * Runs a custom report chosen by the caller over a date period. ShowDialog stores the
 * CustomReportX, puts its name in the caption and its instructions in a read-only box, then shows
 * the inherited period dialog. OpenReport calls the report's stored procedure with the criteria's
 * batch id and the chosen start and stop dates, and loads the rows into a DataTable. A non-empty
 * table is bound to a layout file and shown in a report viewer; an empty one only brings a notice.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;

using DataDynamics.ActiveReports;
using TextBox = System.Windows.Forms.TextBox;

namespace ZenlaBex
{
	public class frmFilterAdvancedPeriodCustom : frmFilterAdvancedPeriod
	{
		private TextBox txtInstructions;
		private System.ComponentModel.Container components = null;
		private CustomReportX m_oReport;

		public frmFilterAdvancedPeriodCustom()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global, CustomReportX report)
		{
			// This must be set before the base dialog opens, because OpenReport reads the stored
			// procedure name and layout path from it.
			m_oReport = report;
			this.Text = report.Report;
			this.txtInstructions.Text = report.Instructions;
			base.ShowDialog(owner, global, null);
		}

		protected override void OpenReport()
		{
			DateTime dtStart = DateTime.MinValue;
			DateTime dtEnd = DateTime.MinValue;
			ctlPeriod.GetPeriod(out dtStart, out dtEnd);

			DataTable dtbl = null;
			using (SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				int BatchID = m_oCriteria.Batch(cnn);
				SqlCommand qry = Data.CreateSqlCommand(m_oReport.StoredProc, cnn);
				SqlParameterCollection parms = qry.Parameters;
				parms.Add("@batch_id", SqlDbType.Int).Value = BatchID;
				parms.Add("@start", SqlDbType.SmallDateTime).Value = dtStart;
				parms.Add("@stop", SqlDbType.SmallDateTime).Value = dtEnd;
				using (IDataReader dr = qry.ExecuteReader())
				{
					// The reader is copied into a DataTable inside the using block, so the rows
					// stay usable after the connection closes.
					dtbl = Data.ConvertDataReaderToDataTable(dr);
				}
			}

			if (dtbl.Rows.Count > 0)
			{
				ActiveReport rpt = new ActiveReport();
				// The path is joined by plain string concatenation, so RPTRelativePath must supply
				// any separator the folder path lacks.
				rpt.LoadLayout(m_oGlobal.CompanyFolder + m_oReport.RPTRelativePath);
				rpt.DataSource = dtbl;

				// The MDI parent is looked up before this dialog closes, so the viewer can still
				// open under it.
				Form MDIParent = WindowUtilities.GetMDIParent(this);
				this.Close();
					frmReportViewer fV = new frmReportViewer();
					fV.Show(MDIParent, rpt);
			}
			else
			{
				StandardMsgs.Inform(this, "The report was empty.", "Empty Report");
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.txtInstructions = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Noun = "data";
			this.ctlPeriod.TabIndex = 2;
			this.ctlPeriod.Verb = "Include";
			this.ctlPeriod.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(304, 224);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(304, 192);
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Visible = true;
			// 
			// txtInstructions
			// 
			this.txtInstructions.Location = new System.Drawing.Point(8, 176);
			this.txtInstructions.Multiline = true;
			this.txtInstructions.Name = "txtInstructions";
			this.txtInstructions.ReadOnly = true;
			this.txtInstructions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtInstructions.Size = new System.Drawing.Size(288, 72);
			this.txtInstructions.TabIndex = 3;
			this.txtInstructions.Text = "";
			// 
			// frmFilterAdvancedPeriodCustom
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 256);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtInstructions,
																		  this.labelInclude0,
																		  this.ctlFilter1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeriod});
			this.Name = "frmFilterAdvancedPeriodCustom";
			this.Text = "frmFilterAdvancedPeriodCustom";
			this.ResumeLayout(false);

		}
	}
}
