/*
 * Shows the new hire checklist grid as a modal dialog, loading it from a connection string and
 * saving it on close. ShowDialog initializes and requeries the grid, then subscribes ClosedForm to
 * Closing. That handler saves outright, or, when the grid reports an earlier failed save, asks the
 * user whether to save again, leave without saving or cancel the close. After a failed save, OK
 * saves one more time and detaches ClosedForm so closing does not prompt again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;

namespace ObveMex
{
	/// <summary>
	/// Summary description for frmChecklistNewHire.
	/// </summary>
	public class frmChecklistNewHire : System.Windows.Forms.Form
	{
		private ObveMex.ctlChecklistNewHire ctlChecklistNewHire1;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmChecklistNewHire()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, string connectionString)
		{
			this.DialogResult = DialogResult.Cancel;
			ctlChecklistNewHire1.Init(connectionString);
			ctlChecklistNewHire1.Requery();
			this.Closing += new CancelEventHandler(this.ClosedForm);
			this.ShowDialog(owner);
		}
		
		private void ClosedForm(object sender, CancelEventArgs e)
		{
			// Answers other than No and Cancel let the form close without saving.
			if (ctlChecklistNewHire1.EncounteredErrorDuringSave)
			{
				switch (StandardMsgs.SaveChanges(this, true))
				{
					case SaveChangesResult.No:
						ctlChecklistNewHire1.Save();
						break;
					case SaveChangesResult.Cancel:
						e.Cancel = true;
						break;
				}
			}
			else
			{
				ctlChecklistNewHire1.Save();
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Without an earlier error, Close raises Closing and ClosedForm does the save.
			if (! ctlChecklistNewHire1.EncounteredErrorDuringSave)
			{
				Close();
				return;
			}

			ctlChecklistNewHire1.Save();
			this.Closing -= new CancelEventHandler(this.ClosedForm);
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlChecklistNewHire1 = new ObveMex.ctlChecklistNewHire();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlChecklistNewHire1
			// 
			this.ctlChecklistNewHire1.AllowDelete = true;
			this.ctlChecklistNewHire1.AllowNew = true;
			this.ctlChecklistNewHire1.AllowSorting = false;
			this.ctlChecklistNewHire1.AlternatingBackColor = System.Drawing.Color.Lavender;
			this.ctlChecklistNewHire1.Caption = "";
			this.ctlChecklistNewHire1.ColumnHeadersVisible = false;
			this.ctlChecklistNewHire1.Location = new System.Drawing.Point(8, 8);
			this.ctlChecklistNewHire1.Name = "ctlChecklistNewHire1";
			this.ctlChecklistNewHire1.PermissionDenied = false;
			this.ctlChecklistNewHire1.ReadOnly = false;
			this.ctlChecklistNewHire1.RowHeaderBase = -1;
			this.ctlChecklistNewHire1.RowHeaderColumnIndex = -1;
			this.ctlChecklistNewHire1.RowHeaderRightAlign = false;
			this.ctlChecklistNewHire1.RowHeadersVisible = true;
			this.ctlChecklistNewHire1.RowHeaderWidth = 35;
			this.ctlChecklistNewHire1.Size = new System.Drawing.Size(448, 296);
			this.ctlChecklistNewHire1.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(360, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmChecklistNewHire
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(464, 309);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlChecklistNewHire1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmChecklistNewHire";
			this.ShowInTaskbar = false;
			this.Text = "New Hire Interview Checklist";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
