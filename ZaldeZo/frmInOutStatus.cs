/*
 * Edits one in/out status in a modal dialog. ShowDialogForInsert leaves m_iStatusID at -1, while
 * ShowDialogForUpdate loads the row and stores its ID. btnOK_Click then inserts or updates
 * depending on that ID, sets Saved and closes the dialog. The colour is shown opaque on screen and
 * stored without its alpha byte.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;
using WellaRia;

namespace ZaldeZo
{
	/// <summary>
	/// Adds or edits one in/out status: its name, whether it counts as in, and the colour the
	/// in/out board shows it in. Saved tells the caller that a row was written.
	/// </summary>
	public class frmInOutStatus : System.Windows.Forms.Form
	{
		public bool Saved = false;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// -1 means a new status; an ID set by ShowDialogForUpdate makes OK update that row
		/// instead.
		/// </summary>
		private int m_iStatusID = -1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.RadioButton radIn;
		private System.Windows.Forms.RadioButton radOut;
		private System.Windows.Forms.Button btnColor;
		private System.Windows.Forms.Panel pnlColor;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmInOutStatus()
		{
			InitializeComponent();
		}

		public void ShowDialogForInsert(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;
			Text = "Add In / Out Status";
			ShowDialog(owner);
		}

		public void ShowDialogForUpdate(IWin32Window owner, QuaroTo.Global global, int statusID)
		{
			m_oGlobal = global;
			InOutStatus status;
			using (SqlConnection openConnection = global.OpenConnection())
				status = InOutStatuses.Select(openConnection, statusID);
			m_iStatusID = statusID;
			txtStatus.Text = status.Status;
			radIn.Checked = status.In;
			radOut.Checked = !status.In;
			// The stored value has no alpha byte, so it is OR'd with 0xFF000000 to make the colour
			// opaque; for example, a stored 0x00FF00 becomes 0xFF00FF00, solid green.
			pnlColor.BackColor = System.Drawing.Color.FromArgb(status.Color | unchecked((int)0xFF000000));
			Text = "Edit In / Out Status";
			ShowDialog(owner);
		}

		/// <summary>
		/// The colour is stored as RRGGBB, the way the status list shows it.
		/// </summary>
		private void btnColor_Click(object sender, System.EventArgs e)
		{
			using (ColorDialog dlg = new ColorDialog())
			{
				dlg.Color = pnlColor.BackColor;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					pnlColor.BackColor = dlg.Color;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A name made only of spaces counts as empty, and the dialog stays open so the user
			// can correct it.
			if (txtStatus.Text.Trim().Length == 0)
			{
				StandardMsgs.Inform(this, "Enter a name for the status.", "Status Required");
				txtStatus.Focus();
				return;
			}
			InOutStatus status = new InOutStatus();
			status.Status = txtStatus.Text.Trim();
			status.In = radIn.Checked;
			// Masking drops the alpha byte; for example, solid red, 0xFFFF0000 from ToArgb, is
			// stored as 0xFF0000.
			status.Color = pnlColor.BackColor.ToArgb() & 0xFFFFFF;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				if (m_iStatusID < 0)
					status.Insert(openConnection);
				else
					status.Update(openConnection, m_iStatusID);
			}
			Saved = true;
			DialogResult = DialogResult.OK;
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.radIn = new System.Windows.Forms.RadioButton();
			this.radOut = new System.Windows.Forms.RadioButton();
			this.btnColor = new System.Windows.Forms.Button();
			this.pnlColor = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Text = "&Status";
			// 
			// txtStatus
			// 
			this.txtStatus.Location = new System.Drawing.Point(80, 8);
			this.txtStatus.MaxLength = 50;
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.Size = new System.Drawing.Size(224, 20);
			this.txtStatus.TabIndex = 0;
			// 
			// radIn
			// 
			this.radIn.Checked = true;
			this.radIn.Location = new System.Drawing.Point(80, 36);
			this.radIn.Name = "radIn";
			this.radIn.Size = new System.Drawing.Size(64, 20);
			this.radIn.TabIndex = 1;
			this.radIn.TabStop = true;
			this.radIn.Text = "&In";
			// 
			// radOut
			// 
			this.radOut.Location = new System.Drawing.Point(152, 36);
			this.radOut.Name = "radOut";
			this.radOut.Size = new System.Drawing.Size(64, 20);
			this.radOut.TabIndex = 2;
			this.radOut.Text = "O&ut";
			// 
			// btnColor
			// 
			this.btnColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnColor.Location = new System.Drawing.Point(80, 64);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(96, 24);
			this.btnColor.TabIndex = 3;
			this.btnColor.Text = "C&olor...";
			this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// pnlColor
			// 
			this.pnlColor.BackColor = System.Drawing.Color.White;
			this.pnlColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlColor.Location = new System.Drawing.Point(184, 64);
			this.pnlColor.Name = "pnlColor";
			this.pnlColor.Size = new System.Drawing.Size(120, 24);
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(104, 100);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(208, 100);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmInOutStatus
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(312, 132);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.pnlColor,
																		  this.btnColor,
																		  this.radOut,
																		  this.radIn,
																		  this.txtStatus,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInOutStatus";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "In / Out Status";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
