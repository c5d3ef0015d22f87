/*
 * Reuses the list view and buttons inherited from ctlAxDetail to show ledger transactions, and
 * adds only the six-column setup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using WellaRia;

namespace SysaTo
{
	public class ctlLedgerTransactions : PrisaTia.ctlAxDetail
	{
		private System.Windows.Forms.ColumnHeader colTime;
		private System.Windows.Forms.ColumnHeader colTransaction;
		private System.Windows.Forms.ColumnHeader colType;
		private System.Windows.Forms.ColumnHeader colNumber;
		private System.Windows.Forms.ColumnHeader colRegarding;
		private System.Windows.Forms.ColumnHeader colAmount;

		private System.ComponentModel.Container components = null;

		public ctlLedgerTransactions()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Columns appear in AddRange order, so Regarding shows before Number even though the
		/// fields are declared the other way round. Number and Amount are right-aligned.
		/// </summary>
		private void InitializeComponent()
		{
			this.colTime = new System.Windows.Forms.ColumnHeader();
			this.colTransaction = new System.Windows.Forms.ColumnHeader();
			this.colType = new System.Windows.Forms.ColumnHeader();
			this.colNumber = new System.Windows.Forms.ColumnHeader();
			this.colRegarding = new System.Windows.Forms.ColumnHeader();
			this.colAmount = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colTime,
																					  this.colTransaction,
																					  this.colType,
																					  this.colRegarding,
																					  this.colNumber,
																					  this.colAmount});
			// 
			// colTime
			// 
			this.colTime.Text = "Time";
			this.colTime.Width = 120;
			// 
			// colTransaction
			// 
			this.colTransaction.Text = "Transaction";
			this.colTransaction.Width = 200;
			// 
			// colType
			// 
			this.colType.Text = "Type";
			this.colType.Width = 150;
			// 
			// colNumber
			// 
			this.colNumber.Text = "Number";
			this.colNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colNumber.Width = 120;
			// 
			// colRegarding
			// 
			this.colRegarding.Text = "Regarding";
			this.colRegarding.Width = 150;
			// 
			// colAmount
			// 
			this.colAmount.Text = "Amount";
			this.colAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colAmount.Width = 120;
			// 
			// ctlLedgerTransactions
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems});
			this.Name = "ctlLedgerTransactions";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
