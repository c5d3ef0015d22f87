using System;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using QuaroTo;

namespace ApexOrgCtls {
	public class frmShifts : Form {
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;
		private ctlShifts ctlShifts1;

		public frmShifts() {
			InitializeComponent();
		}

		/// <summary>
		/// Company > Shifts: the dialog shown modally and disposed when it closes.
		/// </summary>
		public static void Show(IWin32Window owner, Global global)
		{
			using (frmShifts frm = new frmShifts())
				frm.ShowDialog(owner, global);
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			DialogResult = DialogResult.Cancel;

			ctlShifts1.Init(global);
			
			Closing += new System.ComponentModel.CancelEventHandler(ClosedForm);
			ShowDialog(owner);
						
			// Runs once the dialog has closed, however it was closed.
			if (ctlShifts1.Changed)  //we'd better requery in either case because employee shifts could have changed
				global.Syncs.ShiftsSync.Requery();
		}
		
		
		/// <summary>
		/// After a failed save, closing asks first: Yes retries the save and stays open if it fails
		/// again, Cancel stays open, No closes without saving.
		/// </summary>
		private void ClosedForm(System.Object sender, System.ComponentModel.CancelEventArgs e) {
			if (ctlShifts1.EncounteredErrorDuringSave)  //don't recurse saving a second time
			{
				SaveChangesResult result = StandardMsgs.SaveChanges(this, true);

				if (result == SaveChangesResult.Yes)
					e.Cancel = !ctlShifts1.Save();
				if (result == SaveChangesResult.Cancel)
					e.Cancel = true;
			}
			else
				e.Cancel = !ctlShifts1.Save();

		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			//error on single shift does not cause us to ignore the whole thing, but Save() does return false and 
			//ClosedForm will therefore cancel the form closed
			//therefore we need to respond to Save()=false by ceasing to ignore the ClosedForm close cancellations

			if (ctlShifts1.EncounteredErrorDuringSave)  //don't recurse saving a second time
			{
				if (ctlShifts1.Save())
				{
					// Detached so Close() does not save a second time; a new delegate removes the
					// old one because delegates compare by target and method.
					Closing -= new System.ComponentModel.CancelEventHandler(ClosedForm);
					Close();
				}
			}
			else
				Close();
		}
	
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.btnOK = new System.Windows.Forms.Button();
			this.ctlShifts1 = new ctlShifts();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(536, 200);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ctlShifts1
			// 
			this.ctlShifts1.AllowDelete = true;
			this.ctlShifts1.AllowNew = true;
			this.ctlShifts1.AllowSorting = false;
			this.ctlShifts1.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlShifts1.Caption = "";
			this.ctlShifts1.ColumnHeadersVisible = true;
			this.ctlShifts1.CurrentRow = null;
			this.ctlShifts1.CurrentRowIndex = -1;
			this.ctlShifts1.InterceptDeleteKey = null;
			this.ctlShifts1.Location = new System.Drawing.Point(8, 8);
			this.ctlShifts1.Name = "ctlShifts1";
			this.ctlShifts1.PermissionDenied = false;
			this.ctlShifts1.ReadOnly = false;
			this.ctlShifts1.RowHeaderBase = -1;
			this.ctlShifts1.RowHeaderColumnIndex = -1;
			this.ctlShifts1.RowHeaderRightAlign = false;
			this.ctlShifts1.RowHeadersVisible = true;
			this.ctlShifts1.RowHeaderWidth = 35;
			this.ctlShifts1.Size = new System.Drawing.Size(624, 216);
			this.ctlShifts1.TabIndex = 0;
			// 
			// frmShifts
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(642, 231);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnOK,
				this.ctlShifts1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmShifts";
			this.ShowInTaskbar = false;
			this.Text = "Shifts";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
