/*
 * Shows, inside the main window, the enrollment grid for the TDRP chosen in a drop-down, with an
 * option to leave out inactive employees. Show initializes both controls with the Global, then
 * requeries both over one shared connection. Later changes to the selection or to the check box
 * requery only the grid.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;

namespace TalriRex
{
	/// <summary>
	/// Benefits > TDRP Enrollment Matrix: every employee's enrollment in the chosen TDRP, as a
	/// window inside the main window.
	/// </summary>
	public class frmTDRPEnrollment : Form
	{
		private System.Windows.Forms.Label lblTDRP;
		private SelriVel.ctlSelectTDRP ctlSelectTDRP1;
		private System.Windows.Forms.CheckBox chkExcludeInactive;
		private ctlTDRPEnrollment ctlTDRPEnrollment1;
		private System.ComponentModel.Container components = null;

		public frmTDRPEnrollment()
		{
			InitializeComponent();
		}

		public static void Show(Form mdiParent, Global global)
		{
			frmTDRPEnrollment f = new frmTDRPEnrollment();
			f.MdiParent = mdiParent;
			f.ctlSelectTDRP1.Init(global);
			f.ctlTDRPEnrollment1.Init(global);
			using (SqlConnection connection = global.OpenConnection())
			{
				f.ctlSelectTDRP1.Requery(connection);
				f.RequeryEnrollment(connection);
			}
			f.Show();
		}

		private void RequeryEnrollment(SqlConnection openConnection)
		{
			// When no TDRP is selected, the grid is not requeried and keeps whatever it last
			// showed.
			NullableInt tdrpID = ctlSelectTDRP1.SelectedID;
			if (!tdrpID.IsNull)
				ctlTDRPEnrollment1.Requery(openConnection, tdrpID.ID, chkExcludeInactive.Checked);
		}

		/// <summary>
		/// Handles both SelectionChangeCommitted and CheckedChanged. InitializeComponent checks the
		/// box before it attaches this handler, so building the form does not trigger a requery.
		/// </summary>
		private void FilterChanged(object sender, EventArgs e)
		{
			NullableInt tdrpID = ctlSelectTDRP1.SelectedID;
			if (!tdrpID.IsNull)
				ctlTDRPEnrollment1.Requery(tdrpID.ID, chkExcludeInactive.Checked);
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
			this.lblTDRP = new System.Windows.Forms.Label();
			this.ctlSelectTDRP1 = new SelriVel.ctlSelectTDRP();
			this.chkExcludeInactive = new System.Windows.Forms.CheckBox();
			this.ctlTDRPEnrollment1 = new ctlTDRPEnrollment();
			this.SuspendLayout();
			// 
			// lblTDRP
			// 
			this.lblTDRP.Location = new System.Drawing.Point(8, 12);
			this.lblTDRP.Name = "lblTDRP";
			this.lblTDRP.Size = new System.Drawing.Size(40, 16);
			this.lblTDRP.Text = "TDRP:";
			// 
			// ctlSelectTDRP1
			// 
			this.ctlSelectTDRP1.Location = new System.Drawing.Point(48, 8);
			this.ctlSelectTDRP1.Name = "ctlSelectTDRP1";
			this.ctlSelectTDRP1.Size = new System.Drawing.Size(240, 21);
			this.ctlSelectTDRP1.TabIndex = 0;
			this.ctlSelectTDRP1.SelectionChangeCommitted += new System.EventHandler(this.FilterChanged);
			// 
			// chkExcludeInactive
			// 
			this.chkExcludeInactive.Checked = true;
			this.chkExcludeInactive.Location = new System.Drawing.Point(304, 8);
			this.chkExcludeInactive.Name = "chkExcludeInactive";
			this.chkExcludeInactive.Size = new System.Drawing.Size(200, 20);
			this.chkExcludeInactive.TabIndex = 1;
			this.chkExcludeInactive.Text = "Exclude inactive employees";
			this.chkExcludeInactive.CheckedChanged += new System.EventHandler(this.FilterChanged);
			// 
			// ctlTDRPEnrollment1
			// 
			this.ctlTDRPEnrollment1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlTDRPEnrollment1.Location = new System.Drawing.Point(8, 40);
			this.ctlTDRPEnrollment1.Name = "ctlTDRPEnrollment1";
			this.ctlTDRPEnrollment1.Size = new System.Drawing.Size(616, 320);
			this.ctlTDRPEnrollment1.TabIndex = 2;
			// 
			// frmTDRPEnrollment
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 368);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblTDRP,
				this.ctlSelectTDRP1,
				this.chkExcludeInactive,
				this.ctlTDRPEnrollment1});
			this.Name = "frmTDRPEnrollment";
			this.Text = "TDRP Enrollment";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
