/*
 * Shows a consolidated leave summary for one leave type as of a chosen date. ShowDialog sets up
 * the criteria and settings, fills the leave-type selector from the database, and then shows the
 * base dialog. OpenReport passes the criteria's batch id, the as-of date and the selected type id
 * to EmployeeLeaves. That call returns a table and a completeness flag. The rows feed
 * rptLeaveDetailForType, which is shown in a viewer. The flag chooses which notice appears when
 * read permission limited the results.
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
using TorvaTor;
using SelriVel;

namespace ZenlaBex
{
	public class frmFilterAdvancedTypeAsOf : frmFilterAdvanced
	{
		private Label label1;
		private Label label2;
		private ctlSelectLeaveType ctlTypeID;
		private DateTimePicker dtAsOf;
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedTypeAsOf()
		{
			InitializeComponent();
			// The as-of date defaults to today's date, with no time part.
			dtAsOf.Value = DateTime.Today;
		}

		public void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria)
		{
			//	0.) Initialize
			if (criteria == null)
			{
				// A null criteria is replaced with a new FilterCriteriaEmployees, so later calls
				// to Batch have an object to use.
				m_oCriteria = new FilterCriteriaEmployees();
			}
			else
			{
				m_oCriteria = criteria;
			}
			m_oGlobal = global;
			this.ctlFilter1.Init(m_oGlobal, m_oCriteria);
			// The selector is initialised with the connection string and requeried before the form
			// shows, so it has entries when OpenReport reads SelectedType.
			ctlTypeID.Init(m_oGlobal.ConnectionString);
			ctlTypeID.Requery();

			//	1.) Show the form
			base.ShowDialog(owner);
		}

		protected override void OpenReport()
		{
			bool bComplete = false;

			LeaveTypeX oType = ctlTypeID.SelectedType;

			DataTable dtbl;
			using (SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				int iBatch = m_oCriteria.Batch(cnn);
				dtbl = EmployeeLeaves.SummarizeLeaveForBatchAsTableV29(cnn, iBatch, dtAsOf.Value, oType.TypeID, out bComplete);
			}
			Application.DoEvents();
			if (dtbl.Rows.Count > 0)
			{
				rptLeaveDetailForType rpt = new rptLeaveDetailForType();
				// The title reads "<type> Summary as of <short date>", with the date in the
				// current culture's short format.
				rpt.Run(dtbl, oType.Type + " Summary as of " + dtAsOf.Value.ToShortDateString());
				// The parent is taken from the dialog's Owner. The incomplete-report notice goes
				// to that parent, because this form closes first.
				Form MDIParent = WindowUtilities.GetMDIParent(base.Owner);
				frmReportViewer fV = new frmReportViewer();
				fV.Show(MDIParent, rpt);
				this.Close();

				if (!bComplete)
				{
					StandardMsgs.Inform(MDIParent, "You lack read permission on some employees' leave summaries.", "Incomplete Report");
				}
			}
			else
			{
				// With no rows, the flag tells a lack of any read permission apart from a query
				// that simply matched nothing.
				if (!bComplete)
				{
					StandardMsgs.Inform(this, "You lack read permission on employee leave summaries.", "Empty Report");
				}
				else
				{
					StandardMsgs.Inform(this, "No employee leave summaries matched your criteria.", "Empty Report");
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFilterAdvancedTypeAsOf));
			this.ctlTypeID = new SelriVel.ctlSelectLeaveType();
			this.dtAsOf = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(344, 72);
			this.btnCancel.TabIndex = 105;
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(344, 40);
			this.btnPreview.TabIndex = 100;
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Size = new System.Drawing.Size(296, 24);
			this.ctlFilter1.Visible = true;
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.Location = new System.Drawing.Point(144, 40);
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(176, 21);
			this.ctlTypeID.TabIndex = 25;
			this.ctlTypeID.TypeID = 0;
			// 
			// dtAsOf
			// 
			this.dtAsOf.CustomFormat = "";
			this.dtAsOf.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtAsOf.Location = new System.Drawing.Point(144, 72);
			this.dtAsOf.Name = "dtAsOf";
			this.dtAsOf.Size = new System.Drawing.Size(176, 20);
			this.dtAsOf.TabIndex = 35;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 21);
			this.label1.TabIndex = 30;
			this.label1.Text = "Summarize Leave as of";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 21);
			this.label2.TabIndex = 20;
			this.label2.Text = "Type of Leave";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// frmFilterAdvancedTypeAsOf
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 104);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlFilter1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.label2,
																		  this.label1,
																		  this.dtAsOf,
																		  this.ctlTypeID});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmFilterAdvancedTypeAsOf";
			this.Text = "Filter Consolidated Leave Summary";
			this.ResumeLayout(false);

		}
	}
}
