/*
 * Shows every leave type as a checkbox and reads the checks back as a bit mask. ShowDialog builds
 * a LeaveTypesLabel from the same list and sets Changed after OK. GetTypeMask and GetTypes read
 * the current checks. GetTypes also needs the label that ShowDialog creates, so ShowDialog must
 * run first.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// Checks the types of leave in a mask (each type's ID is one bit). Changed is set when OK
	/// closes the list with another mask than it opened with.
	/// </summary>
	public class frmLeaveTypesSelected : System.Windows.Forms.Form
	{
		public bool Changed = false;
		private LeaveTypesLabel m_oLabel;
		private System.Windows.Forms.CheckedListBox lstTypes;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmLeaveTypesSelected()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int typeMask)
		{
			LeaveTypeSelect[] types;
			using (SqlConnection openConnection = global.OpenConnection())
				types = LeaveTypes.List(openConnection);
			m_oLabel = new LeaveTypesLabel(types);
			foreach (LeaveTypeSelect type in types)
				lstTypes.Items.Add(type, (type.TypeID & typeMask) != 0);
			if (ShowDialog(owner) == DialogResult.OK)
				Changed = GetTypeMask() != typeMask;
		}

		public int GetTypeMask()
		{
			int mask = 0;
			foreach (LeaveTypeX type in lstTypes.CheckedItems)
				mask |= type.TypeID;
			return mask;
		}

		public string GetTypes()
		{
			return m_oLabel.GetLabel(GetTypeMask());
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
		private void InitializeComponent()
		{
			this.lstTypes = new System.Windows.Forms.CheckedListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstTypes
			// 
			this.lstTypes.CheckOnClick = true;
			this.lstTypes.Location = new System.Drawing.Point(8, 8);
			this.lstTypes.Name = "lstTypes";
			this.lstTypes.Size = new System.Drawing.Size(216, 184);
			this.lstTypes.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(24, 200);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(128, 200);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmLeaveTypesSelected
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(232, 232);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.lstTypes});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmLeaveTypesSelected";
			this.ShowInTaskbar = false;
			this.Text = "Types of Leave";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
