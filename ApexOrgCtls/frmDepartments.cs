/*
 * Shows the department list control as a modal dialog and saves its edits when the dialog closes.
 * ShowDialog initialises the control from the shared Global object, attaches ClosedForm to
 * Closing, waits until the dialog is gone, and then requeries the departments sync if the control
 * reports a change. ClosedForm saves and keeps the form open while a save fails. After an earlier
 * failed save, it first asks the user whether to save, keep editing or drop the edits.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using QuaroTo;

namespace ApexOrgCtls {
	public class frmDepartments : Form {
		private Button button1;
		private ctlDepartments ctlDepartments1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmDepartments() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global) {
			this.DialogResult = DialogResult.Cancel;
			ctlDepartments1.Init(global);
			// Attached before the modal loop starts, so every way of closing the dialog, the title
			// bar included, passes through ClosedForm.
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ClosedForm);
			ShowDialog(owner);
			// Checked only after the dialog has closed, so the requery sees what the final save
			// wrote.
			if (ctlDepartments1.Changed) {
				global.Syncs.DepartmentsSync.Requery();
			}
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Events
		#region Event Handlers
		/// <summary>
		/// An answer other than save or cancel leaves e.Cancel false, so the form closes and the
		/// unsaved edits are dropped.
		/// </summary>
		private void ClosedForm(object sender, System.ComponentModel.CancelEventArgs e) {
			if (ctlDepartments1.EncounteredErrorDuringSave) {
				SaveChangesResult result = StandardMsgs.SaveChanges(this, true);
				if (result == SaveChangesResult.SaveChanges) {
					e.Cancel = !ctlDepartments1.Save();
				}
				else if (result == SaveChangesResult.Cancel) {
					// The user requested that the form remain open.
					e.Cancel = true;
				}
			}
			else {
				e.Cancel = !ctlDepartments1.Save();
			}
		}

		#region button
		private void btnOK_Click(object sender, System.EventArgs e) {
			if (!ctlDepartments1.EncounteredErrorDuringSave) {
				this.Close();
			}
			else {
				// Save the changes first; Close only if there is no error.
				if (ctlDepartments1.Save()) {
					// Detached because the save just succeeded; otherwise Close would raise
					// ClosedForm and save a second time.
					this.Closing -= new System.ComponentModel.CancelEventHandler(this.ClosedForm);
					this.Close();
				}
			}
		}
		#endregion
		#endregion
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.button1 = new System.Windows.Forms.Button();
			this.ctlDepartments1 = new ApexOrgCtls.ctlDepartments();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.button1.Location = new System.Drawing.Point(360, 280);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(96, 24);
			this.button1.TabIndex = 1;
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ctlDepartments1
			// 
			this.ctlDepartments1.AllowDelete = true;
			this.ctlDepartments1.AllowNew = true;
			this.ctlDepartments1.AllowSorting = false;
			this.ctlDepartments1.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlDepartments1.Caption = "";
			this.ctlDepartments1.ColumnHeadersVisible = true;
			this.ctlDepartments1.CurrentRow = null;
			this.ctlDepartments1.CurrentRowIndex = -1;
			this.ctlDepartments1.Location = new System.Drawing.Point(8, 8);
			this.ctlDepartments1.Name = "ctlDepartments1";
			this.ctlDepartments1.PermissionDenied = false;
			this.ctlDepartments1.ReadOnly = false;
			this.ctlDepartments1.RowHeaderBase = -1;
			this.ctlDepartments1.RowHeaderColumnIndex = -1;
			this.ctlDepartments1.RowHeaderRightAlign = false;
			this.ctlDepartments1.RowHeadersVisible = true;
			this.ctlDepartments1.RowHeaderWidth = 35;
			this.ctlDepartments1.Size = new System.Drawing.Size(448, 296);
			this.ctlDepartments1.TabIndex = 0;
			// 
			// frmDepartments
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 311);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.button1,
																		  this.ctlDepartments1});
			this.Text = "Departments";
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDepartments";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
