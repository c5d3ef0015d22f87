/*
 * Opens the payments list as a child window of the main window and keeps it in step with the
 * chosen filter. Show hands the list control the global state and the filter's current selection,
 * attaches the window to its parent, shows it and only then loads the list. Each committed filter
 * change reloads the list for the new selection.
 */
using System;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;

namespace ObteMex
{
	/// <summary>
	/// Receivables > List / Edit Payments: the payments of a standard filter, as a window inside
	/// the main window.
	/// </summary>
	public class frmPayments : Form
	{
		private System.Windows.Forms.Label lblShow;
		private SelriVel.ctlSelectPaymentFilter cboFilter;
		private ctlPayments ctlPayments1;
		private System.ComponentModel.Container components = null;

		public frmPayments()
		{
			InitializeComponent();
		}

		public static void Show(Form mdiParent, Global global)
		{
			frmPayments f = new frmPayments();
			f.MdiParent = mdiParent;
			f.ctlPayments1.Init(global, f.cboFilter.Selection);
			f.Show();
			f.ctlPayments1.Requery();
		}

		private void cboFilter_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ctlPayments1.Requery(cboFilter.Selection);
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
			this.cboFilter = new SelriVel.ctlSelectPaymentFilter();
			this.ctlPayments1 = new ctlPayments();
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
			this.cboFilter.Location = new System.Drawing.Point(48, 8);
			this.cboFilter.Size = new System.Drawing.Size(200, 21);
			this.cboFilter.TabIndex = 0;
			this.cboFilter.SelectionChangeCommitted += new System.EventHandler(this.cboFilter_SelectionChangeCommitted);
			// 
			// ctlPayments1
			// 
			this.ctlPayments1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlPayments1.Location = new System.Drawing.Point(8, 40);
			this.ctlPayments1.Name = "ctlPayments1";
			this.ctlPayments1.Size = new System.Drawing.Size(672, 416);
			this.ctlPayments1.TabIndex = 1;
			// 
			// frmPayments
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(688, 464);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblShow, this.cboFilter, this.ctlPayments1 });
			this.Name = "frmPayments";
			this.Text = "Payments";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
