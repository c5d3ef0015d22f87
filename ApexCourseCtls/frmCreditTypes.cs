/*
 * Shows the credit types grid modally. Only OK writes the grid to the database, and the caller
 * reads Changed after the dialog closes.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;

namespace ApexCourseCtls
{
	/// <summary>
	/// Credit type choices (ctlCreditTypes). OK saves them; Changed tells the caller to reload
	/// its credit type lists.
	/// </summary>
	public class frmCreditTypes : System.Windows.Forms.Form
	{
		private ApexCourseCtls.ctlCreditTypes ctlCreditTypes1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmCreditTypes()
		{
			InitializeComponent();
		}

		public bool Changed
		{
			get { return ctlCreditTypes1.Changed; }
		}

		/// <summary>
		/// Returns nothing, unlike Form.ShowDialog, so callers check Changed afterwards.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlCreditTypes1.Init(global);
			ctlCreditTypes1.Requery();
			ShowDialog(owner);
		}

		/// <summary>
		/// A SqlException is shown and the dialog stays open for another try. Any other exception
		/// is not caught here.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				ctlCreditTypes1.Save();
			}
			catch (SqlException ex)
			{
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				return;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlCreditTypes1 = new ApexCourseCtls.ctlCreditTypes();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.ctlCreditTypes1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlCreditTypes1.Location = new System.Drawing.Point(8, 8);
			this.ctlCreditTypes1.Name = "ctlCreditTypes1";
			this.ctlCreditTypes1.Size = new System.Drawing.Size(456, 264);
			this.ctlCreditTypes1.TabIndex = 0;
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(264, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(368, 280);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnCancel, this.btnOK, this.ctlCreditTypes1});
			this.Name = "frmCreditTypes";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Credit Types";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
