/*
 * Renders insurance rows from a DataTable as a subreport. The constructor loads the layout and
 * binds the fields, and Init then attaches the table and puts the currency into the premium column
 * heading. The parent adds this report as a subreport before calling Init, and does so only with a
 * table that has at least one row. Column headings sit in GroupHeader1, nine text boxes in Detail
 * repeat for each row, and GroupFooter1 holds two more text boxes, a label and a line.
 */
using System.ComponentModel;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TorvaTor
{
	[Description("")]
	public class rptBenefitsForEmployee_Insurance : ActiveReport
	{
		#region Constructors
			public rptBenefitsForEmployee_Insurance()
			{
				InitializeReport();
				// As in the other benefit subreports, null goes in place of a footer date label,
				// since this layout binds no page footer section.
				rptMatrix.InitReportHeaders(this, null, true);
			}
		#endregion Constructors

		#region Methods
			/// <summary>
			/// This must run after the constructor, because lblPremium is null until
			/// InitializeReport binds it. The heading is plain concatenation: "EUR" gives "Premium
			/// (EUR)", and a null or empty currency gives "Premium ()". The table is only attached
			/// here, and nothing is generated until the parent report runs.
			/// </summary>
			public void Init(DataTable table, string currency)
			{
				this.DataSource = table;
                lblPremium.Text = "Premium (" + currency + ")";
			}
		#endregion Methods
		#region ActiveReports Designer generated code
		/// <summary>
		/// The header labels, detail text boxes and footer controls below map one to one, in order,
		/// to the Controls collections read in InitializeReport.
		/// </summary>
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label lblTitle = null;
		private DataDynamics.ActiveReports.Label lblPremium = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Label Eligible4 = null;
		private DataDynamics.ActiveReports.Label Eligible5 = null;
		private DataDynamics.ActiveReports.Label Eligible7 = null;
		private DataDynamics.ActiveReports.Label Eligible9 = null;
		private DataDynamics.ActiveReports.Label Eligible10 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Label Label8 = null;
		private DataDynamics.ActiveReports.Label Label9 = null;
			private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtEnrollment = null;
		private DataDynamics.ActiveReports.TextBox txtBenefit = null;
		private DataDynamics.ActiveReports.TextBox txtProvider = null;
		private DataDynamics.ActiveReports.TextBox txtPlan = null;
		private DataDynamics.ActiveReports.TextBox txtCoverage = null;
		private DataDynamics.ActiveReports.TextBox txtIndividualPolicyNumber = null;
		private DataDynamics.ActiveReports.TextBox txtGroupPolicyNumber = null;
		private DataDynamics.ActiveReports.TextBox txtEmployeePremium = null;
			private DataDynamics.ActiveReports.TextBox txtEmployerPremium = null;
			private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox2 = null;
		private DataDynamics.ActiveReports.Label Label10 = null;
		private DataDynamics.ActiveReports.Line Line2 = null;


		/// <summary>
		/// The indexes follow the layout's control order: 0 to 12 in GroupHeader1, 0 to 8 in Detail
		/// and 0 to 3 in GroupFooter1. Adding, removing or reordering controls in the layout means
		/// renumbering these casts, or a cast throws or a field points at the wrong control.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "TorvaTor.rptBenefitsForEmployee_Insurance.rpx");
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.lblPremium = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[3]));
			this.Eligible4 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[4]));
			this.Eligible5 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[5]));
			this.Eligible7 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[6]));
			this.Eligible9 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[7]));
			this.Eligible10 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[8]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[9]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[10]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[11]));
			this.Label9 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[12]));
				this.txtEnrollment = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtBenefit = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtProvider = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtPlan = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtCoverage = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.txtIndividualPolicyNumber = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.txtGroupPolicyNumber = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.txtEmployeePremium = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
					this.txtEmployerPremium = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
					this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[0]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[1]));
			this.Label10 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[2]));
			this.Line2 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[3]));
		}

		#endregion ActiveReports Designer generated code
	}
}
