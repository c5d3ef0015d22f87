/*
 * Hosts the FLSA status grid in a fixed-size modal dialog with one OK button. The ShowDialog
 * overload that takes a Global gives the grid its context and loads the rows before the window
 * opens. It saves through the closing handler, and after the dialog returns it asks the positions
 * sync to requery if the grid reports changes.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;
using PrisaTia;
using ApexOrgCtls;

namespace ApexRecruitmentCtls
{
	public class frmFLSAStatuses : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private ApexRecruitmentCtls.ctlFLSAStatuses ctlFLSAStatuses1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		public frmFLSAStatuses()
		{
			//
			// Required for Windows Forms Designer support
			//
			InitializeComponent();
		}
	
		public void ShowDialog( System.Windows.Forms.IWin32Window owner, Global global)
		{
			// Starts as Cancel. The OK button carries DialogResult.OK, so clicking it replaces
			// this value and closes the form.
			this.DialogResult = DialogResult.Cancel;
			ctlFLSAStatuses1.Init(global);
			ctlFLSAStatuses1.Requery();

			this.Closing += new CancelEventHandler(this.ClosedForm);

			this.ShowDialog( owner );
        
			// This runs after the modal call returns, once every save has happened, so positions
			// reload a single time and only when something changed.
			if (this.ctlFLSAStatuses1.Changed)
			{
				global.Syncs.PositionsSync2.Requery(RequeryPositionReasonEnum.FLSAStatusChanged);
			}
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


		private void ClosedForm(  object sender, CancelEventArgs e )
		{
			// After a failed save the user chooses: Yes tries the save again, Cancelled keeps the
			// dialog open, and any other answer closes it without saving.
			if (this.ctlFLSAStatuses1.EncounteredErrorDuringSave)
			{
				switch (StandardMsgs.SaveChanges(this, true))
				{
					case SaveChangesResult.Yes:
						this.ctlFLSAStatuses1.Save();
						break;

					case SaveChangesResult.Cancelled:
						e.Cancel = true;
						break;
				}
			}
			else
			{
				// If no earlier save failed, closing always saves, whether the user pressed OK or
				// closed the window another way.
				this.ctlFLSAStatuses1.Save();
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.button1 = new System.Windows.Forms.Button();
            this.ctlFLSAStatuses1 = new ApexRecruitmentCtls.ctlFLSAStatuses();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button1.Location = new System.Drawing.Point(360, 280);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 24);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            // 
            // ctlFLSAStatuses1
            // 
            this.ctlFLSAStatuses1.AlternatingBackColor = System.Drawing.Color.Honeydew;
            this.ctlFLSAStatuses1.Caption = "";
            this.ctlFLSAStatuses1.ColumnHeadersVisible = true;
            this.ctlFLSAStatuses1.Location = new System.Drawing.Point(8, 8);
            this.ctlFLSAStatuses1.Name = "ctlFLSAStatuses1";
            this.ctlFLSAStatuses1.PermissionDenied = false;
            this.ctlFLSAStatuses1.ReadOnly = false;
            this.ctlFLSAStatuses1.RowHeaderWidth = 35;
            this.ctlFLSAStatuses1.Size = new System.Drawing.Size(448, 296);
            this.ctlFLSAStatuses1.TabIndex = 0;
            // 
            // frmFLSAStatuses
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(466, 311);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.button1,
            this.ctlFLSAStatuses1});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFLSAStatuses";
            this.ShowInTaskbar = false;
            this.Text = "FLSAStatuses";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
