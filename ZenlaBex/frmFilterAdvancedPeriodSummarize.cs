/*
 * Builds a leave summary report for one leave type over a chosen period, for the employees picked
 * by the filter control. ShowDialog stores the criteria and Global, loads the leave-type list, and
 * then opens the base period dialog. When the report is requested, OpenReport lays out a table
 * whose columns depend on whether the period has a start and an end. It passes that table to
 * EmployeeLeaves.SummarizeForType, which fills it for the filtered batch. The result is shown in a
 * matrix report in the viewer, or a message explains why there is nothing to show.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using QuaroTo;
using WellaRia;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterAdvancedPeriodSummarize.
	/// </summary>
	public class frmFilterAdvancedPeriodSummarize : frmFilterAdvancedPeriod
	{
		private System.Windows.Forms.Label     label2;
		private System.Windows.Forms.CheckBox  chkDays;
          
          /// <summary>
          /// Supplies the leave type whose TypeID drives the query and whose Type name heads the
          /// report title.
          /// </summary>
          private SelriVel.ctlSelectLeaveType ctlTypeID;

		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedPeriodSummarize()
		{
			InitializeComponent();
		}

          public void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria, SelectedPeriod selectedPeriod)
          {
               // A null criteria argument is replaced with a fresh FilterCriteriaEmployees, so
               // m_oCriteria is never null when ctlFilter1.Init and OpenReport use it.
               if (criteria == null) m_oCriteria = new FilterCriteriaEmployees();
               else m_oCriteria = criteria;

               m_oGlobal = global;
               ctlFilter1.Init(m_oGlobal, m_oCriteria);  

               // The leave-type control needs the connection string before Requery can load its
               // list, so these two calls must stay in this order.
               ctlTypeID.Init(m_oGlobal.ConnectionString);
               ctlTypeID.Requery();

               base.ShowDialog(owner, global, criteria, selectedPeriod);
          }

          public void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria)
          {
               // Without an explicit period, the dialog opens with the Everything option.
               ShowDialog(owner, global, criteria, new SelectedPeriodStandard(PeriodOptionEnum.Everything));
          }

          protected override void OpenReport()
          {
               DateTime dFrom, dThru;
               // Open ends come back as DateTime.MinValue and DateTime.MaxValue, and the checks
               // below test for exactly those values.
               GetPeriod(out dFrom, out dThru);

               bool bPermDenied = false;
               System.Data.DataTable dtbl =  new System.Data.DataTable("Table");
               LeaveTypeX oLeaveType = ctlTypeID.SelectedType;

               DataColumnCollection cols = dtbl.Columns;
               cols.Add("Employee",   typeof(string));
               // The Previous column exists only when the period has a start, and its caption is
               // the day before dFrom, which is the balance carried into the period.
               if (dFrom != DateTime.MinValue) 
               {      cols.Add("Previous", typeof(decimal)).Caption = "Accumulated " + dFrom.AddDays(-1).ToShortDateString();
               }
               cols.Add("Used",       typeof(decimal));
               cols.Add("Earned",     typeof(decimal));
               // Accumulated is always added, but it gets an end-date caption only when the period
               // is bounded above.
               DataColumn   oColumn = cols.Add("Accumulated", typeof(decimal));
               if (dThru != DateTime.MaxValue)
               {   oColumn.Caption = "Accumulated " + dThru.ToShortDateString();
               }

               using (SqlConnection oConn = m_oGlobal.OpenConnection())
               {
                    int nBatch = m_oCriteria.Batch(oConn);
                    // The prepared table goes in and the filled table comes back; chkDays switches
                    // the figures from hours to days.
                    dtbl = EmployeeLeaves.SummarizeForType(oConn, dtbl, nBatch, oLeaveType.TypeID, dFrom, dThru, chkDays.Checked, out bPermDenied);
                    bPermDenied = !bPermDenied; // the query reports whether every row could be read
               }
               // Lets pending window messages run after the query and before the report is built.
               Application.DoEvents();

               if (dtbl.Rows.Count > 0)
               {
                    string sTitle = oLeaveType.Type + " Summary";
                    // The date range is appended only if at least one end is bounded, so an
                    // Everything period gives just the type name and "Summary".
                    if (dFrom != DateTime.MinValue || dThru != DateTime.MaxValue)
                    {   sTitle += " from "+ NullableDate.FormatDateRange(dFrom, dThru, DateFormat.Standard);
                    }

                    // Display the report:
                    rptMatrix rpt = new rptMatrix();
                    rpt.Run(dtbl.DefaultView, sTitle, "");

                    // The viewer is parented to the owner's MDI parent so that it outlives this
                    // dialog, which closes next.
                    Form oParent =  WindowUtilities.GetMDIParent(Owner);
                    frmReportViewer view = new frmReportViewer();
                    view.Show(oParent, m_oGlobal, rpt);
                    this.Close();

                    // The partial-permission notice is given the MDI parent as its owner because
                    // this dialog is already closed.
                    if (bPermDenied)
                    {   StandardMsgs.Inform(oParent, "You lack read permission on some employees' leave summaries.", "Incomplete Report");
                    }
               }
               else if (bPermDenied)
               {    StandardMsgs.Inform(this, "You lack read permission on employee leave summaries.", "Empty Report");
               }
               else
               {    StandardMsgs.Inform(this, "No employee leave summaries matched your criteria.", "Empty Report");
               }
          }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only on explicit disposal; the base class then
			// releases its own resources.
			if( disposing )
			{  if(components != null)
               { components.Dispose();
               }
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
               this.ctlTypeID = new SelriVel.ctlSelectLeaveType();
               this.label2 = new System.Windows.Forms.Label();
               this.chkDays = new System.Windows.Forms.CheckBox();
               this.SuspendLayout();
               // 
               // ctlPeriod
               // 
               this.ctlPeriod.LabelAll = "Include leave for all dates";
               this.ctlPeriod.LabelPayroll = "Include leave for payroll including";
               this.ctlPeriod.LabelPeriod = "Include leave for";
               this.ctlPeriod.LabelRange = "Include leave between";
               this.ctlPeriod.Location = new System.Drawing.Point(8, 80);
               this.ctlPeriod.Size = new System.Drawing.Size(400, 128);
               this.ctlPeriod.TabIndex = 24;
               this.ctlPeriod.Title = "Include leave between...";
               this.ctlPeriod.Visible = true;
               // 
               // btnCancel
               // 
               this.btnCancel.Location = new System.Drawing.Point(312, 216);
               this.btnCancel.TabIndex = 105;
               this.btnCancel.Visible = true;
               // 
               // btnPreview
               // 
               this.btnPreview.Location = new System.Drawing.Point(208, 216);
               this.btnPreview.Visible = true;
               // 
               // ctlFilter1
               // 
               this.ctlFilter1.Size = new System.Drawing.Size(264, 24);
               this.ctlFilter1.TabIndex = 10;
               this.ctlFilter1.Visible = true;
               // 
               // labelInclude0
               // 
               this.labelInclude0.Visible = true;
               // 
               // ctlTypeID
               // 
               this.ctlTypeID.Location = new System.Drawing.Point(88, 40);
               this.ctlTypeID.Name = "ctlTypeID";
               this.ctlTypeID.Size = new System.Drawing.Size(176, 21);
               this.ctlTypeID.TabIndex = 21;
               // 
               // label2
               // 
               this.label2.Location = new System.Drawing.Point(8, 40);
               this.label2.Name = "label2";
               this.label2.Size = new System.Drawing.Size(80, 21);
               this.label2.TabIndex = 20;
               this.label2.Text = "Type of Leave";
               this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
               // 
               // chkDays
               // 
               this.chkDays.FlatStyle = System.Windows.Forms.FlatStyle.System;
               this.chkDays.Location = new System.Drawing.Point(8, 216);
               this.chkDays.Name = "chkDays";
               this.chkDays.Size = new System.Drawing.Size(192, 24);
               this.chkDays.TabIndex = 30;
               this.chkDays.Text = "Show leave in days instead of hours";
               // 
               // frmFilterAdvancedPeriodSummarize
               // 
               this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
               this.ClientSize = new System.Drawing.Size(418, 248);
               this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                              this.ctlPeriod,
                                                                              this.labelInclude0,
                                                                              this.ctlFilter1,
                                                                              this.btnPreview,
                                                                              this.btnCancel,
                                                                              this.chkDays,
                                                                              this.label2,
                                                                              this.ctlTypeID});
               this.Name = "frmFilterAdvancedPeriodSummarize";
               this.Text = "Filter Leave Summary";
               this.ResumeLayout(false);

          }
		#endregion
	}
}
