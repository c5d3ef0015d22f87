/*
 * A payments report dialog built on frmFilter_CRP. ShowDialog loads the status and type controls
 * from the report's filter, then calls the base OurShowDialog. GetPaymentFilter rebuilds a
 * PaymentFilter from the status, type and period controls. OpenReport writes that filter into the
 * report settings, then hands a fresh filter to a nested runner. The runner queries the payments
 * and builds a matrix report.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using WellaRia;
using WelleFen;
using PrisaTia;
using QuaroTo;
using TorvaTor;
using SelriVel;
using DataDynamics.ActiveReports;

namespace ZenlaBex {
	public class frmFilter_CRP_Payments : frmFilter_CRP {
		private ctlSelectPaymentType ctlTypeID;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private ctlSelectPaymentFilter ctlStatus;
		private System.ComponentModel.Container components = null;

		public frmFilter_CRP_Payments() {
			InitializeComponent();
		}

		/// <summary>
		/// The type list is requeried before SelectedID is assigned, so the list holds the entries
		/// to select from.
		/// </summary>
		public void ShowDialog(IWin32Window owner,Global global,PaymentsReportSettings report) {
			ctlStatus.Selection = report.Filter;
			ctlTypeID.Init(global);
			ctlTypeID.Requery("<All>");
			ctlTypeID.SelectedID = report.Filter.TypeID;
			base.OurShowDialog(owner,global,report);
		}

		/// <summary>
		/// This starts from the status control's selection, then overwrites TypeID and fills
		/// ReceivedStart and ReceivedStop through out parameters.
		/// </summary>
		private PaymentFilter GetPaymentFilter() {
			PaymentFilter result = ctlStatus.Selection;
			result.TypeID = ctlTypeID.SelectedID;
			ctlPeriod.GetPeriod(out result.ReceivedStart,out result.ReceivedStop);
			return result;
		}

		/// <summary>
		/// The filter is stored in the settings before the base call, so the column data the base
		/// call returns is built from current settings.
		/// </summary>
		protected override void UpdateReportSettings(out ReportColumnCollection reportColumns,out ReportColumnSelections columnSelections) {
			PaymentsReportSettings settings = (PaymentsReportSettings) m_oReport;
			settings.Filter = GetPaymentFilter();
			base.UpdateReportSettings(out reportColumns,out columnSelections);
		}

		protected override void OpenReport() {
			// Update the settings before running the report.
			ReportColumnCollection columns;
			ReportColumnSelections selections;
			UpdateReportSettings(out columns,out selections);
			// GetPaymentFilter runs again here and reads the controls a second time for the
			// runner.
			AsyncQueryAndRunPayments runner = new AsyncQueryAndRunPayments(this,m_oGlobal,(PaymentsReportSettings) m_oReport,columns,selections,GetPaymentFilter());
			// The dialog closes only when Run returns true.
			if ( runner.Run() ) {
				this.Close();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.ctlTypeID = new ctlSelectPaymentType();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlStatus = new ctlSelectPaymentFilter();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "List payments for all dates";
			this.ctlPeriod.LabelPayroll = "List payments received during payroll";
			this.ctlPeriod.LabelPeriod = "List payments received during";
			this.ctlPeriod.LabelRange = "List payments received during";
			this.ctlPeriod.Location = new System.Drawing.Point(8, 64);
			this.ctlPeriod.Size = new System.Drawing.Size(432, 128);
			this.ctlPeriod.TabIndex = 20;
			this.ctlPeriod.Title = "List payments received between...";
			this.ctlPeriod.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(344, 368);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(240, 368);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 368);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 200);
			this.ctlReportColumnsSelected1.Size = new System.Drawing.Size(432, 72);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 280);
			this.ctlReportOutput1.Size = new System.Drawing.Size(432, 80);
			this.ctlReportOutput1.Visible = true;
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTypeID.Location = new System.Drawing.Point(64, 32);
			this.ctlTypeID.MaxDropDownItems = 8;
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(184, 21);
			this.ctlTypeID.TabIndex = 8;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 23);
			this.label2.TabIndex = 6;
			this.label2.Text = "Type";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 2;
			this.label1.Text = "Status";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlStatus
			// 
			this.ctlStatus.Location = new System.Drawing.Point(64, 8);
			this.ctlStatus.Name = "ctlStatus";
			this.ctlStatus.Size = new System.Drawing.Size(184, 24);
			this.ctlStatus.TabIndex = 4;
			// 
			// frmFilter_CRP_Payments
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlReportOutput1,
																		  this.ctlPeriod,
																		  this.ctlTypeID,
																		  this.label2,
																		  this.label1,
																		  this.ctlStatus,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel});
			this.Name = "frmFilter_CRP_Payments";
			this.Text = "frmFilter_CRP_Payments";
			this.ResumeLayout(false);

		}
		#endregion

		private class AsyncQueryAndRunPayments : AsyncQueryAndRunReport {
			private PaymentFilter m_oPaymentFilter;
			public AsyncQueryAndRunPayments(Form owner,Global global,PaymentsReportSettings report,ReportColumnCollection reportColumns,ReportColumnSelections selections,PaymentFilter PaymentFilter)
				: base(owner,global,report,reportColumns,selections)
			{
				m_oPaymentFilter = PaymentFilter;
			}
			/// <summary>
			/// The connection is closed once the table is loaded. When there are no rows, the
			/// method returns null and no report is built.
			/// </summary>
			protected override ActiveReport WorkSafe() {
				PaymentsReportSettings settings = (PaymentsReportSettings) m_oReport;
				DataTable dataList;
				
				using ( SqlConnection connect = m_oGlobal.OpenConnection() ) {
					dataList = m_oPaymentFilter.ListAllColumns(connect);
				}

				if ( dataList.Rows.Count == 0 )
					return null;
				// A "List As" selection is ensured, using an empty string array, before the report
				// is run.
				m_oSelections.InsureSelection("List As",m_oReportColumns,new string[0]);
				rptMatrix report = new rptMatrix();
				// OR-ing with None adds nothing. For example, SubtotalInGroupFooter|None equals
				// SubtotalInGroupFooter alone.
				report.Run(dataList.DefaultView,m_oReport.Name,"",LayoutColumnCollectionFlagEnum.SubtotalInGroupFooter|LayoutColumnCollectionFlagEnum.None,m_oReportColumns,m_oSelections,0);
				return report;
			}
		}
	}
}
