/*
 * Shows the reasons grid in a modal dialog. The connection-string overload of ShowDialog
 * initializes and reloads the grid before showing it. OK saves the grid only when it reports
 * changes, then closes.
 */
using System.Windows.Forms;

namespace PrivaFen
{
	/// <summary>
	/// Reasons for leave, each marked whether it is a family or medical reason: hosts the ctlReasons grid. OK saves the grid; Cancel drops the edits.
	/// </summary>
	public class frmReasons : System.Windows.Forms.Form
	{
		private PrivaFen.ctlReasons ctlGrid;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmReasons()
		{
			InitializeComponent();
		}
		private System.Windows.Forms.Button btnCancel;

		public void ShowDialog(IWin32Window owner, string connectionString)
		{
			ctlGrid.Init(connectionString);
			ctlGrid.Requery();
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (ctlGrid.Dirty)
			{
				ctlGrid.Save();
				ctlGrid.AcceptChanges();
			}
			// Setting DialogResult closes the modal dialog. If Save throws, this line is not
			// reached and the dialog stays open.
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
			this.ctlGrid = new PrivaFen.ctlReasons();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlGrid
			// 
			this.ctlGrid.Location = new System.Drawing.Point(8, 8);
			this.ctlGrid.Name = "ctlGrid";
			this.ctlGrid.Size = new System.Drawing.Size(448, 296);
			this.ctlGrid.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(360, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmReasons
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(464, 344);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlGrid});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmReasons";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Reasons for Leave";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(256, 312);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			this.Controls.Add(this.btnCancel);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
