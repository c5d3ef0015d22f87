/*
 * Lays out a tabular report from a DataTable, using the layout resource looked up through this
 * type, and fills it row by row in its Detail section. The constructor loads the layout and binds
 * the designer fields, and Run attaches the table and starts generation. Two format handlers,
 * wired during initialisation, change the output as sections are laid out: Detail alternates its
 * background between white and light grey, and the page footer shows the current page number.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TorvaTor
{
	[Description("")]
	public class rptAuditLog : ActiveReport
	{
		#region Constructors
			/// <summary>
			/// InitializeReport has to come first, because lblDatebot stays null until it is read
			/// from the loaded layout, and the shared header setup would otherwise receive null.
			/// The benefits reports pass true as the flag, while this one passes false.
			/// </summary>
			public rptAuditLog()
			{
				this.InitializeReport();
				rptMatrix.InitReportHeaders(this, lblDatebot, false);
			}
		#endregion Constructors

		#region Methods
			/// <summary>
			/// The table must be attached before the base Run starts generation, since the report
			/// reads its rows from DataSource.
			/// </summary>
			public void Run(DataTable source)
			{
				this.DataSource = source;
				this.Run();
			}
		#endregion Methods

		#region Event Handlers

		/// <summary>
		/// Only the current page goes into this label, so on page 3 it reads "Page 3 of ". Nothing
		/// in this handler fills in the number that follows.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
		}

			/// <summary>
			/// This runs each time a Detail section is formatted, so the colour flips once per row.
			/// Any colour other than white, such as a different starting colour in the layout,
			/// becomes white first. From white the sequence is light grey, white, light grey, and
			/// so on, because the colour stays on the section between calls.
			/// </summary>
			private void Detail_Format(object sender, System.EventArgs eArgs)
			{
				if (this.Detail.BackColor == Color.White)
					this.Detail.BackColor = Color.LightGray;
				else
					this.Detail.BackColor = Color.White;
			}
		#endregion Event Handlers
		#region ActiveReports Designer generated code

		/// <summary>
		/// Each field below is null until InitializeReport binds it to a section or control of the
		/// loaded layout.
		/// </summary>
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Label Label8 = null;
		private DataDynamics.ActiveReports.Label Label9 = null;
		private DataDynamics.ActiveReports.Label Label10 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.TextBox Created1 = null;
		private DataDynamics.ActiveReports.TextBox Object1 = null;
		private DataDynamics.ActiveReports.TextBox User1 = null;
		private DataDynamics.ActiveReports.TextBox Object2 = null;
		private DataDynamics.ActiveReports.TextBox User2 = null;
		private DataDynamics.ActiveReports.TextBox Object3 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.TextBox txtPages = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;


		/// <summary>
		/// Sections are looked up by name, but controls are taken by position in each section's
		/// Controls collection. Reordering controls in the layout shifts these indexes, and then a
		/// cast throws or a field is bound to the wrong control.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "TorvaTor.rptAuditLog.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
			this.Label9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.Label10 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[6]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.Created1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.Object1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.User1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.Object2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.User2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.Object3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
			this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[2]));
			// The handlers are attached only after Detail and PageFooter have been read from the
			// layout, since both are null before that.
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}

		#endregion ActiveReports Designer generated code
	}
}
