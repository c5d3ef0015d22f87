/*
 * Path reads and writes the text box directly, so a typed path comes back unchecked. Browse opens
 * a FolderBrowserDialog that starts at the current text and replaces it only when the user
 * confirms.
 */
using System;
using System.Windows.Forms;

namespace PrisaTia
{
	/// <summary>
	/// A folder path box with a Browse button that picks the folder.
	/// </summary>
	public class ctlBrowseFileDialog : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Button btnBrowse;

		public ctlBrowseFileDialog()
		{
			InitializeComponent();
		}

		public string Path
		{
			get { return txtPath.Text; }
			set { txtPath.Text = value; }
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				// Starting from the current text opens the dialog at the folder already typed;
				// cancelling leaves the text unchanged.
				dlg.SelectedPath = txtPath.Text;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					txtPath.Text = dlg.SelectedPath;
				}
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.txtPath = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtPath
			// 
			this.txtPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtPath.Location = new System.Drawing.Point(0, 0);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(440, 20);
			this.txtPath.TabIndex = 0;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnBrowse.Location = new System.Drawing.Point(448, 0);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(96, 22);
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.Text = "&Browse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// ctlBrowseFileDialog
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtPath,
																		  this.btnBrowse});
			this.Name = "ctlBrowseFileDialog";
			this.Size = new System.Drawing.Size(544, 24);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
