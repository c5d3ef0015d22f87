/*
 * Binds an ActiveReports report to a layout stored as an embedded .rpx resource and exposes that
 * layout's sections and controls as typed fields. The constructor calls InitializeReport, which
 * loads the layout first and then looks up each section by name and each control by its position
 * in its section. The class adds no event handlers or data handling of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia; 

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for EmployeeSuccessorReport.
	/// </summary>
	public class EmployeeSuccessorReport : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1;
		private DataDynamics.ActiveReports.Label Label2;
		private DataDynamics.ActiveReports.Label Label3;
		private DataDynamics.ActiveReports.Line Line1;
		private DataDynamics.ActiveReports.Label lblTitle;
		private DataDynamics.ActiveReports.Detail Detail;
		private DataDynamics.ActiveReports.TextBox TextBox1;
		private DataDynamics.ActiveReports.TextBox TextBox2;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1;

		public EmployeeSuccessorReport()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
		}

		#region ActiveReports Designer generated code

		public void InitializeReport()
		{
			// The layout has to be loaded before the lookups below, because Sections and Controls
			// are filled from it, and the resource name must match the embedded .rpx exactly.
			this.LoadLayout(this.GetType(), "ZenlaBex.EmployeeSuccessorReport.rpx");
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			// Controls are fetched by index, so these casts depend on the order of controls within
			// GroupHeader1 and Detail in the .rpx. Reordering them in the designer without
			// updating these indexes binds or casts the wrong control.
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[2]));
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
		}

		#endregion
	}
}
