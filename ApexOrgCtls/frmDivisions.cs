/*
 * Shows the division list control as a modal dialog and saves its edits on close. It follows the
 * same close-and-save sequence as the departments dialog. After the dialog returns, a change makes
 * it refresh the user-field sync for the Division field with an items-changed reason. Changed
 * exposes the control's flag to callers once the dialog is over.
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
	public class frmDivisions : Form {
		private ctlDivisions ctlDivisions1;
		private Button btnOK;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmDivisions() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global) {
			ctlDivisions1.Init(global);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ClosedForm);
			ShowDialog(owner);
			if (ctlDivisions1.Changed) {
				// Divisions are refreshed through the user-field sync for the Division field, with
				// ItemsChanged given as the reason.
				global.Syncs.UserFieldsSync.Requery(WellaRia.UserFieldEnum.Division, RequeryUserFieldReasonEnum.ItemsChanged);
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
		/// <summary>
		/// Meant to be read after ShowDialog returns; it forwards whatever the control reports.
		/// </summary>
		public bool Changed {
			get {
				return ctlDivisions1.Changed;
			}
		}

		#region Event Handlers
		#region button
		/// <summary>
		/// With no earlier save failure, Close raises ClosedForm, which does the saving. After a
		/// failure, the save runs here, and ClosedForm is detached so that a successful save is not
		/// repeated and no prompt appears.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e) {
			if (!ctlDivisions1.EncounteredErrorDuringSave) {
				this.Close();
			}
			else {
				// Save the changes first; Close only if there is no error.
				if (ctlDivisions1.Save()) {
					this.Closing -= new System.ComponentModel.CancelEventHandler(this.ClosedForm);
					this.Close();
				}
			}
		}
		#endregion
		/// <summary>
		/// Setting e.Cancel keeps the dialog open, so a false result from Save holds the user on
		/// the form until the data saves or they choose to discard it.
		/// </summary>
		private void ClosedForm(object sender, System.ComponentModel.CancelEventArgs e) {
			if (ctlDivisions1.EncounteredErrorDuringSave) {
				SaveChangesResult result = StandardMsgs.SaveChanges(this, true);
				if (result == SaveChangesResult.SaveChanges) {
					e.Cancel = !ctlDivisions1.Save();
				}
				else if (result == SaveChangesResult.Cancel) {
					// The user requested that the form remain open.
					e.Cancel = true;
				}
			}
			else {
				e.Cancel = !ctlDivisions1.Save();
			}
		}
		#endregion
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDivisions));
			this.ctlDivisions1 = new ApexOrgCtls.ctlDivisions();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlDivisions1
			// 
			this.ctlDivisions1.AllowDelete = true;
			this.ctlDivisions1.AllowNew = true;
			this.ctlDivisions1.AllowSorting = false;
			this.ctlDivisions1.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlDivisions1.Caption = "";
			this.ctlDivisions1.ColumnHeadersVisible = true;
			this.ctlDivisions1.CurrentRow = null;
			this.ctlDivisions1.CurrentRowIndex = -1;
			this.ctlDivisions1.Location = new System.Drawing.Point(8, 8);
			this.ctlDivisions1.Name = "ctlDivisions1";
			this.ctlDivisions1.PermissionDenied = false;
			this.ctlDivisions1.ReadOnly = false;
			this.ctlDivisions1.RowHeaderBase = -1;
			this.ctlDivisions1.RowHeaderColumnIndex = -1;
			this.ctlDivisions1.RowHeaderRightAlign = false;
			this.ctlDivisions1.RowHeadersVisible = true;
			this.ctlDivisions1.RowHeaderWidth = 35;
			this.ctlDivisions1.Size = new System.Drawing.Size(448, 296);
			this.ctlDivisions1.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(360, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmDivisions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 311);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlDivisions1});
			this.Text = "Divisions";
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDivisions";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
