/*
 * Reuses the employee filter form to create invoices in bulk instead of a report; its preview
 * button is relabelled Create. ShowDialog fills the filter and the due date from the user's
 * BatchInvoicesDefaults. The OpenReport override writes those choices back, collects the matching
 * employees into a batch, and inserts one invoice per employee with the chosen due date and line
 * prefix. It then has invoice lists reload.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;
using ZenlaBex;

namespace ObteMex
{
	/// <summary>
	/// Receivables > Create Batch of Invoices: one invoice for each employee matching the filter,
	/// due on the chosen date. The filter and the number of days until due are kept in the user's
	/// BatchInvoicesDefaults.
	/// </summary>
	public class frmInvoicesBatch : frmFilterEmployees
	{
		private System.Windows.Forms.Label lblDue;
		private System.Windows.Forms.DateTimePicker dtpDue;
		private System.Windows.Forms.Label lblPrefix;
		private System.Windows.Forms.TextBox txtPrefix;
		private System.ComponentModel.Container components = null;

		public frmInvoicesBatch()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hides the base ShowDialog. A fresh FilterCriteriaEmployees receives a copy of the saved
		/// filter, so edits reach the defaults only when OpenReport copies them back.
		/// </summary>
		public new void ShowDialog(IWin32Window owner, Global global)
		{
			BatchInvoicesDefaults defaults = global.UserSettings.BatchInvoicesDefaults;
			this.FilterCriteriaEmployees = new FilterCriteriaEmployees();
			defaults.Filter.CopyTo(this.FilterCriteriaEmployees);
			// The due date is relative to today: with DueDays 30, opening on the 1st proposes the
			// 31st.
			dtpDue.Value = DateTime.Today.AddDays(defaults.DueDays);
			base.ShowDialog(owner, global);
		}

		/// <summary>
		/// Creates the invoices, then closes; lists of invoices are told to reload.
		/// </summary>
		protected override void OpenReport()
		{
			BatchInvoicesDefaults defaults = m_oGlobal.UserSettings.BatchInvoicesDefaults;
			this.FilterCriteriaEmployees.CopyTo(defaults.Filter);
			// Stored as whole days from today, so choosing a date 10 days ahead saves 10 and a
			// past date saves a negative number.
			defaults.DueDays = (dtpDue.Value.Date - DateTime.Today).Days;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// The value from Batch identifies the selected employees for InsertBatch, and both
				// calls run on the same open connection.
				int batch = this.FilterCriteriaEmployees.Batch(cn);
				Invoices.InsertBatch(cn, batch, dtpDue.Value.Date, txtPrefix.Text);
			}
			// Open invoice lists reload so the new invoices appear.
			m_oGlobal.Syncs.InvoicesSync.Requery();
			StandardMsgs.Inform(this, "The invoices were created.", "Invoices Created");
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblDue = new System.Windows.Forms.Label();
			this.dtpDue = new System.Windows.Forms.DateTimePicker();
			this.lblPrefix = new System.Windows.Forms.Label();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblDue
			// 
			this.lblDue.Location = new System.Drawing.Point(8, 43);
			this.lblDue.Size = new System.Drawing.Size(152, 16);
			this.lblDue.Text = "Due on:";
			// 
			// dtpDue
			// 
			this.dtpDue.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDue.Location = new System.Drawing.Point(160, 40);
			this.dtpDue.Size = new System.Drawing.Size(104, 20);
			this.dtpDue.TabIndex = 12;
			// 
			// lblPrefix
			// 
			this.lblPrefix.Location = new System.Drawing.Point(8, 75);
			this.lblPrefix.Size = new System.Drawing.Size(152, 16);
			this.lblPrefix.Text = "Invoice line prefix:";
			// 
			// txtPrefix
			// 
			this.txtPrefix.Location = new System.Drawing.Point(160, 72);
			this.txtPrefix.Size = new System.Drawing.Size(240, 20);
			this.txtPrefix.TabIndex = 13;
			// 
			// btnPreview, btnClose
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 104);
			this.btnPreview.Text = "C&reate";
			this.btnClose.Location = new System.Drawing.Point(304, 104);
			// 
			// frmInvoicesBatch
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 136);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblDue, this.dtpDue, this.lblPrefix, this.txtPrefix });
			this.Name = "frmInvoicesBatch";
			this.Text = "Create Batch of Invoices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
