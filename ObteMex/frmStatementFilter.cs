/*
 * Collects the statement options for one batch and runs the statements from them. ShowDialog
 * stores the global state and batch, loads the saved filter into the filter control and sets the
 * date to today. Preview saves the filter back to the user settings before running, and closes
 * only on success.
 */
using System;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using ZenlaBex;

namespace ObteMex
{
	/// <summary>
	/// Statement options for a prepared batch of employees: which invoices to show and the
	/// as-of date. Preview runs the statements and closes when they ran.
	/// </summary>
	public class frmStatementFilter : Form
	{
		private Global m_oGlobal;
		private int m_iBatchID;
		private ctlStatementFilter ctlSFilter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker dtpAsOf;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmStatementFilter()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Preview reads the fields set here, so the dialog must be opened through this overload
		/// rather than the plain ShowDialog.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, int batchID)
		{
			m_oGlobal = global;
			m_iBatchID = batchID;
			ctlSFilter.Init(global.UserSettings.StatementFilter);
			dtpAsOf.Value = DateTime.Today;
			ShowDialog(owner);
		}

		private void btnPreview_Click(object sender, EventArgs e)
		{
			// The choices are kept in the user settings even if the run then fails.
			ctlSFilter.Save();
			// Only the date part of the picker is passed. On a false result the dialog stays open
			// so the options can be changed and tried again.
			if (Reports.RunStatement(this.Owner, m_oGlobal, m_iBatchID, dtpAsOf.Value.Date, m_oGlobal.UserSettings.StatementFilter))
				Close();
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlSFilter = new ctlStatementFilter();
			this.label1 = new System.Windows.Forms.Label();
			this.dtpAsOf = new System.Windows.Forms.DateTimePicker();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlSFilter
			// 
			this.ctlSFilter.Location = new System.Drawing.Point(8, 8);
			this.ctlSFilter.Name = "ctlSFilter";
			this.ctlSFilter.Size = new System.Drawing.Size(296, 160);
			this.ctlSFilter.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 179);
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.Text = "Due as of:";
			// 
			// dtpAsOf
			// 
			this.dtpAsOf.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpAsOf.Location = new System.Drawing.Point(96, 176);
			this.dtpAsOf.Size = new System.Drawing.Size(104, 20);
			this.dtpAsOf.TabIndex = 1;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(104, 208);
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 2;
			this.btnPreview.Text = "&Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(208, 208);
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "&Cancel";
			// 
			// frmStatementFilter
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(312, 240);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.ctlSFilter, this.label1, this.dtpAsOf, this.btnPreview, this.btnClose });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmStatementFilter";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Statements";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
