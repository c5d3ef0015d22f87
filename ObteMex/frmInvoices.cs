/*
 * Lists invoices in a window inside the main window, with a drop-down holding every standard
 * filter. Show gives the control its starting filter and selects the matching drop-down entry. It
 * attaches the change handler only after that, so setting the index does not trigger a query, and
 * the first query runs after the form is shown.
 */
using System;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace ObteMex
{
	/// <summary>
	/// Receivables > List / Edit Invoices: the invoices of a standard filter, as a window inside
	/// the main window.
	/// </summary>
	public class frmInvoices : Form
	{
		private System.Windows.Forms.Label lblShow;
		private System.Windows.Forms.ComboBox cboFilter;
		private ctlInvoices ctlInvoices1;
		private System.ComponentModel.Container components = null;

		public frmInvoices()
		{
			InitializeComponent();
			// Items are added in the order Enum.GetValues returns them.
			foreach (InvoiceStandardFilterEnum selection in Enum.GetValues(typeof(InvoiceStandardFilterEnum)))
				cboFilter.Items.Add(new InvoiceFilterStandard(selection));
		}

		public static void Show(Form mdiParent, Global global, InvoiceStandardFilterEnum selection)
		{
			frmInvoices f = new frmInvoices();
			f.MdiParent = mdiParent;
			f.ctlInvoices1.Init(global, new InvoiceFilterStandard(selection));
			// Selecting by (int)selection works only while the enum values run 0, 1, 2… in the
			// same order as the items added in the constructor.
			f.cboFilter.SelectedIndex = (int)selection;
			f.cboFilter.SelectedIndexChanged += new EventHandler(f.cboFilter_SelectedIndexChanged);
			f.Show();
			f.ctlInvoices1.Requery();
		}

		private void cboFilter_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The selected item is the InvoiceFilterStandard added in the constructor, and it
			// replaces the control's current filter.
			ctlInvoices1.Requery((InvoiceFilter)cboFilter.SelectedItem);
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
			this.lblShow = new System.Windows.Forms.Label();
			this.cboFilter = new System.Windows.Forms.ComboBox();
			this.ctlInvoices1 = new ctlInvoices();
			this.SuspendLayout();
			// 
			// lblShow
			// 
			this.lblShow.Location = new System.Drawing.Point(8, 11);
			this.lblShow.Size = new System.Drawing.Size(40, 16);
			this.lblShow.Text = "Show:";
			// 
			// cboFilter
			// 
			this.cboFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFilter.Location = new System.Drawing.Point(48, 8);
			this.cboFilter.Size = new System.Drawing.Size(200, 21);
			this.cboFilter.TabIndex = 0;
			// 
			// ctlInvoices1
			// 
			this.ctlInvoices1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlInvoices1.Location = new System.Drawing.Point(8, 40);
			this.ctlInvoices1.Name = "ctlInvoices1";
			this.ctlInvoices1.Size = new System.Drawing.Size(672, 408);
			this.ctlInvoices1.TabIndex = 1;
			// 
			// frmInvoices
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(688, 456);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblShow, this.cboFilter, this.ctlInvoices1 });
			this.Name = "frmInvoices";
			this.Text = "Invoices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
