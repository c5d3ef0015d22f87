/*
 * Adds a checkbox that chooses between initials and full names on the calendar filter dialog. It
 * loads the checkbox from the user settings when the dialog opens and writes it back in
 * SaveSettings, and derived forms read the choice through Initials.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilterCalendarI : frmFilterCalendar
	{
		protected System.Windows.Forms.CheckBox chkInitials;
		private System.ComponentModel.IContainer components = null;

		public frmFilterCalendarI()
		{
			InitializeComponent();
		}


		public override void ShowDialog(IWin32Window owner, Global global)
		{
			// This is set before base.ShowDialog so the box already shows the saved preference
			// when the dialog appears.
			chkInitials.Checked	= global.UserSettings.ShowInitialsOnCalendars;
			base.ShowDialog(owner, global);
		}


		protected override void SaveSettings()
		{
			m_oGlobal.UserSettings.ShowInitialsOnCalendars	= chkInitials.Checked;
		}

        public bool Initials
        {
            get
            {
                // Reads the live checkbox rather than the saved setting.
                return chkInitials.Checked;
            }
        }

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
            this.components = new System.ComponentModel.Container();
            this.chkInitials = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkInitials
            // 
            this.chkInitials.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkInitials.Location = new System.Drawing.Point(8, 72);
            this.chkInitials.Name = "chkInitials";
            this.chkInitials.Size = new System.Drawing.Size(264, 24);
            this.chkInitials.TabIndex = 5;
            this.chkInitials.Text = "Show initialis on calendar instead of full names";
            // 
            // frmFilterCalendarI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(418, 103);
            this.Controls.Add(this.chkInitials);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFilterCalendarI";
            this.ShowInTaskbar = false;
            this.Text = "Calendar Filter";
            this.ResumeLayout(false);

        }
		#endregion
	}
}
