/*
 * Shows one employee's terminal sync settings in a modal dialog built around a ctlTerminalEmployee
 * control. ShowDialog titles the window with the employee's name, initializes the control with the
 * global object, loads the employee's values and enables editing only with write permission.
 * Pressing OK saves through the control and copies its Dirty flag into this form's Dirty field,
 * which the caller can read once the dialog returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using QuaroTo;

namespace SolnoVio
{
	public class frmTerminalEmployee : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private SolnoVio.ctlTerminalEmployee ctlSettings;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays false unless OK was pressed, so closing the window any other way reports no
		/// change.
		/// </summary>
		public bool Dirty = false;

		public frmTerminalEmployee()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		//
		// PUBLIC
		//

		public void ShowDialog(IWin32Window owner, Global global, TerminalEmployeeSelect employee, bool writePermission)
		{
			Text = "Terminal Sync Settings for " + employee.Name;
			ctlSettings.Init(global);
			ctlSettings.SetValues(employee);
			// Only the settings control is disabled; btnOK sits outside it, so OK still works and
			// still calls Save.
			ctlSettings.Enabled = writePermission;
			ShowDialog();
		}

		//
		// EVENTS
		//

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			ctlSettings.Save();
			// Read after Save so the flag reflects that save.
			Dirty = ctlSettings.Dirty;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTerminalEmployee));
			this.btnOK = new System.Windows.Forms.Button();
			this.ctlSettings = new SolnoVio.ctlTerminalEmployee();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOK.Location = new System.Drawing.Point(384, 224);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 111;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ctlSettings
			// 
			this.ctlSettings.Location = new System.Drawing.Point(8, 8);
			this.ctlSettings.Name = "ctlSettings";
			this.ctlSettings.Size = new System.Drawing.Size(472, 208);
			this.ctlSettings.TabIndex = 0;
			// 
			// frmTerminalEmployee
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(490, 256);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlSettings,
																		  this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTerminalEmployee";
			this.ShowInTaskbar = false;
			this.Text = "Terminal Sync Settings";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
