/*
 * Moves the inherited title label into a top panel and the Add and Delete buttons into a
 * right-hand panel that stretches downward beside the grid host.
 */
using System;
using System.Windows.Forms;

namespace PrisaTia
{
	/// <summary>
	/// The editable grid with its title in a panel above it and its buttons in a panel at its
	/// right, where subclasses add buttons of their own.
	/// </summary>
	public class ctlAxGridY : ctlAxGridX
	{
		protected System.Windows.Forms.Panel pnlLabel;
		protected System.Windows.Forms.Panel pnlButtons;

		public ctlAxGridY()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.pnlLabel = new System.Windows.Forms.Panel();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.pnlHost.Controls.Remove(this.lblTitle);
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// pnlLabel
			// 
			this.pnlLabel.Controls.Add(this.lblTitle);
			this.pnlLabel.Location = new System.Drawing.Point(0, 0);
			this.pnlLabel.Name = "pnlLabel";
			this.pnlLabel.Size = new System.Drawing.Size(344, 16);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(8, 0);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(8, 32);
			// 
			// pnlButtons
			// 
			this.pnlButtons.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.pnlButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.btnAdd,
																					 this.btnDelete});
			this.pnlButtons.Location = new System.Drawing.Point(344, 16);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(104, 280);
			// 
			// pnlHost
			// 
			this.pnlHost.Location = new System.Drawing.Point(0, 16);
			this.pnlHost.Size = new System.Drawing.Size(344, 280);
			// 
			// ctlAxGridY
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlLabel,
																		  this.pnlButtons});
			this.Name = "ctlAxGridY";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
