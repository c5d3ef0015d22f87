/*
 * Prints one leave request as a header block filled from a UsedLeaveSelect and a list of dated
 * entries showing hours and leave-type abbreviations. The constructor loads the layout, wires
 * GroupHeader1_Format and rptLOA_FetchData, and sets the date format for txtDate. Run is the entry
 * point. It fills the header, stores the detail table and its column handles, and builds
 * m_oTypesHash from the type objects before rendering starts, because rptLOA_FetchData reads all
 * of that state. During rendering, rptLOA_FetchData walks the detail rows with its own counter,
 * turning each row's type ID and bitmask into a comma-separated abbreviation list and its seconds
 * into hours.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using WelleFen;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// ZenlaBex.rptLOA is an ActiveReports (http://www.datadynamics.com) report.
	/// </summary>
	public class rptLOA : DataDynamics.ActiveReports.ActiveReport
	{
    private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
    private DataDynamics.ActiveReports.Label Label1 = null;
    private DataDynamics.ActiveReports.Label Label2 = null;
    private DataDynamics.ActiveReports.Label Label3 = null;
    private DataDynamics.ActiveReports.Label Label4 = null;
    private DataDynamics.ActiveReports.Label Label5 = null;
    private DataDynamics.ActiveReports.TextBox txtDepartingEmployee = null;
    private DataDynamics.ActiveReports.TextBox txtRequested = null;
    private DataDynamics.ActiveReports.TextBox txtReason = null;
    private DataDynamics.ActiveReports.TextBox txtStatus = null;
    private DataDynamics.ActiveReports.Label lblTypesOfLeave = null;
    private DataDynamics.ActiveReports.TextBox txtTypes = null;
    private DataDynamics.ActiveReports.Label lblDetailHeader = null;
    private DataDynamics.ActiveReports.Label lblExpectedReturn = null;
    private DataDynamics.ActiveReports.TextBox txtExpectedReturn = null;
    private DataDynamics.ActiveReports.PageHeader PageHeader = null;
    private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
    private DataDynamics.ActiveReports.Label Label8 = null;
    private DataDynamics.ActiveReports.Label Label9 = null;
    private DataDynamics.ActiveReports.Label Label10 = null;
    private DataDynamics.ActiveReports.Detail Detail = null;

    private DataDynamics.ActiveReports.TextBox txtDate = null;
    private DataDynamics.ActiveReports.TextBox txtHours = null;
    private DataDynamics.ActiveReports.TextBox txtType = null;

    private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
    private DataDynamics.ActiveReports.PageFooter PageFooter = null;
    private DataDynamics.ActiveReports.Label lblDatebot = null;
    private DataDynamics.ActiveReports.TextBox TextBox1 = null;
    private DataDynamics.ActiveReports.Label lblPage = null;
    private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

    /// <summary>
    /// Holds the detail rows and their column handles. Run sets them, and rptLOA_FetchData reads
    /// them row by row.
    /// </summary>
    private DataTable m_oDetail;
    private DataColumn m_oTypeIDColumn;
    private DataColumn m_oSecondsColumn;
    /// <summary>
    /// Stays null when the detail table has no "Advanced Type Mask" column, and rptLOA_FetchData
    /// then treats the mask as 0.
    /// </summary>
    private DataColumn m_oAdvancedTypeMaskColumn = null;
    /// <summary>
    /// Index of the next detail row to read. It only grows and is never reset, so an instance walks
    /// its table once.
    /// </summary>
    private int m_iRow = 0;
    /// <summary>
    /// Maps TypeID to abbreviation. Its keys also serve as bit values tested against each row's
    /// mask.
    /// </summary>
    private Hashtable m_oTypesHash = new Hashtable();

		public rptLOA()
		{
			InitializeReport();
      TorvaTor.rptMatrix.InitReportHeaders(this, lblDatebot, false);
      txtDate.OutputFormat = NullableDate.GetShortDateYYFormatString();
		}

    /// <summary>
    /// Header controls are filled and all state used by rptLOA_FetchData is set before rendering
    /// starts. A duplicate TypeID in typeObjects, or a second call on the same instance, makes
    /// Hashtable.Add throw ArgumentException.
    /// </summary>
    public void Run(UsedLeaveSelect leave, DataTable detail, string types, LeaveTypeSelect[] typeObjects)
    {
      // A comma in types means more than one type was passed, so the label switches to plural
      // wording; otherwise it keeps the layout's text.
      if (types.IndexOf(",") >= 0)
      {
        this.lblTypesOfLeave.Text = "Types of Leave";
      }

      this.txtRequested.Value = leave.Requested;
      this.txtDepartingEmployee.Text = leave.DepartingEmployee;
      this.txtReason.Text = leave.Reason;
      this.txtTypes.Text = types;
      this.txtStatus.Text = leave.StatusText;
      this.txtExpectedReturn.Text = leave.ExpectedReturn.ToShortDateString("");
      if (leave.ExpectedReturn.IsNull)
      {
        this.txtExpectedReturn.Visible = false;
        this.lblExpectedReturn.Visible = false;
        // Hiding the expected-return row leaves a gap, so the detail heading moves up by the
        // label's height less 0.062. For example, with a label height of 0.25, Top drops by 0.188.
        lblDetailHeader.Top -= (lblExpectedReturn.Height - .062f);
      }
      this.DataSource = detail;
      this.m_oDetail = detail;
      // DataColumnCollection returns null for a missing name. TypeID and Seconds are read without
      // a check later, while the mask column is tested for null first.
      this.m_oTypeIDColumn = m_oDetail.Columns["TypeID"];
      this.m_oSecondsColumn = m_oDetail.Columns["Seconds"];
      this.m_oAdvancedTypeMaskColumn = m_oDetail.Columns["Advanced Type Mask"];

      // foreach casts each element to LeaveTypeX, so an element of any other type throws
      // InvalidCastException here.
      foreach (LeaveTypeX typeObject in typeObjects)
      {
        this.m_oTypesHash.Add(typeObject.TypeID, typeObject.Abbreviation);
      }
      this.Run();
    }

    /// <summary>
    /// Runs each time GroupHeader1 is formatted, so the label takes the page number current at that
    /// moment. Its text ends after "of ".
    /// </summary>
    private void GroupHeader1_Format(object sender, EventArgs eArgs)
    {
      this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
    }

    /// <summary>
    /// Reads rows through its own index rather than the bound record. The values written here match
    /// the printed row only while this event fires once per row in table order. Once m_iRow reaches
    /// the row count, nothing is written and the controls keep their previous values.
    /// </summary>
    private void rptLOA_FetchData(object sender, DataDynamics.ActiveReports.ActiveReport.FetchEventArgs eArgs)
    {
      if (m_iRow < m_oDetail.Rows.Count)
      {
        DataRow row = this.m_oDetail.Rows[m_iRow++];
        // Both casts need boxed int values; DBNull or another numeric type throws
        // InvalidCastException.
        int iTypeID = (int) row[m_oTypeIDColumn];
        int iSeconds = (int) row[m_oSecondsColumn];
        int iMask = 0;
        if (m_oAdvancedTypeMaskColumn != null)
        {
          iMask = (int) row[m_oAdvancedTypeMaskColumn];
        }
        StringBuilder oTypes = new StringBuilder();
        // The row's own type comes first. An unknown TypeID gives a null lookup, and appending a
        // null string adds nothing.
        oTypes.Append((string) m_oTypesHash[iTypeID]);
        // Appends every known type ID that shares any bit with the mask, in Hashtable order rather
        // than sorted. Example: with types 1=A, 2=B and 4=C, row TypeID 1 and mask 6 give A
        // followed by B and C in hash order. A key that is not a single bit, such as 5, also
        // matches mask 6 because 5 & 6 = 4. If the row's own type bit is in the mask, its
        // abbreviation appears twice.
        foreach (int iTypeIDFromMask in m_oTypesHash.Keys)
        {
          if ((iTypeIDFromMask & iMask) > 0)
          {
            oTypes.Append(",");
            oTypes.Append((string) m_oTypesHash[iTypeIDFromMask]);
          }
        }
        this.txtType.Value = oTypes.ToString();
        // Decimal division keeps the fraction: 5400 seconds gives 1.5 hours, where int division
        // would give 1.
        this.txtHours.Value = ((Decimal) iSeconds) / ((Decimal) 3600);
      }
    }	

		#region ActiveReport Designer generated code
		public void InitializeReport() {
			this.LoadLayout(this.GetType(), "ZenlaBex.rptLOA.rpx");
      this.ReportHeader = (DataDynamics.ActiveReports.ReportHeader) this.Sections["ReportHeader"];
      this.PageHeader = (DataDynamics.ActiveReports.PageHeader) this.Sections["PageHeader"];
      this.GroupHeader1 = (DataDynamics.ActiveReports.GroupHeader) this.Sections["GroupHeader1"];
      this.Detail = (DataDynamics.ActiveReports.Detail) this.Sections["Detail"];
      this.GroupFooter1 = (DataDynamics.ActiveReports.GroupFooter) this.Sections["GroupFooter1"];
      this.PageFooter = (DataDynamics.ActiveReports.PageFooter) this.Sections["PageFooter"];
      this.ReportFooter = (DataDynamics.ActiveReports.ReportFooter) this.Sections["ReportFooter"];
      this.Label1 = (DataDynamics.ActiveReports.Label) this.ReportHeader.Controls[0];
      this.Label2 = (DataDynamics.ActiveReports.Label) this.ReportHeader.Controls[1];
      this.Label3 = (DataDynamics.ActiveReports.Label) this.ReportHeader.Controls[2];
      this.Label4 = (DataDynamics.ActiveReports.Label) this.ReportHeader.Controls[3];
      this.Label5 = (DataDynamics.ActiveReports.Label) this.ReportHeader.Controls[4];
      this.txtDepartingEmployee = (DataDynamics.ActiveReports.TextBox) this.ReportHeader.Controls[5];
      this.txtRequested = (DataDynamics.ActiveReports.TextBox) this.ReportHeader.Controls[6];
      this.txtReason = (DataDynamics.ActiveReports.TextBox) this.ReportHeader.Controls[7];
      this.txtStatus = (DataDynamics.ActiveReports.TextBox) this.ReportHeader.Controls[8];
      this.lblTypesOfLeave = (DataDynamics.ActiveReports.Label) this.ReportHeader.Controls[9];
      this.txtTypes = (DataDynamics.ActiveReports.TextBox) this.ReportHeader.Controls[10];
      this.lblDetailHeader = (DataDynamics.ActiveReports.Label) this.ReportHeader.Controls[11];
      this.lblExpectedReturn = (DataDynamics.ActiveReports.Label) this.ReportHeader.Controls[12];
      this.txtExpectedReturn = (DataDynamics.ActiveReports.TextBox) this.ReportHeader.Controls[13];
      this.Label8 = (DataDynamics.ActiveReports.Label) this.GroupHeader1.Controls[0];
      this.Label9 = (DataDynamics.ActiveReports.Label) this.GroupHeader1.Controls[1];
      this.Label10 = (DataDynamics.ActiveReports.Label) this.GroupHeader1.Controls[2];
      this.txtDate = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[0];
      this.txtHours = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[1];
      this.txtType = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[2];
      this.lblDatebot = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[0];
      this.TextBox1 = (DataDynamics.ActiveReports.TextBox) this.PageFooter.Controls[1];
      this.lblPage = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[2];
      this.GroupHeader1.Format += new EventHandler(this.GroupHeader1_Format);
      this.FetchData += new FetchEventHandler(this.rptLOA_FetchData);
		}

		#endregion
	}
}
