/*
 * Modal dialog for editing flags in a grid control. ShowDialog initializes the grid with the
 * global context and filter, hooks the Closing handler and shows the form. After the form closes,
 * it requeries the flag sync if the grid reports changes. Closing normally saves. After an earlier
 * failed save, it asks the user first.
 */
using System; 
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using QuaroTo;
using WelleFen;
using PrisaTia;


namespace SelriVel
{
	/// <summary>
	/// Summary description for frmFlags.
	/// </summary>
	public class frmFlags : System.Windows.Forms.Form
	{
		private ctlFlags			ctlFlags1;
		private Button              btnOK;
		private System.ComponentModel.Container components = null;

		public frmFlags()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Init has to run before the form is shown, and Requery runs only after the modal call
		/// returns with Changed set.
		/// </summary>
		public void     ShowDialog(IWin32Window owner, QuaroTo.Global global, FlagFilter filter) 
		{ 
			ctlFlags1.Init(global, filter);
			base.Closing += new System.ComponentModel.CancelEventHandler(ClosedForm);
			base.ShowDialog(owner);
			if (ctlFlags1.Changed)
			{
				global.Syncs.FlagSync.Requery(filter);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose(disposing);
		}

		/*********************************************************
		 * External Methods
		 *********************************************************/
		public bool Changed
		{
			get { return ctlFlags1.Changed; }
		}
		
		/*********************************************************
		 * Event Handlers
		 *********************************************************/
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (ctlFlags1.EncounteredErrorDuringSave)
			{
				// After a failed save, OK retries Save directly. On success the Closing handler is
				// removed so closing neither prompts nor saves again. On failure the dialog stays
				// open.
				if (ctlFlags1.Save())
				{
					base.Closing -= new System.ComponentModel.CancelEventHandler(ClosedForm);
					this.Close();
				}
			}
			else
			{
				this.Close();
			}
		}

		private void ClosedForm(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (ctlFlags1.EncounteredErrorDuringSave)
			{
				WelleFen.SaveChangesResult result = PrisaTia.StandardMsgs.SaveChanges(this, true);
				// Yes keeps the dialog open only if saving fails, and Cancel always keeps it open.
				// Any other answer closes without saving.
				if (result == WelleFen.SaveChangesResult.Yes)
				{
					e.Cancel = !ctlFlags1.Save();
				}
				else if (result == WelleFen.SaveChangesResult.Cancel)
				{
					e.Cancel = true;
				}
			}
			else
			{
				// A failed save cancels closing.
				e.Cancel = !ctlFlags1.Save();
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFlags));
			this.ctlFlags1 = new SelriVel.ctlFlags();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlFlags1
			// 
			this.ctlFlags1.AllowDelete = true;
			this.ctlFlags1.AllowNew = true;
			this.ctlFlags1.AllowSorting = false;
			this.ctlFlags1.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlFlags1.Caption = "";
			this.ctlFlags1.ColumnHeadersVisible = true;
			this.ctlFlags1.CurrentRow = null;
			this.ctlFlags1.CurrentRowIndex = -1;
			this.ctlFlags1.Location = new System.Drawing.Point(8, 8);
			this.ctlFlags1.Name = "ctlFlags1";
			this.ctlFlags1.PermissionDenied = false;
			this.ctlFlags1.ReadOnly = false;
			this.ctlFlags1.RowHeaderBase = -1;
			this.ctlFlags1.RowHeaderColumnIndex = -1;
			this.ctlFlags1.RowHeaderRightAlign = false;
			this.ctlFlags1.RowHeadersVisible = true;
			this.ctlFlags1.RowHeaderWidth = 35;
			this.ctlFlags1.Size = new System.Drawing.Size(448, 296);
			this.ctlFlags1.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(360, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmFlags
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 311);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.btnOK,																	  this.ctlFlags1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFlags";
			this.ShowInTaskbar = false;
			this.Text = "Flags";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
