/*
 * Collects a new person's name through ctlName and passes the form itself to a caller-supplied
 * save delegate. The ShowDialog overload stores the delegate, sets the caption and sets up the
 * name control on a connection that is closed before the form shows. The name properties let the
 * delegate read what was typed. OK closes the form only when a name is given and the delegate
 * returns true.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;

namespace GarriTia
{
	/// <summary>
	/// Asks for a new person's name. OK hands the dialog to the caller's save delegate, which
	/// writes the person; the dialog closes with OK only when that delegate returns true.
	/// </summary>
	public class frmPersonAdd : System.Windows.Forms.Form
	{
		private GarriTia.ctlName ctlName1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Called with this form on OK; returning false keeps the dialog open for more edits.
		/// </summary>
		private ObjectDelegateReturnBool m_fnSave;

		public frmPersonAdd()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, ObjectDelegateReturnBool save, string caption)
		{
			m_fnSave = save;
			Text = caption;
			using (SqlConnection connection = global.OpenConnection())
			{
				ctlName1.InitWithOpenConnection(global, connection);
			}
			ShowDialog(owner);
		}

		public string Title { get { return ctlName1.Title; } }
		public string First { get { return ctlName1.First; } }
		public string Middle { get { return ctlName1.Middle; } }
		public string Last { get { return ctlName1.Last; } }
		public string Suffix { get { return ctlName1.Suffix; } }
		public string Credentials { get { return ctlName1.Credentials; } }

		private void btnOK_Click(object sender, EventArgs e)
		{
			// A first or a last name alone is enough; text of only spaces counts as empty.
			if (First.Trim().Length == 0 && Last.Trim().Length == 0)
			{
				StandardMsgs.Warn(this, "Type the person's name.", "No Name");
				return;
			}
			if (!m_fnSave(this))
				return;
			DialogResult = DialogResult.OK;
			Close();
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
			this.ctlName1 = new GarriTia.ctlName();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlName1
			// 
			this.ctlName1.Location = new System.Drawing.Point(8, 8);
			this.ctlName1.Name = "ctlName1";
			this.ctlName1.Size = new System.Drawing.Size(264, 144);
			this.ctlName1.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(72, 160);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(176, 160);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmPersonAdd
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(280, 192);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlName1, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPersonAdd";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Person";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
