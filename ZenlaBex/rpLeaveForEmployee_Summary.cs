/*
 * Loads a leave summary layout from an embedded resource, binds its header labels and detail text
 * boxes to typed fields, and lets a caller fill the header and attach a table. The constructor
 * runs InitializeReport, so every field below is set before Init touches lblUsed, lblTitle or
 * lblAvailableCols. Init builds a used-period caption from today's year, copies the caller's title
 * and units into labels, and sets the table as the data source. Init does not start the report.
 */
using System;
using System.Data;
using DataDynamics.ActiveReports;
using TorvaTor;

namespace ZenlaBex
{
	public class rpLeaveForEmployee_Summary : DataDynamics.ActiveReports.ActiveReport
	{
    private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
    private DataDynamics.ActiveReports.Label lblAvailableCols = null;
    private DataDynamics.ActiveReports.Label Label1 = null;
    private DataDynamics.ActiveReports.Label Label2 = null;
    private DataDynamics.ActiveReports.Label lblUsed = null;
    private DataDynamics.ActiveReports.Label Label4 = null;
    private DataDynamics.ActiveReports.Label lblTitle = null;
    private DataDynamics.ActiveReports.Line Line1 = null;
    private DataDynamics.ActiveReports.Detail Detail = null;
    private DataDynamics.ActiveReports.TextBox txtDate = null;
    private DataDynamics.ActiveReports.TextBox TextBox1 = null;
    private DataDynamics.ActiveReports.TextBox TextBox2 = null;
    private DataDynamics.ActiveReports.TextBox TextBox3 = null;
    private DataDynamics.ActiveReports.TextBox Available1 = null;
    private DataDynamics.ActiveReports.TextBox TextBox4 = null;
    private DataDynamics.ActiveReports.TextBox TextBox5 = null;
    private DataDynamics.ActiveReports.TextBox TextBox6 = null;
    private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;

		public rpLeaveForEmployee_Summary()
		{
			InitializeReport();
		}

    public void Init(System.Data.DataTable table, string title, string units)
    {
      // The caption comes from the local clock at call time: if today's year is Y, lblUsed reads
      // "Used Y-1 / Y / Rolling".
      int iCurrYear = System.DateTime.Today.Year;
      lblUsed.Text = "Used " + (iCurrYear - 1).ToString() + " / " + iCurrYear.ToString() + " / Rolling";
      lblTitle.Text = title;
      lblAvailableCols.Text = "Available " + units;
      // This is assigned last, and it only attaches the rows. They feed the Detail section once
      // the caller runs the report.
      this.DataSource = table;
    }	

		public void InitializeReport() {
			// The layout is read from a resource in this type's assembly under the literal name
			// given, so renaming the .rpx file means changing this string.
			this.LoadLayout(this.GetType(), "ZenlaBex.rptLeaveForEmployee_Summary.rpx");
      this.GroupHeader1 = (DataDynamics.ActiveReports.GroupHeader) this.Sections["GroupHeader1"];
      this.Detail = (DataDynamics.ActiveReports.Detail) this.Sections["Detail"];
      this.GroupFooter1 = (DataDynamics.ActiveReports.GroupFooter) this.Sections["GroupFooter1"];
      // Controls are taken by their position within each section, so their order in the layout is
      // part of the contract. Reordering or inserting controls changes which object each field
      // gets and can make these casts throw InvalidCastException.
      this.lblAvailableCols = (DataDynamics.ActiveReports.Label) this.GroupHeader1.Controls[0];
      this.Label1 = (DataDynamics.ActiveReports.Label) this.GroupHeader1.Controls[1];
      this.Label2 = (DataDynamics.ActiveReports.Label) this.GroupHeader1.Controls[2];
      this.lblUsed = (DataDynamics.ActiveReports.Label) this.GroupHeader1.Controls[3];
      this.Label4 = (DataDynamics.ActiveReports.Label) this.GroupHeader1.Controls[4];
      this.lblTitle = (DataDynamics.ActiveReports.Label) this.GroupHeader1.Controls[5];
      this.Line1 = (DataDynamics.ActiveReports.Line) this.GroupHeader1.Controls[6];
      this.txtDate = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[0];
      this.TextBox1 = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[1];
      this.TextBox2 = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[2];
      this.TextBox3 = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[3];
      this.Available1 = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[4];
      this.TextBox4 = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[5];
      this.TextBox5 = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[6];
      this.TextBox6 = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[7];
		}		
	}
}
