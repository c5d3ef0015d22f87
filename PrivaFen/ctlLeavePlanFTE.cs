/*
 * Edits a decimal FTE value with three decimal places in a NumericUpDown and re-raises the user's
 * edits as this control's own ValueChanged event, with the control as sender. A link shows a help
 * tip about FTE.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrisaTia;
using QuaroTo;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for ctlLeavePlanFTE.
	/// </summary>
	public class ctlLeavePlanFTE : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.LinkLabel lnkTip;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudFTE;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlLeavePlanFTE()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public event System.EventHandler ValueChanged;
		/// <summary>
		/// Hooked to both the NumericUpDown's ValueChanged and TextChanged, so typing raises the
		/// event before the value is committed.
		/// </summary>
		private void RaiseValueChanged(object sender, System.EventArgs e)
		{
			if(this.ValueChanged!=null)
				this.ValueChanged(this,new System.EventArgs());
		}

		public decimal FTE
		{
			get{return ctlAxNUD.ValueShown(this.nudFTE);}
			set
			{
				// The handlers are attached only here, so ValueChanged fires only after FTE has
				// been set once. Detaching first keeps a value set in code from raising it;
				// removing an equal delegate that is not attached does nothing. A value outside
				// the control's Minimum to Maximum range throws.
				System.EventHandler eventHandler=new System.EventHandler(this.RaiseValueChanged);
				this.nudFTE.ValueChanged-=eventHandler;
				this.nudFTE.TextChanged-=eventHandler;
				this.nudFTE.Value=value;
				this.nudFTE.TextChanged+=eventHandler;
				this.nudFTE.ValueChanged+=eventHandler;
			}
		}

		private void lnkTip_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			StandardMsgs.Inform(this,ApexHelp.TipFTE,"About FTE");
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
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
			this.lnkTip = new System.Windows.Forms.LinkLabel();
			this.label4 = new System.Windows.Forms.Label();
			this.nudFTE = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nudFTE)).BeginInit();
			this.SuspendLayout();
			// 
			// lnkTip
			// 
			this.lnkTip.Location = new System.Drawing.Point(112, 0);
			this.lnkTip.Name = "lnkTip";
			this.lnkTip.Size = new System.Drawing.Size(100, 21);
			this.lnkTip.TabIndex = 7;
			this.lnkTip.TabStop = true;
			this.lnkTip.Text = "What is \"FTE\"?";
			this.lnkTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkTip.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTip_LinkClicked);
			// 
			// label4
			// 
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 20);
			this.label4.TabIndex = 5;
			this.label4.Text = "FTE";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudFTE
			// 
			this.nudFTE.DecimalPlaces = 3;
			this.nudFTE.Location = new System.Drawing.Point(40, 0);
			this.nudFTE.Maximum = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.nudFTE.Name = "nudFTE";
			this.nudFTE.Size = new System.Drawing.Size(64, 20);
			this.nudFTE.TabIndex = 6;
			this.nudFTE.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// ctlLeavePlanFTE
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lnkTip,
																		  this.label4,
																		  this.nudFTE});
			this.Name = "ctlLeavePlanFTE";
			this.Size = new System.Drawing.Size(216, 24);
			((System.ComponentModel.ISupportInitialize)(this.nudFTE)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
