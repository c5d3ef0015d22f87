/*
 * Reads a typed invoice number and opens that invoice through frmInvoice.ShowForUpdate in the main
 * window that holds the calling control. The public ShowDialog overload stores the Global and the
 * owner before showing the form, because btnOpen_Click needs both. The dialog closes only after
 * the invoice has opened; a bad number or an unknown invoice keeps it open with a message.
 */
using System;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;

namespace ObteMex
{
	/// <summary>
	/// Receivables > Open Invoice #: asks for an invoice number and opens that invoice in the main
	/// window.
	/// </summary>
	public class frmInvoiceNumber : Form
	{
		private Global m_oGlobal;
		private Control m_oOwner;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtInvoiceID;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmInvoiceNumber()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Use this overload rather than the inherited ShowDialog, or m_oGlobal and m_oOwner are
		/// still null when Open is clicked.
		/// </summary>
		public void ShowDialog(Control owner, Global global)
		{
			m_oGlobal = global;
			m_oOwner = owner;
			ShowDialog(owner);
		}

		/// <summary>
		/// A number that is not an invoice keeps the dialog open with a message.
		/// </summary>
		private void btnOpen_Click(object sender, EventArgs e)
		{
			int invoiceID;
			try
			{
				// Outer spaces and leading '#' signs are stripped, so " #1024 " parses as 1024.
				// "12a" throws FormatException, and a number beyond the int range throws
				// OverflowException.
				invoiceID = int.Parse(txtInvoiceID.Text.Trim().TrimStart('#'));
			}
			catch (FormatException)
			{
				StandardMsgs.Inform(this, "Type the invoice number and try again.", "Invalid Invoice Number");
				return;
			}
			catch (OverflowException)
			{
				StandardMsgs.Inform(this, "Type the invoice number and try again.", "Invalid Invoice Number");
				return;
			}
			try
			{
				// The MDI parent is looked up from the control passed to ShowDialog, not from this
				// dialog.
				frmInvoice.ShowForUpdate(WindowUtilities.GetMDIParent(m_oOwner), m_oGlobal, invoiceID);
			}
			catch (FriendlyException)
			{
				StandardMsgs.Inform(this, "There is no invoice " + invoiceID + ".", "Invoice Not Found");
				return;
			}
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtInvoiceID = new System.Windows.Forms.TextBox();
			this.btnOpen = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Text = "Invoice #:";
			// 
			// txtInvoiceID
			// 
			this.txtInvoiceID.Location = new System.Drawing.Point(72, 8);
			this.txtInvoiceID.Size = new System.Drawing.Size(120, 20);
			this.txtInvoiceID.TabIndex = 0;
			// 
			// btnOpen
			// 
			this.btnOpen.Location = new System.Drawing.Point(8, 40);
			this.btnOpen.Size = new System.Drawing.Size(88, 24);
			this.btnOpen.TabIndex = 1;
			this.btnOpen.Text = "&Open";
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(104, 40);
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmInvoiceNumber
			// 
			this.AcceptButton = this.btnOpen;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(200, 72);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.txtInvoiceID, this.btnOpen, this.btnCancel });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInvoiceNumber";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Open Invoice";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
