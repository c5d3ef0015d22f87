/*
 * Lets the user name a compensation start event and mark whether it is a hire, then inserts or
 * updates it. The caller opens the form through ShowDialogForInsert or ShowDialogForUpdate, and
 * each keeps the Global used later for connections. The update path also loads the record, fills
 * the controls and remembers its ID. btnOK_Click checks the name, builds a new record from the
 * controls and uses that ID to choose between insert and update.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// Adds or edits one event that starts an employee's compensation, and whether it marks a hire.
	/// Saved tells the caller that the event was written.
	/// </summary>
	public class frmEmployeeCompensationEventStart : System.Windows.Forms.Form
	{
		public bool Saved = false;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// The value -1 means insert. ShowDialogForUpdate stores the real ID, and btnOK_Click
		/// updates whenever the ID is 0 or more.
		/// </summary>
		private int m_iEventID = -1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtEvent;
		private System.Windows.Forms.CheckBox chkFlag;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmEmployeeCompensationEventStart()
		{
			InitializeComponent();
		}

		public void ShowDialogForInsert(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;
			Text = "Add Compensation Start Event";
			ShowDialog(owner);
		}

		public void ShowDialogForUpdate(IWin32Window owner, QuaroTo.Global global, int eventID)
		{
			m_oGlobal = global;
			EmployeeCompensationEventStartSelect item;
			using (SqlConnection openConnection = global.OpenConnection())
				item = EmployeeCompensationEventStarts.Select(openConnection, eventID);
			m_iEventID = eventID;
			txtEvent.Text = item.Event;
			// The check box shows only the Hire bit of the loaded flags.
			chkFlag.Checked = (item.Flags & EmployeeCompensationEventStartFlagEnum.Hire) != 0;
			Text = "Edit Compensation Start Event";
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Returning without setting DialogResult keeps the dialog open so the user can correct
			// the name.
			if (txtEvent.Text.Trim().Length == 0)
			{
				StandardMsgs.Inform(this, "Enter a name for the event.", "Event Required");
				txtEvent.Focus();
				return;
			}
			EmployeeCompensationEventStart item = new EmployeeCompensationEventStart();
			item.Event = txtEvent.Text.Trim();
			// Flags are rebuilt from the check box alone: Hire when checked, otherwise 0.
			item.Flags = chkFlag.Checked ? EmployeeCompensationEventStartFlagEnum.Hire : 0;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				if (m_iEventID < 0)
					item.Insert(openConnection);
				else
					item.Update(openConnection, m_iEventID);
			}
			// Saved is set only after the write returns, so an exception from Insert or Update
			// leaves it false.
			Saved = true;
			DialogResult = DialogResult.OK;
		}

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
		/// Builds a fixed-size dialog. OK is the accept button and is wired to btnOK_Click, while
		/// Cancel closes the dialog through its DialogResult and writes nothing.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtEvent = new System.Windows.Forms.TextBox();
			this.chkFlag = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.Text = "&Event";
			// 
			// txtEvent
			// 
			this.txtEvent.Location = new System.Drawing.Point(72, 8);
			this.txtEvent.MaxLength = 50;
			this.txtEvent.Name = "txtEvent";
			this.txtEvent.Size = new System.Drawing.Size(232, 20);
			this.txtEvent.TabIndex = 0;
			// 
			// chkFlag
			// 
			this.chkFlag.Location = new System.Drawing.Point(72, 36);
			this.chkFlag.Name = "chkFlag";
			this.chkFlag.Size = new System.Drawing.Size(232, 20);
			this.chkFlag.TabIndex = 1;
			this.chkFlag.Text = "&Hire (starts employment)";
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(104, 68);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(208, 68);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmEmployeeCompensationEventStart
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(312, 100);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.chkFlag,
																		  this.txtEvent,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmployeeCompensationEventStart";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Compensation Start Event";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
