/*
 * Shows a grid of amounts applied to invoices and a grid of refunds for one payment, each with a
 * total label beneath it. Init, Requery, Bind and AcceptChanges are passed on to both grids. Save
 * writes both grids and then runs the payment and invoice-batch recalculations in the same
 * transaction. The batch ID that Save takes comes from BatchAffectedInvoices, which reads the
 * grids' pending row states, so it has to run before AcceptChanges clears them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;
using System.Data.SqlClient;

namespace NorleFen
{
	/// <summary>
	/// Summary description for ctlPaymentDetail2.
	/// </summary>
	public class ctlPaymentDetail2 : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label2;
		private NorleFen.ctlPaymentDetail ctlPaymentDetail1;
		private System.Windows.Forms.Label lblTotal;
		private NorleFen.ctlPaymentRefund ctlPaymentRefund1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblRefund;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlPaymentDetail2()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Attaches the handler to both child grids, so an edit in either grid raises it.
		/// </summary>
		public event System.EventHandler DirtyRaised
		{
			add
			{
				ctlPaymentDetail1.DirtyRaised += value;
				ctlPaymentRefund1.DirtyRaised += value;
			}
			remove
			{
				ctlPaymentDetail1.DirtyRaised -= value;
				ctlPaymentRefund1.DirtyRaised -= value;
			}
		}

		public void Init(global::QuaroTo.Global global)
		{
			ctlPaymentDetail1.Init(global);
			ctlPaymentRefund1.Init(global);
		}

		/// <summary>
		/// The totals are set here directly because ctlPaymentDetail.Requery detaches its row
		/// handlers while loading, so no TotalChanged arrives for the loaded rows.
		/// </summary>
		public void Requery(int PaymentID)
		{
			ctlPaymentDetail1.Requery(PaymentID);
			ctlPaymentRefund1.Requery(PaymentID);
			lblTotal.Text = ctlPaymentDetail1.GetTotal().ToString("0.00");
			lblRefund.Text = ctlPaymentRefund1.GetTotal().ToString("0.00");
		}

		public void AcceptChanges()
		{
			ctlPaymentDetail1.AcceptChanges();
			ctlPaymentRefund1.AcceptChanges();
		}

		/// <summary>
		/// Both grids are written before the recalculations so that the totals are computed over
		/// the rows just saved inside the same transaction.
		/// </summary>
		public void Save(System.Data.SqlClient.SqlTransaction transaction, int paymentID, int affectedInvoicesBatchID)
		{
			ctlPaymentDetail1.Save(transaction, paymentID);
			ctlPaymentRefund1.Save(transaction, paymentID);
			WellaRia.Payments.Calc(transaction, paymentID);
			WellaRia.Invoices.CalcBatch(transaction, affectedInvoicesBatchID);
		}
		
		/// <summary>
		/// Only the applied-payments grid adds invoices to the batch; the refunds grid adds none.
		/// </summary>
		public int BatchAffectedInvoices(SqlConnection openConnection)
		{
			return ctlPaymentDetail1.BatchAffectedInvoices(openConnection);
		}

		public void RequeryInvoicesList(int employeeID)
		{
			ctlPaymentDetail1.RequeryInvoicesList(employeeID);
		}

		public void Bind()
		{
			ctlPaymentDetail1.Bind();
			ctlPaymentRefund1.Bind();
		}

		[System.ComponentModel.ReadOnlyAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public NullableInt PaymentID
		{
			// Comes from the detail grid, which sets it in its Requery.
			get
			{
				return ctlPaymentDetail1.PaymentID;
			}
		}

		/// <summary>
		/// Raised from the detail grid's timer after its rows change.
		/// </summary>
		private void ctlPaymentDetail1_TotalChanged(object sender, TotalChangedEventArgs args)
		{
			lblTotal.Text = args.Total.ToString("0.00");
		}

		private void ctlPaymentRefund1_TotalChanged(object sender, TotalChangedEventArgs args)
		{
			lblRefund.Text = args.Total.ToString("0.00");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
			this.label2 = new System.Windows.Forms.Label();
			this.ctlPaymentDetail1 = new NorleFen.ctlPaymentDetail();
			this.ctlPaymentRefund1 = new NorleFen.ctlPaymentRefund();
			this.lblRefund = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTotal
			// 
			this.lblTotal.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblTotal.Location = new System.Drawing.Point(184, 192);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(240, 16);
			this.lblTotal.TabIndex = 11;
			this.lblTotal.Text = "0";
			this.lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label2.Location = new System.Drawing.Point(40, 192);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(144, 16);
			this.label2.TabIndex = 10;
			this.label2.Text = "Total Applied:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlPaymentDetail1
			// 
			this.ctlPaymentDetail1.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlPaymentDetail1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlPaymentDetail1.Caption = "Applied Against Invoices";
			this.ctlPaymentDetail1.ColumnHeadersVisible = true;
			this.ctlPaymentDetail1.Name = "ctlPaymentDetail1";
			this.ctlPaymentDetail1.PermissionDenied = false;
			this.ctlPaymentDetail1.ReadOnly = false;
			this.ctlPaymentDetail1.RowHeaderWidth = 35;
			this.ctlPaymentDetail1.Size = new System.Drawing.Size(624, 192);
			this.ctlPaymentDetail1.TabIndex = 12;
			this.ctlPaymentDetail1.TotalChanged += new WelleFen.TotalChangedEventHandler(this.ctlPaymentDetail1_TotalChanged);
			// 
			// ctlPaymentRefund1
			// 
			this.ctlPaymentRefund1.AlternatingBackColor = System.Drawing.Color.AliceBlue;
			this.ctlPaymentRefund1.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlPaymentRefund1.Caption = "Refunds";
			this.ctlPaymentRefund1.ColumnHeadersVisible = true;
			this.ctlPaymentRefund1.Location = new System.Drawing.Point(0, 208);
			this.ctlPaymentRefund1.Name = "ctlPaymentRefund1";
			this.ctlPaymentRefund1.PermissionDenied = false;
			this.ctlPaymentRefund1.ReadOnly = false;
			this.ctlPaymentRefund1.RowHeaderWidth = 35;
			this.ctlPaymentRefund1.Size = new System.Drawing.Size(624, 112);
			this.ctlPaymentRefund1.TabIndex = 13;
			this.ctlPaymentRefund1.TotalChanged += new WelleFen.TotalChangedEventHandler(this.ctlPaymentRefund1_TotalChanged);
			// 
			// lblRefund
			// 
			this.lblRefund.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblRefund.Location = new System.Drawing.Point(184, 320);
			this.lblRefund.Name = "lblRefund";
			this.lblRefund.Size = new System.Drawing.Size(240, 16);
			this.lblRefund.TabIndex = 15;
			this.lblRefund.Text = "0";
			this.lblRefund.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label3.Location = new System.Drawing.Point(40, 320);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(144, 16);
			this.label3.TabIndex = 14;
			this.label3.Text = "Total Refund:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlPaymentDetail2
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblRefund,
																		  this.label3,
																		  this.ctlPaymentRefund1,
																		  this.ctlPaymentDetail1,
																		  this.lblTotal,
																		  this.label2});
			this.Name = "ctlPaymentDetail2";
			this.Size = new System.Drawing.Size(624, 336);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
