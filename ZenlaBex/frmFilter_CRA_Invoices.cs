/*
 * Runs the invoice report from a filter dialog. ShowDialog loads the saved settings into the two
 * period controls and the payment radio buttons, then hands off to the base form. OpenReport
 * writes the controls back into the settings through UpdateReportSettings and builds an
 * InvoiceFilter from the Paid and Credit flags and the two date periods. It passes that filter to
 * AsyncQueryAndRunInvoices, whose WorkSafe lists the invoices and returns either null or a
 * laid-out rptMatrix.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
#region "ActiveReports"
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Viewer;
#endregion //ActiveReports
using WelleFen;
using QuaroTo;
using SelriVel;
using TorvaTor;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Invoice report filter: picks creation date range, due date range and payment status, then
	/// runs the invoice query on a background job and lays out the result as a column report.
	/// </summary>
	public class frmFilter_CRA_Invoices : ZenlaBex.frmFilter_CRA
	{
		System.Windows.Forms.TabControl tabControl1;
		System.Windows.Forms.TabPage tabPage1;
		/// <summary>
		/// Reads and writes report.Created, and supplies CreatedStart and CreatedStop to the
		/// invoice filter.
		/// </summary>
		ctlFilterList ctlCreated;
		System.Windows.Forms.TabPage tabPage2;
		/// <summary>
		/// Reads and writes report.Period, not a field named for due dates, and supplies DueStart
		/// and DueStop to the invoice filter.
		/// </summary>
		ctlFilterList ctlDue;
		System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// The four payment radio buttons share groupBox1, so only one can be checked at a time.
		/// </summary>
		System.Windows.Forms.RadioButton radUnpaid;
		System.Windows.Forms.RadioButton radPaid;
		System.Windows.Forms.RadioButton radPaidAll;
		System.Windows.Forms.TabPage tabPage3;
		System.Windows.Forms.RadioButton radCredit;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Places and shows the base form's people, button, column and output controls, then adds
		/// the three-tab filter area with radPaidAll checked by default.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.ctlCreated = new ZenlaBex.ctlFilterList();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.ctlDue = new ZenlaBex.ctlFilterList();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radUnpaid = new System.Windows.Forms.RadioButton();
			this.radPaid = new System.Windows.Forms.RadioButton();
			this.radPaidAll = new System.Windows.Forms.RadioButton();
			this.radCredit = new System.Windows.Forms.RadioButton();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPeople
			// 
			this.ctlPeople.Visible = true;
			// 
			// lblSelectPeople
			// 
			this.lblSelectPeople.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(368, 384);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(264, 384);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 384);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 216);
			this.ctlReportColumnsSelected1.Size = new System.Drawing.Size(456, 72);
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 296);
			this.ctlReportOutput1.Size = new System.Drawing.Size(456, 80);
			this.ctlReportOutput1.Visible = true;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tabPage1,
																					  this.tabPage2,
																					  this.tabPage3});
			this.tabControl1.Location = new System.Drawing.Point(8, 40);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(456, 168);
			this.tabControl1.TabIndex = 15;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.ctlCreated});
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(448, 142);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Date Created";
			// 
			// ctlCreated
			// 
			this.ctlCreated.LabelAll = "List invoices regardless of creation date";
			this.ctlCreated.LabelPayroll = "List invoices created during payroll including";
			this.ctlCreated.LabelPeriod = "List invoices created during";
			this.ctlCreated.LabelRange = "List invoices created between";
			this.ctlCreated.Location = new System.Drawing.Point(8, 8);
			this.ctlCreated.Name = "ctlCreated";
			this.ctlCreated.Size = new System.Drawing.Size(432, 128);
			this.ctlCreated.TabIndex = 25;
			this.ctlCreated.Title = "List invoices created between...";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.ctlDue});
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(448, 142);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Date Due";
			this.tabPage2.Visible = false;
			// 
			// ctlDue
			// 
			this.ctlDue.LabelAll = "List invoices regardless of due date";
			this.ctlDue.LabelPayroll = "List invoices due during payroll including";
			this.ctlDue.LabelPeriod = "List invocies due during";
			this.ctlDue.LabelRange = "List invoices due between";
			this.ctlDue.Location = new System.Drawing.Point(8, 8);
			this.ctlDue.Name = "ctlDue";
			this.ctlDue.Size = new System.Drawing.Size(432, 128);
			this.ctlDue.TabIndex = 30;
			this.ctlDue.Title = "List invoices due between...";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.groupBox1});
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(448, 142);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Payment Status";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radCredit,
																					this.radUnpaid,
																					this.radPaid,
																					this.radPaidAll});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(432, 128);
			this.groupBox1.TabIndex = 30;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "List invoices where payment status is...";
			// 
			// radUnpaid
			// 
			this.radUnpaid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radUnpaid.Location = new System.Drawing.Point(8, 72);
			this.radUnpaid.Name = "radUnpaid";
			this.radUnpaid.Size = new System.Drawing.Size(360, 24);
			this.radUnpaid.TabIndex = 80;
			this.radUnpaid.Text = "Balance remaining. Only list invoices that have a balance remaining.";
			// 
			// radPaid
			// 
			this.radPaid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radPaid.Location = new System.Drawing.Point(8, 48);
			this.radPaid.Name = "radPaid";
			this.radPaid.Size = new System.Drawing.Size(360, 24);
			this.radPaid.TabIndex = 70;
			this.radPaid.Text = "Paid in full. Only list invoices that have been paid in full.";
			// 
			// radPaidAll
			// 
			this.radPaidAll.Checked = true;
			this.radPaidAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radPaidAll.Location = new System.Drawing.Point(8, 24);
			this.radPaidAll.Name = "radPaidAll";
			this.radPaidAll.Size = new System.Drawing.Size(360, 24);
			this.radPaidAll.TabIndex = 60;
			this.radPaidAll.TabStop = true;
			this.radPaidAll.Text = "List invoices regardless of whether they have been paid.";
			// 
			// radCredit
			// 
			this.radCredit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radCredit.Location = new System.Drawing.Point(8, 96);
			this.radCredit.Name = "radCredit";
			this.radCredit.Size = new System.Drawing.Size(360, 24);
			this.radCredit.TabIndex = 81;
			this.radCredit.Text = "Credits applied. Only list invoices with balance-reducing credits.";
			// 
			// frmFilter_CRA_Invoices
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(474, 416);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlReportOutput1,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople,
																		  this.tabControl1});
			this.Name = "frmFilter_CRA_Invoices";
			this.Text = "frmFilter_CRA_Invoices";
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#region Constructors and Destructor
		public frmFilter_CRA_Invoices()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// components is never assigned here, so the null check is what keeps this from failing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion //Constructors and Destructor

		/// <summary>
		/// The controls are filled before OurShowDialog so the dialog opens showing the saved
		/// choices.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, InvoicesReportSettings report)
		{
            // The due-date control is bound to report.Period, matching the write-back in
            // UpdateReportSettings.
            ctlDue.Init(global, report.Period);
            ctlCreated.Init(global, report.Created);
            // Credit is checked before Paid, so a saved setting with both raised opens with the
            // credit option selected. Neither set selects the "regardless" option.
            if (report.Credit.IsTrue())
            {
                radCredit.Checked = true;
            }
            else if (report.Paid.IsTrue())
            {
				radPaid.Checked = true;
            }
            else if (report.Paid.IsFalse())
            {
				radUnpaid.Checked = true;
            }
            else 
            {
                radPaidAll.Checked = true;
            }

			OurShowDialog(owner, global, report);
		}

        /// <summary>
        /// Carries the InvoiceFilter built on the form into the query work.
        /// </summary>
        private class AsyncQueryAndRunInvoices : AsyncQueryAndRunReport
        {
            InvoiceFilter m_oInvoiceFilter;

            public AsyncQueryAndRunInvoices(Form owner, Global global, InvoicesReportSettings report, ReportColumnCollection reportColumns, ReportColumnSelections selections, InvoiceFilter invoiceFilter)
                : base(owner, global, report, reportColumns, selections)
            {
                // The filter is kept by reference, and WorkSafe writes its BatchID before listing.
                m_oInvoiceFilter = invoiceFilter;
            }

            /// <summary>
            /// Returns null when no invoice matches; otherwise it returns the filled rptMatrix.
            /// </summary>
            protected override ActiveReport WorkSafe()
            {
				// The cast holds because ShowDialog only accepts InvoicesReportSettings.
				InvoicesReportSettings report = (InvoicesReportSettings) m_oReport;
                DataTable dtbl;
                string sFilterList;

                // The batch ID must be filled in before ListAsTable runs, because the invoice list
                // is limited to the people in that batch.
                using (SqlConnection cn = m_oGlobal.OpenConnection())
                {
                    m_oInvoiceFilter.BatchID.ID = report.Filter.Batch(cn);
                    dtbl = m_oInvoiceFilter.ListAsTable(cn);
                    sFilterList = report.Filter.GetDescriptions(cn, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
                }

                // dump the report
                {
                    // For example, an invoice description "A" and a people description "B" give
                    // "A;B", and an empty invoice description with "B" gives "B".
                    string sFilter = m_oInvoiceFilter.GetDescription();
                    // The separator is added only when both descriptions are non-empty, so the
                    // title never starts or ends with a stray ";".
                    if (sFilterList.Length > 0 && sFilter.Length > 0)
                    {
                        sFilter += ";";
                    }
                    if (sFilterList.Length > 0)
                    {
                        sFilter += sFilterList;
                    }

                    // No rows gives null instead of an empty report.
                    if (dtbl.Rows.Count == 0)
                    {
                        return null;
                    }

                    // InvoiceID and Balance are forced into the selection so every invoice layout
                    // shows them, whatever the user picked.
                    m_oSelections.InsureSelection("InvoiceID", m_oReportColumns);
                    m_oSelections.InsureSelection("Balance", m_oReportColumns);

                    rptMatrix rpt = new rptMatrix();

                    // An Aging group header is added only when Aging is the first sort column;
                    // grouping on a later sort key would split the rows out of order.
                    if (report.SortColumns.Length > 0 && report.SortColumns[0] == "Aging")
                    {
                        rpt.AddGroupHeader("Aging", "Aging");
                    }

                    // The header text is the combined filter string built above, and the title is
                    // the saved report name.
                    rpt.Run(dtbl.DefaultView, report.Name, sFilter, LayoutColumnCollectionFlagEnum.None | LayoutColumnCollectionFlagEnum.None | LayoutColumnCollectionFlagEnum.None, m_oReportColumns, m_oSelections, 0.0F);

                    return rpt;
                }
            }
        }

		/// <summary>
		/// Copies the control state into the settings, then lets the base form return the column
		/// collection and selections.
		/// </summary>
		protected override void UpdateReportSettings(out ReportColumnCollection reportColumns, out ReportColumnSelections columnSelections)
		{
			InvoicesReportSettings report = (InvoicesReportSettings) m_oReport;

			report.Period = ctlDue.SelectedPeriod;
            report.Created = ctlCreated.SelectedPeriod;

            // Both flags are cleared first so that switching from one option to another never
            // leaves an old flag raised. Leaving both null means "regardless of payment".
            report.Paid.SetToNull();
            report.Credit.SetToNull();
            if (radCredit.Checked)
            {
                report.Credit.Raise();
            }
            else if (radPaid.Checked)
            {
                report.Paid.Raise();
            }
            else if (radUnpaid.Checked)
            {
                // Lowering Paid, instead of leaving it null, is what limits the list to invoices
                // with a balance remaining.
                report.Paid.Lower();
            }

            // The out values from the base call are the ones OpenReport hands to the query.
            base.UpdateReportSettings(out reportColumns, out columnSelections);
		}
		protected override void OpenReport()
		{
			InvoicesReportSettings report = (InvoicesReportSettings) m_oReport;
            ReportColumnCollection reportColumns;
            ReportColumnSelections selections;

            // Settings are saved before the filter is built, so the filter reads the flags just
            // written from the radio buttons.
            UpdateReportSettings(out reportColumns, out selections);

            InvoiceFilter invoiceFilter = new InvoiceFilter();
            // The filter gets the flags just written by UpdateReportSettings, so the radio choice
            // decides both the saved settings and this run.
            report.Credit.CopyTo(invoiceFilter.Credit);
            report.Paid.CopyTo(invoiceFilter.Paid);
            // Each period control writes its start and stop straight into the filter's fields.
            ctlDue.GetPeriod(out invoiceFilter.DueStart, out invoiceFilter.DueStop);
            ctlCreated.GetPeriod(out invoiceFilter.CreatedStart, out invoiceFilter.CreatedStop);

			// The columns and selections come from UpdateReportSettings, so they include whatever
			// the user has just changed.
			AsyncQueryAndRunInvoices query = new AsyncQueryAndRunInvoices(this, m_oGlobal, (InvoicesReportSettings)m_oReport, reportColumns, selections, invoiceFilter);
			// The dialog closes only when Run reports success. Otherwise it stays open so the user
			// can change the filter.
			if (query.Run())
			{
				this.Close();
			}
		}
	}
}
