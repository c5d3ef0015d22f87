/*
 * Shows an employer contribution for one employee: a cheque number and memo header above a
 * ctlTransactionDetail grid of ledger lines. The host calls Init with a closed connection, then
 * Requery with a transaction ID, and can load the header through ChequeNumber and Memo. Header
 * edits set the public Dirty flag, which the Leave handler checks alongside the grid's own flag
 * before offering to save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using WellaRia;

namespace SysaTo
{
	/// <summary>
	/// Summary description for ctlEmployerContribution.
	/// </summary>
	public class ctlEmployerContribution : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblEmployeeName;
		private SysaTo.ctlTransactionDetail ctlCredits;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.TextBox txtComment;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlEmployerContribution()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Kept in a field so the property setters can detach and reattach the same delegate
			// instance; removing a different instance would not unhook it.
			m_oDirtyHandler = new EventHandler(HandleDirty);
		}

		/// <summary>
		/// The connection is only handed on to ctlCredits; this control keeps no reference to it.
		/// </summary>
		public void Init(SqlConnection closedConnection, string CurrentCheque, string EmployeeName)
		{
			txtNumber.Text = CurrentCheque;
			lblEmployeeName.Text = "Employer Contribution for " + EmployeeName;
			

			ctlCredits.Init(closedConnection);
		}

		public void Requery(int transactionID)
		{
			ctlCredits.Requery(transactionID);
		}

		public bool Dirty;
		private EventHandler m_oDirtyHandler;

		public string ChequeNumber
		{
			get{return txtNumber.Text;}
			set
			{
				// Detaching first keeps this assignment in code from setting Dirty, so only later
				// typing marks the header changed. Removing a handler that was never attached does
				// nothing.
				txtNumber.TextChanged -= m_oDirtyHandler;
				txtNumber.Text = value;
				txtNumber.TextChanged += m_oDirtyHandler;
			}
		}

		public string Memo
		{
			get{return txtComment.Text;}
			set
			{
				txtComment.TextChanged -= m_oDirtyHandler;
				txtComment.Text = value;
				txtComment.TextChanged += m_oDirtyHandler;
			}
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			HandleDirty();
		}

		private void HandleDirty()
		{
			Dirty = true;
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

		private void Save()
		{
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblEmployeeName = new System.Windows.Forms.Label();
			this.ctlCredits = new SysaTo.ctlTransactionDetail();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.txtComment = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblEmployeeName
			// 
			this.lblEmployeeName.Location = new System.Drawing.Point(8, 32);
			this.lblEmployeeName.Name = "lblEmployeeName";
			this.lblEmployeeName.Size = new System.Drawing.Size(352, 20);
			this.lblEmployeeName.TabIndex = 19;
			this.lblEmployeeName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlCredits
			// 
			this.ctlCredits.AllowDelete = true;
			this.ctlCredits.AllowNew = true;
			this.ctlCredits.AllowSorting = false;
			this.ctlCredits.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlCredits.Caption = "Ledger Detail ";
			this.ctlCredits.ColumnHeadersVisible = true;
			this.ctlCredits.CurrentRowIndex = -1;
			this.ctlCredits.InterceptDeleteKey = null;
			this.ctlCredits.Location = new System.Drawing.Point(8, 136);
			this.ctlCredits.Name = "ctlCredits";
			this.ctlCredits.RowHeaderBase = -1;
			this.ctlCredits.RowHeaderColumnIndex = -1;
			this.ctlCredits.RowHeaderRightAlign = false;
			this.ctlCredits.RowHeadersVisible = true;
			this.ctlCredits.RowHeaderWidth = 35;
			this.ctlCredits.Size = new System.Drawing.Size(624, 328);
			this.ctlCredits.TabIndex = 18;
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(80, 64);
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(120, 20);
			this.txtNumber.TabIndex = 16;
			this.txtNumber.Text = "";
			// 
			// txtComment
			// 
			this.txtComment.Location = new System.Drawing.Point(80, 96);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(328, 20);
			this.txtComment.TabIndex = 15;
			this.txtComment.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 26);
			this.label3.TabIndex = 14;
			this.label3.Text = "Number";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 96);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 26);
			this.label2.TabIndex = 13;
			this.label2.Text = "Memo";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlEmployerContribution
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblEmployeeName,
																		  this.ctlCredits,
																		  this.txtNumber,
																		  this.txtComment,
																		  this.label3,
																		  this.label2});
			this.Name = "ctlEmployerContribution";
			this.Size = new System.Drawing.Size(640, 472);
			this.Leave += new System.EventHandler(this.ctlEmployerContribution_Leave);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Asks about the header first, then asks separately about ctlCredits whenever its lines
		/// are dirty.
		/// </summary>
		private void ctlEmployerContribution_Leave(object sender, System.EventArgs e)
		{
			if(Dirty)
			{
				if(StandardMsgs.Ask(this,"Do you want to save the changes","Save Changes") == DialogResult.Yes)
					Save();
			}

			if(ctlCredits.Dirty)
			{
				if(StandardMsgs.Ask(this,"Do you want to save the changes","Save Changes") == DialogResult.Yes)
					ctlCredits.Save();
			}
		}

	}
}
