/*
 * Hosts an exit checklist grid in a modal dialog and saves its contents when the dialog closes.
 * The ShowDialog overload loads the grid from the given connection string before showing it and
 * hooks the Closing handler. That handler saves unless an earlier save failed; in that case the
 * user is asked, and can save again, close without saving, or stay. After a failed save, the OK
 * button skips that prompt by saving once and unhooking the handler before closing.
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
	/// Summary description for frmChecklistExit.
	/// </summary>
	public class frmChecklistExit : System.Windows.Forms.Form
	{
		private ObveMex.ctlChecklistExit ctlChecklistExit1;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmChecklistExit()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, string connectionString)
		{
			// Starts as Cancel; nothing in this form sets another result.
			this.DialogResult = DialogResult.Cancel;
			ctlChecklistExit1.Init(connectionString);
			ctlChecklistExit1.Requery();
			this.Closing += new CancelEventHandler(this.ClosedForm);
			this.ShowDialog(owner);
		}
		
		private void ClosedForm(object sender, CancelEventArgs e)
		{
			if (ctlChecklistExit1.EncounteredErrorDuringSave)
			{
				switch (StandardMsgs.SaveChanges(this, true))
				{
					case SaveChangesResult.No:
						ctlChecklistExit1.Save();
						break;
					case SaveChangesResult.Cancel:
						e.Cancel = true;
						break;
				}
			}
			else
			{
				ctlChecklistExit1.Save();
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (! ctlChecklistExit1.EncounteredErrorDuringSave)
			{
				Close();
				return;
			}

			ctlChecklistExit1.Save();
			// A new delegate for the same method and instance removes the earlier subscription, so
			// the Close below skips ClosedForm.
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
			this.ctlChecklistExit1 = new ObveMex.ctlChecklistExit();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlChecklistExit1
			// 
			this.ctlChecklistExit1.AllowDelete = true;
			this.ctlChecklistExit1.AllowNew = true;
			this.ctlChecklistExit1.AllowSorting = false;
			this.ctlChecklistExit1.AlternatingBackColor = System.Drawing.Color.Lavender;
			this.ctlChecklistExit1.Caption = "";
			this.ctlChecklistExit1.ColumnHeadersVisible = false;
			this.ctlChecklistExit1.Location = new System.Drawing.Point(8, 8);
			this.ctlChecklistExit1.Name = "ctlChecklistExit1";
			this.ctlChecklistExit1.PermissionDenied = false;
			this.ctlChecklistExit1.ReadOnly = false;
			this.ctlChecklistExit1.RowHeaderBase = -1;
			this.ctlChecklistExit1.RowHeaderColumnIndex = -1;
			this.ctlChecklistExit1.RowHeaderRightAlign = false;
			this.ctlChecklistExit1.RowHeadersVisible = true;
			this.ctlChecklistExit1.RowHeaderWidth = 35;
			this.ctlChecklistExit1.Size = new System.Drawing.Size(448, 296);
			this.ctlChecklistExit1.TabIndex = 0;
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
			// frmChecklistExit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(464, 309);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlChecklistExit1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmChecklistExit";
			this.ShowInTaskbar = false;
			this.Text = "Exit Interview Checklist";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
