/*
 * Shows the leave approval types grid in a dialog. After the dialog closes, leave screens are told
 * to requery if the grid reports a change. OK saves only when the grid has unsaved edits and then
 * accepts them.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// Types of leave approval: hosts the ctlLeaveApprovalTypes grid. OK saves the grid; Cancel drops the edits.
	/// </summary>
	public class frmLeaveApprovalTypes : System.Windows.Forms.Form
	{
		private PrivaFen.ctlLeaveApprovalTypes ctlTypes;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmLeaveApprovalTypes()
		{
			InitializeComponent();
		}
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Leave screens are requeried only when a save changed the approval types.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			// The grid receives the Global before it is loaded.
			ctlTypes.Init(global);
			ctlTypes.Requery();
			base.ShowDialog(owner);
			// This is read after ShowDialog returns, so it reflects any save made while the dialog
			// was open.
			if (ctlTypes.Changed)
				global.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.ApprovalTypesChanged);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (ctlTypes.Dirty)
			{
				ctlTypes.Save();
				ctlTypes.AcceptChanges();
			}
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
		/// btnCancel is added to Controls apart from the others. It closes the dialog through its
		/// DialogResult and never reaches the save in btnOK_Click.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlTypes = new PrivaFen.ctlLeaveApprovalTypes();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlTypes
			// 
			this.ctlTypes.Location = new System.Drawing.Point(8, 8);
			this.ctlTypes.Name = "ctlTypes";
			this.ctlTypes.Size = new System.Drawing.Size(448, 296);
			this.ctlTypes.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(360, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmLeaveApprovalTypes
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(464, 344);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlTypes});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveApprovalTypes";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Types of Leave Approval";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(256, 312);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			this.Controls.Add(this.btnCancel);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
