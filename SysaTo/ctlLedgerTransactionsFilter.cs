/*
 * Lays out three labelled filter pickers: a date range labelled Period, a transaction type, and an
 * employee labelled Regarding. Nothing here reads the chosen values or passes them on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using PrisaTia;
using WelleFen;
using SelriVel;

namespace SysaTo
{
	public class ctlLedgerTransactionsFilter : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private SelriVel.ctlSelectEmployee ctlEmployeeID;
		private SelriVel.ctlSelectTransactionType ctlTypeID;
		private System.Windows.Forms.Label lblType;
		private SelriVel.ctlSelectDateRange ctlPeriodID;
		private System.Windows.Forms.Label label2;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent gives label2 no Location, so it sits at (0, 0) with width 56, just
		/// left of ctlPeriodID, which starts at x 56. The Type row sits 32 pixels lower.
		/// </summary>
		public ctlLedgerTransactionsFilter()
		{
			// This call is required by the Windows.Forms Designer.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlEmployeeID = new SelriVel.ctlSelectEmployee();
			this.label1 = new System.Windows.Forms.Label();
			this.lblType = new System.Windows.Forms.Label();
			this.ctlTypeID = new SelriVel.ctlSelectTransactionType();
			this.ctlPeriodID = new SelriVel.ctlSelectDateRange();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlEmployeeID.Location = new System.Drawing.Point(376, 0);
			this.ctlEmployeeID.Name = "ctlEmployeeID";
			this.ctlEmployeeID.SelectedIndex = -1;
			this.ctlEmployeeID.SelectedInt = 0;
			this.ctlEmployeeID.SelectedValue = null;
			this.ctlEmployeeID.Size = new System.Drawing.Size(220, 28);
			this.ctlEmployeeID.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(288, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 28);
			this.label1.TabIndex = 1;
			this.label1.Text = "Regarding";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(8, 32);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(48, 28);
			this.lblType.TabIndex = 3;
			this.lblType.Text = "Type";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTypeID.Location = new System.Drawing.Point(56, 32);
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.SelectedIndex = -1;
			this.ctlTypeID.SelectedInt = 0;
			this.ctlTypeID.SelectedValue = null;
			this.ctlTypeID.Size = new System.Drawing.Size(220, 28);
			this.ctlTypeID.TabIndex = 4;
			// 
			// ctlPeriodID
			// 
			this.ctlPeriodID.Location = new System.Drawing.Point(56, 0);
			this.ctlPeriodID.Name = "ctlPeriodID";
			this.ctlPeriodID.Size = new System.Drawing.Size(220, 28);
			this.ctlPeriodID.TabIndex = 5;
			// 
			// label2
			// 
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 28);
			this.label2.TabIndex = 6;
			this.label2.Text = "Period";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlLedgerTransactionsFilter
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label2,
																		  this.ctlPeriodID,
																		  this.ctlTypeID,
																		  this.lblType,
																		  this.label1,
																		  this.ctlEmployeeID});
			this.Name = "ctlLedgerTransactionsFilter";
			this.Size = new System.Drawing.Size(600, 64);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
