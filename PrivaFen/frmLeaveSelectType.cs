/*
 * Lists every type of leave in a list box and returns the one chosen. ShowDialog opens its own
 * connection from the connection string and preselects the type whose ID matches. When no type
 * matches, it falls back to the first entry.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// Picks a type of leave. SelectedType keeps the starting type unless OK closes the dialog.
	/// </summary>
	public class frmLeaveSelectType : System.Windows.Forms.Form
	{
		private LeaveTypeX m_oSelected;
		private System.Windows.Forms.ListBox lstTypes;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmLeaveSelectType()
		{
			InitializeComponent();
		}

		public LeaveTypeX SelectedType
		{
			get { return m_oSelected; }
		}

		public void ShowDialog(IWin32Window owner, string connectionString, int typeID)
		{
			using (SqlConnection openConnection = new SqlConnection(connectionString))
			{
				openConnection.Open();
				foreach (LeaveTypeSelect type in LeaveTypes.List(openConnection))
				{
					int index = lstTypes.Items.Add(type);
					if (type.TypeID == typeID)
					{
						lstTypes.SelectedIndex = index;
						m_oSelected = type;
					}
				}
			}
			// When no type matched typeID, the first type is selected instead, so SelectedType is
			// null only when the list is empty.
			if (m_oSelected == null && lstTypes.Items.Count > 0)
			{
				lstTypes.SelectedIndex = 0;
				m_oSelected = (LeaveTypeX)lstTypes.Items[0];
			}
			// After Cancel, or with nothing selected, SelectedType keeps the preselected type.
			if (ShowDialog(owner) == DialogResult.OK && lstTypes.SelectedItem != null)
				m_oSelected = (LeaveTypeX)lstTypes.SelectedItem;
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
			this.lstTypes = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstTypes
			// 
			this.lstTypes.Location = new System.Drawing.Point(8, 8);
			this.lstTypes.Name = "lstTypes";
			this.lstTypes.Size = new System.Drawing.Size(232, 186);
			this.lstTypes.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(40, 204);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(144, 204);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmLeaveSelectType
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(248, 236);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.lstTypes});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveSelectType";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Type of Leave";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
