/*
 * Collects the first cheque number in a payroll wizard step and hands it out through ChequeNumber,
 * trimmed of surrounding spaces.
 */
using System.Windows.Forms;

namespace SysaTo
{
	/// <summary>
	/// Payroll wizard step: the number of the first cheque. The wizard numbers the following
	/// cheques on from it.
	/// </summary>
	public class ctlCheque : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtNumber;
		private System.ComponentModel.Container components = null;

		public ctlCheque()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns an empty string when the box is blank or holds only spaces; the text is at most
		/// 50 characters because of the box's MaxLength, and it is returned as typed, digits or
		/// not.
		/// </summary>
		public string ChequeNumber
		{
			get { return txtNumber.Text.Trim(); }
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Size = new System.Drawing.Size(136, 16);
			this.label1.Text = "First cheque number:";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(144, 8);
			this.txtNumber.MaxLength = 50;
			this.txtNumber.Size = new System.Drawing.Size(120, 20);
			this.txtNumber.TabIndex = 0;
			// 
			// ctlCheque
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.txtNumber });
			this.Name = "ctlCheque";
			this.Size = new System.Drawing.Size(280, 96);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
