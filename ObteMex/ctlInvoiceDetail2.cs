/*
 * Combines an invoice item grid and a credit grid into one panel, showing the total, credits,
 * payments and balance, where the balance is total minus credits minus payments. Requery loads
 * both grids for an invoice, reads their totals, then reads payments from the saved invoice row
 * over a database connection. While the user edits, each grid's TotalChanged event updates its
 * cached amount and the balance with no round trip. Init must run before payments can load, and it
 * subscribes to the global payments sync so that payment changes elsewhere reload the payment
 * figure. Save, AcceptChanges and Bind pass through to both grids.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace ObteMex
{
	/// <summary>
	/// Summary description for ctlInvoiceDetail2.
	/// </summary>
	public class ctlInvoiceDetail2 : System.Windows.Forms.UserControl
	{
		private ctlInvoiceDetail ctlInvoiceDetail1;
		private System.Windows.Forms.Label lblTotal;
		private System.Windows.Forms.Label lblTotalCaption;
		private ctlInvoiceCredit ctlInvoiceCredit1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblTotalCredits;
		private System.Windows.Forms.Label lblPayments;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lblBalance;
		private System.Windows.Forms.Label label6;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// References
		private Global m_oGlobal;
		/// <summary>
		/// Created once in the constructor, so the same delegate instance goes to Subscribe in Init
		/// and to Unsubscribe in Dispose.
		/// </summary>
		private VoidDelegate m_fnRequeryPayment;

		/// <summary>
		/// Cached inputs to the balance, each updated from its own source, so one can change
		/// without reloading the other two.
		/// </summary>
		private decimal m_mTotal, m_mCredits, m_mPayments;

		public ctlInvoiceDetail2()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			m_fnRequeryPayment = new VoidDelegate(RequeryPayment);
		}

		/// <summary>
		/// Handlers are attached straight to both child grids, so an edit in either grid raises
		/// this event.
		/// </summary>
		public event System.EventHandler DirtyRaised
		{
			add
			{
				ctlInvoiceDetail1.DirtyRaised += value;
				ctlInvoiceCredit1.DirtyRaised += value;
			}
			remove
			{
				ctlInvoiceDetail1.DirtyRaised -= value;
				ctlInvoiceCredit1.DirtyRaised -= value;
			}
		}

		public void Init(Global global)
		{
			ctlInvoiceDetail1.Init(global);
			ctlInvoiceCredit1.Init(global);

			m_oGlobal = global;
			
			// Payment changes made elsewhere trigger RequeryPayment through this subscription.
			// Dispose removes it, so Init must run at most once per instance or the handler is
			// added twice.
			m_oGlobal.Syncs.PaymentsSync.Subscribe(m_fnRequeryPayment);
		}

		public void Requery(int invoiceID)
		{
			// Both grids must be requeried before their totals are read. RequeryPayment comes last
			// so the balance uses the new total and credits.
			ctlInvoiceCredit1.Requery(invoiceID);
			ctlInvoiceDetail1.Requery(invoiceID);

			m_mTotal = ctlInvoiceDetail1.GetTotal();
			// The 0.00 format gives two decimals and no grouping, so 1234.5 shows as 1234.50.
			lblTotal.Text = m_mTotal.ToString("0.00");

			m_mCredits = ctlInvoiceCredit1.GetTotal();
			lblTotalCredits.Text = m_mCredits.ToString("0.00");

			RequeryPayment();
		}

		/// <summary>
		/// The grid reports its new total itself, so no database round trip is needed while
		/// editing.
		/// </summary>
		private void ctlInvoiceCredit1_TotalChanged(object sender, WelleFen.TotalChangedEventArgs args)
		{
			m_mCredits = args.Total;
			lblTotalCredits.Text = m_mCredits.ToString("0.00");

			RefreshBalance();
		}

		private void ctlInvoiceDetail1_TotalChanged(object sender, WelleFen.TotalChangedEventArgs args)
		{
			m_mTotal = args.Total;
			lblTotal.Text = m_mTotal.ToString("0.00");

			RefreshBalance();
		}

		private void RequeryPayment()
		{
			// The sync can fire before Init has stored the global, and there is no connection to
			// use yet; an invoice not yet saved has no payments.
			if (m_oGlobal == null || InvoiceID.IsNull) return;

			using (System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// Payments are read from the saved invoice row, not from the grids, so this needs
				// the invoice's ID, which the form sets on saving a new invoice.
				InvoiceSelect invoice = Invoices.Select(cn, InvoiceID.ID);
				// When the row is missing, the exception leaves the payments label, m_mPayments
				// and the balance unchanged.
				if (invoice == null)
					throw new FriendlyException("Invoice " + InvoiceID.ID.ToString() + " could not be found.");
				
				lblPayments.Text = invoice.Payment.ToString("0.00");
				m_mPayments = invoice.Payment;
			}

			RefreshBalance();
		}

		private void RefreshBalance()
		{
			// For example, a total of 150.00, credits of 20.00 and payments of 100.00 show 30.00,
			// while payments of 140.00 would show -10.00.
			lblBalance.Text = (m_mTotal - m_mCredits - m_mPayments).ToString("0.00");
		}

		public void AcceptChanges()
		{
			// Items are accepted before credits, the same order in which Save writes them.
			ctlInvoiceDetail1.AcceptChanges();
			ctlInvoiceCredit1.AcceptChanges();
		}

		/// <summary>
		/// Items and credits are written in the caller's transaction. The caller owns the commit or
		/// rollback.
		/// </summary>
		public void Save(System.Data.SqlClient.SqlTransaction transaction, int invoiceID)
		{
			ctlInvoiceDetail1.Save(transaction, invoiceID);
			ctlInvoiceCredit1.Save(transaction, invoiceID);
		}

		public void Bind()
		{
			ctlInvoiceDetail1.Bind();
			ctlInvoiceCredit1.Bind();
		}

		[
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden),
		System.ComponentModel.ReadOnly(false),
		]
		public WelleFen.NullableInt InvoiceID
		{
			// Taken from the item grid only; RequeryPayment depends on it, so while it is null the
			// payment figure is not reloaded.
			get { return ctlInvoiceDetail1.InvoiceID; }
		}

		public void FillFromPremiums(int employeeID)
		{
			// Only the item grid is filled here; credits and payments are not touched.
			ctlInvoiceDetail1.FillFromPremiums(employeeID);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Skipped when Init never ran, since nothing was subscribed then.
				if (m_oGlobal != null && m_fnRequeryPayment != null)
				{
					m_oGlobal.Syncs.PaymentsSync.Unsubscribe(m_fnRequeryPayment);
				}

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTotal = new System.Windows.Forms.Label();
			this.lblTotalCaption = new System.Windows.Forms.Label();
			this.ctlInvoiceDetail1 = new ObteMex.ctlInvoiceDetail();
			this.ctlInvoiceCredit1 = new ObteMex.ctlInvoiceCredit();
			this.lblTotalCredits = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblPayments = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lblBalance = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTotal
			// 
			this.lblTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTotal.Location = new System.Drawing.Point(432, 408);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(64, 16);
			this.lblTotal.TabIndex = 11;
			this.lblTotal.Text = "0.00";
			this.lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTotalCaption
			// 
			this.lblTotalCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTotalCaption.Location = new System.Drawing.Point(384, 408);
			this.lblTotalCaption.Name = "lblTotalCaption";
			this.lblTotalCaption.Size = new System.Drawing.Size(48, 16);
			this.lblTotalCaption.TabIndex = 10;
			this.lblTotalCaption.Text = "Total:";
			this.lblTotalCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlInvoiceDetail1
			// 
			this.ctlInvoiceDetail1.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlInvoiceDetail1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInvoiceDetail1.Caption = "Invoice Items";
			this.ctlInvoiceDetail1.ColumnHeadersVisible = true;
			this.ctlInvoiceDetail1.Name = "ctlInvoiceDetail1";
			this.ctlInvoiceDetail1.PermissionDenied = false;
			this.ctlInvoiceDetail1.ReadOnly = false;
			this.ctlInvoiceDetail1.RowHeaderWidth = 35;
			this.ctlInvoiceDetail1.Size = new System.Drawing.Size(624, 288);
			this.ctlInvoiceDetail1.TabIndex = 12;
			this.ctlInvoiceDetail1.TotalChanged += new WelleFen.TotalChangedEventHandler(this.ctlInvoiceDetail1_TotalChanged);
			// 
			// ctlInvoiceCredit1
			// 
			this.ctlInvoiceCredit1.AlternatingBackColor = System.Drawing.Color.AliceBlue;
			this.ctlInvoiceCredit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlInvoiceCredit1.Caption = "Credits and Write-Offs";
			this.ctlInvoiceCredit1.ColumnHeadersVisible = true;
			this.ctlInvoiceCredit1.Location = new System.Drawing.Point(0, 296);
			this.ctlInvoiceCredit1.Name = "ctlInvoiceCredit1";
			this.ctlInvoiceCredit1.PermissionDenied = false;
			this.ctlInvoiceCredit1.ReadOnly = false;
			this.ctlInvoiceCredit1.RowHeaderWidth = 35;
			this.ctlInvoiceCredit1.Size = new System.Drawing.Size(624, 104);
			this.ctlInvoiceCredit1.TabIndex = 13;
			this.ctlInvoiceCredit1.TotalChanged += new WelleFen.TotalChangedEventHandler(this.ctlInvoiceCredit1_TotalChanged);
			// 
			// lblTotalCredits
			// 
			this.lblTotalCredits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTotalCredits.Location = new System.Drawing.Point(432, 424);
			this.lblTotalCredits.Name = "lblTotalCredits";
			this.lblTotalCredits.Size = new System.Drawing.Size(64, 16);
			this.lblTotalCredits.TabIndex = 15;
			this.lblTotalCredits.Text = "0";
			this.lblTotalCredits.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.Location = new System.Drawing.Point(328, 424);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.TabIndex = 14;
			this.label2.Text = "- Credits:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPayments
			// 
			this.lblPayments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblPayments.Location = new System.Drawing.Point(432, 440);
			this.lblPayments.Name = "lblPayments";
			this.lblPayments.Size = new System.Drawing.Size(64, 16);
			this.lblPayments.TabIndex = 17;
			this.lblPayments.Text = "0";
			this.lblPayments.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.Location = new System.Drawing.Point(312, 440);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 16);
			this.label4.TabIndex = 16;
			this.label4.Text = "- Payments:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblBalance
			// 
			this.lblBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblBalance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblBalance.Location = new System.Drawing.Point(432, 456);
			this.lblBalance.Name = "lblBalance";
			this.lblBalance.Size = new System.Drawing.Size(64, 16);
			this.lblBalance.TabIndex = 19;
			this.lblBalance.Text = "0";
			this.lblBalance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(368, 456);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(64, 16);
			this.label6.TabIndex = 18;
			this.label6.Text = "Balance:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlInvoiceDetail2
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblBalance,
																		  this.label6,
																		  this.lblPayments,
																		  this.label4,
																		  this.lblTotalCredits,
																		  this.label2,
																		  this.ctlInvoiceCredit1,
																		  this.ctlInvoiceDetail1,
																		  this.lblTotal,
																		  this.lblTotalCaption});
			this.Name = "ctlInvoiceDetail2";
			this.Size = new System.Drawing.Size(624, 472);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
