/*
 * Filters employees for a calendar of seniority anniversaries in the chosen month. A seniority
 * mask from the user settings fills ctlRange before the dialog opens, and OpenReport queries with
 * it, shows the result in the calendar report's birthday layout, and then saves the mask back.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
  /// <summary>
  /// Summary description for frmFilterCalendarISeniority.
  /// </summary>
  public class frmFilterCalendarISeniority : frmFilterCalendarI
  {
    private ctlSeniorityRange ctlRange;

    public frmFilterCalendarISeniority()
    {
      InitializeComponent();
    }

    public override void ShowDialog(IWin32Window owner, Global global)
    {
      // The range control must get the saved mask before the base dialog shows, so the user sees
      // their last choice.
      ctlRange.SeniorityMask = global.UserSettings.SeniorityMask;
      base.ShowDialog(owner, global);
    }

    private void InitializeComponent()
    {
      this.ctlRange = new ctlSeniorityRange();
      this.SuspendLayout();
      // 
      // chkInitials
      // 
      this.chkInitials.Location = new System.Drawing.Point(8, 280);
      this.chkInitials.Visible = true;
      // 
      // label1
      // 
      this.label1.Visible = true;
      // 
      // label2
      // 
      this.label2.Visible = true;
      // 
      // ctlMonth
      // 
      this.ctlMonth.Visible = true;
      // 
      // ctlFilter1
      // 
      this.ctlFilter1.Visible = true;
      // 
      // btnPreview
      // 
      this.btnPreview.Location = new System.Drawing.Point(312, 216);
      this.btnPreview.Visible = true;
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new System.Drawing.Point(312, 248);
      this.btnCancel.Visible = true;
      // 
      // ctlRange
      // 
      this.ctlRange.Location = new System.Drawing.Point(8, 72);
      this.ctlRange.Name = "ctlRange";
      this.ctlRange.Size = new System.Drawing.Size(272, 200);
      this.ctlRange.TabIndex = 8;
      // 
      // frmFilterCalendarISeniority
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(418, 312);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																																			this.label2,
																																																			this.ctlFilter1,
																																																			this.btnCancel,
																																																			this.btnPreview,
																																																			this.ctlMonth,
																																																			this.label1,
																																																			this.chkInitials,
																																																			this.ctlRange});
      this.Name = "frmFilterCalendarISeniority";
      this.Text = "Filter Calendar of Seniority Anniversaries";
      this.ResumeLayout(false);

    }

    protected override bool OpenReport()
    {
      System.Data.DataTable table;
      // The mask is read once, so the value queried and the value saved are the same.
      int iMask = ctlRange.SeniorityMask;
      using (SqlConnection oConnection = m_oGlobal.OpenConnection())
      {
        int iBatch = m_oFilter.Batch(oConnection);
          // Month serves as both the start and the end, and anniversaries are worked out against
          // the current calendar year.
          using (System.Data.IDataReader oReader = 
					WellaRia.Employees.ListSeniorityAnniversariesAsReader(oConnection, iBatch, iMask, Month, Month, DateTime.Today.Year))
        {
          table = Data.ConvertDataReaderToDataTable(oReader);
        }
      }
      System.Windows.Forms.Application.DoEvents();
      bool bResult;
      if (table.Rows.Count == 0)
      {
        PrisaTia.StandardMsgs.Inform(this, 
          "No anniversaries occur for the dates and people that you selected.", 
          "Empty Calendar");
        bResult = false;
      }
      else
      {
        Form frmOwner = WelleFen.WindowUtilities.GetMDIParent(this);

        rptCalendar rpt = new rptCalendar();
        rpt.RunBirthday(table, Month, Initials, "Seniority Anniversary Calendar");
        frmReportViewer frm = new frmReportViewer();
        frm.Show(frmOwner, m_oGlobal, rpt);
        bResult = true;
      }

      // The mask is saved whether or not any anniversaries were found, so an empty result still
      // keeps the user's choice.
      m_oGlobal.UserSettings.SeniorityMask = iMask;

      return bResult;
    }
  }
}
