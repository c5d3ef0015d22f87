/*
 * Offers the enrolment report for one retirement plan and runs it through
 * Reports.RunTDRPEnrollment. The static ShowDialog counts plans over a short-lived connection,
 * then builds the form, fills the plan list and shows it modally. Preview closes the dialog only
 * when the report run returns true.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// Filter for the enrolment in one tax-deferred retirement plan. The static ShowDialog opens
	/// it only when a plan exists, and returns null otherwise.
	/// </summary>
	public class frmFilterTDRPEnrollment : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private ctlSelectTDRP ctlTDRP;
		/// <summary>
		/// This box starts checked, so the inactive flag passed to the report is true unless the
		/// user clears it.
		/// </summary>
		private System.Windows.Forms.CheckBox chkExcludeInactive;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;

		public frmFilterTDRPEnrollment()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Because it is static and takes different parameters, it does not override
		/// Form.ShowDialog. The form is returned after the modal dialog has closed.
		/// </summary>
		public static frmFilterTDRPEnrollment ShowDialog(IWin32Window owner, Global global)
		{
			using (SqlConnection connection = global.OpenConnection())
			{
				// The connection is closed again before the dialog opens, so it is not held while
				// the user works.
				if (TDRPs.Count(connection) == 0)
					return null;
			}
			frmFilterTDRPEnrollment form = new frmFilterTDRPEnrollment();
			form.m_oGlobal = global;
			form.ctlTDRP.Init(global);
			form.ctlTDRP.Requery();
			form.ShowDialog(owner);
			return form;
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			// On a false result the dialog stays open, so the user can pick another plan or
			// cancel.
			if (Reports.RunTDRPEnrollment(this, m_oGlobal, ctlTDRP.SelectedInt, chkExcludeInactive.Checked))
				this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.ctlTDRP = new ctlSelectTDRP();
			this.chkExcludeInactive = new System.Windows.Forms.CheckBox();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Plan";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTDRP
			// 
			this.ctlTDRP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTDRP.Location = new System.Drawing.Point(80, 8);
			this.ctlTDRP.Name = "ctlTDRP";
			this.ctlTDRP.Size = new System.Drawing.Size(200, 21);
			this.ctlTDRP.TabIndex = 1;
			// 
			// chkExcludeInactive
			// 
			this.chkExcludeInactive.Checked = true;
			this.chkExcludeInactive.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExcludeInactive.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExcludeInactive.Location = new System.Drawing.Point(80, 40);
			this.chkExcludeInactive.Name = "chkExcludeInactive";
			this.chkExcludeInactive.Size = new System.Drawing.Size(200, 24);
			this.chkExcludeInactive.TabIndex = 2;
			this.chkExcludeInactive.Text = "Exclude inactive employees";
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(80, 72);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 3;
			this.btnPreview.Text = "Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(184, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// frmFilterTDRPEnrollment
			// 
			this.AcceptButton = this.btnPreview;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(290, 106);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.ctlTDRP,
																		  this.chkExcludeInactive,
																		  this.btnPreview,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterTDRPEnrollment";
			this.ShowInTaskbar = false;
			this.Text = "TDRP Enrollment";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
