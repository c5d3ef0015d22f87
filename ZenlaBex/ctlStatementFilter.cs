/*
 * Edits a StatementFilter's tri-state invoice balance setting and two of its flag bits. Init
 * copies the filter into the controls and keeps a reference to it; nothing is written back until
 * Save is called, which updates that same object.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using WelleFen;

namespace ZenlaBex
{
	public class ctlStatementFilter : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckBox chkIgnore;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radClosed;
		private System.Windows.Forms.RadioButton radOpen;
		private System.Windows.Forms.RadioButton radAll;
		private System.Windows.Forms.CheckBox chk30;
		private System.ComponentModel.Container components = null;

		private StatementFilter m_oFilter;

		public ctlStatementFilter()
		{
			InitializeComponent();
		}

		public void Init(StatementFilter filter)
		{
			m_oFilter=filter;
			chkIgnore.Checked=((filter.StatementFlags & StatementFlagEnum.IgnoreSmallStatements)!=0);
			chk30.Checked=((filter.StatementFlags & StatementFlagEnum.IgnoreSingleInvoicesLessThan30)!=0);
			// True selects open invoices, false selects closed, and neither state selects all.
			if (filter.StatementInvoiceBalance.IsTrue())
				radOpen.Checked=true;
			else if (filter.StatementInvoiceBalance.IsFalse())
				radClosed.Checked=true;
			else
				radAll.Checked=true;
		}

		public void Save()
		{
			if (radOpen.Checked)
				m_oFilter.StatementInvoiceBalance.Raise();
			else if (radClosed.Checked)
				m_oFilter.StatementInvoiceBalance.Lower();
			else
				m_oFilter.StatementInvoiceBalance.SetToNull();
			// Flags go through an int because SetFlag takes one by ref; the starting value is the
			// existing StatementFlags, so only these two bits are passed to SetFlag and the other
			// bits are carried over.
			int flags=(int)m_oFilter.StatementFlags;
			MathUtilities.SetFlag(ref flags,(int)StatementFlagEnum.IgnoreSmallStatements,chkIgnore.Checked);
			MathUtilities.SetFlag(ref flags,(int)StatementFlagEnum.IgnoreSingleInvoicesLessThan30,
				chk30.Checked);
			m_oFilter.StatementFlags=(StatementFlagEnum)flags;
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
			this.chkIgnore = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radClosed = new System.Windows.Forms.RadioButton();
			this.radOpen = new System.Windows.Forms.RadioButton();
			this.radAll = new System.Windows.Forms.RadioButton();
			this.chk30 = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkIgnore
			// 
			this.chkIgnore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkIgnore.Location = new System.Drawing.Point(0, 112);
			this.chkIgnore.Name = "chkIgnore";
			this.chkIgnore.Size = new System.Drawing.Size(232, 24);
			this.chkIgnore.TabIndex = 57;
			this.chkIgnore.Text = "Ignore current balances of a dollar or less";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radClosed,
																					this.radOpen,
																					this.radAll});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(296, 104);
			this.groupBox1.TabIndex = 56;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Select invoices to include on statements";
			// 
			// radClosed
			// 
			this.radClosed.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radClosed.Location = new System.Drawing.Point(8, 72);
			this.radClosed.Name = "radClosed";
			this.radClosed.Size = new System.Drawing.Size(192, 24);
			this.radClosed.TabIndex = 2;
			this.radClosed.Text = "Only closed invoices (fully paid)";
			// 
			// radOpen
			// 
			this.radOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radOpen.Location = new System.Drawing.Point(8, 48);
			this.radOpen.Name = "radOpen";
			this.radOpen.Size = new System.Drawing.Size(216, 24);
			this.radOpen.TabIndex = 1;
			this.radOpen.Text = "Only open invoices (balance remaining)";
			// 
			// radAll
			// 
			this.radAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radAll.Location = new System.Drawing.Point(8, 24);
			this.radAll.Name = "radAll";
			this.radAll.Size = new System.Drawing.Size(192, 24);
			this.radAll.TabIndex = 0;
			this.radAll.Text = "All invoices due before today";
			// 
			// chk30
			// 
			this.chk30.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chk30.Location = new System.Drawing.Point(0, 136);
			this.chk30.Name = "chk30";
			this.chk30.Size = new System.Drawing.Size(296, 24);
			this.chk30.TabIndex = 58;
			this.chk30.Text = "Ignore single invoices that are less than 30 days past due";
			// 
			// ctlStatementFilter
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chk30,
																		  this.chkIgnore,
																		  this.groupBox1});
			this.Name = "ctlStatementFilter";
			this.Size = new System.Drawing.Size(296, 160);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
