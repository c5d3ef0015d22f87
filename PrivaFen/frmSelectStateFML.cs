/*
 * Lists the states that EmployeeLeaves.ListStateFML returns and hands back the chosen key through
 * StateID. Either OK or a double-click on an item closes the dialog with OK.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;
using WellaRia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Picks the state whose family and medical leave is added as a type of leave.
	/// </summary>
	public class frmSelectStateFML : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox lstStates;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmSelectStateFML()
		{
			InitializeComponent();
		}

		public int StateID
		{
			// Read this only after OK. With nothing selected the cast gives null and reading Key
			// throws.
			get { return ((IListItem)lstStates.SelectedItem).Key; }
		}

		public void ShowDialog(IWin32Window owner, string connectionString)
		{
			using (SqlConnection openConnection = new SqlConnection(connectionString))
			{
				openConnection.Open();
				foreach (IListItem state in EmployeeLeaves.ListStateFML(openConnection))
					lstStates.Items.Add(state);
			}
			// The list shows each item's Text property.
			lstStates.DisplayMember = "Text";
			if (lstStates.Items.Count > 0)
				lstStates.SelectedIndex = 0;
			// With no states, OK stays disabled, so only Cancel can close the dialog and StateID
			// is never needed.
			btnOK.Enabled = lstStates.Items.Count > 0;
			ShowDialog(owner);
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
			this.label1 = new System.Windows.Forms.Label();
			this.lstStates = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(264, 16);
			this.label1.Text = "Add the family and medical leave of this &state:";
			// 
			// lstStates
			// 
			this.lstStates.Location = new System.Drawing.Point(8, 28);
			this.lstStates.Name = "lstStates";
			this.lstStates.Size = new System.Drawing.Size(264, 212);
			this.lstStates.TabIndex = 0;
			this.lstStates.DoubleClick += new System.EventHandler(this.lstStates_DoubleClick);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(72, 248);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(176, 248);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmSelectStateFML
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(280, 280);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.lstStates,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSelectStateFML";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "State Family and Medical Leave";
			this.ResumeLayout(false);

		}
		#endregion

		private void lstStates_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click while nothing is selected does nothing.
			if (lstStates.SelectedItem != null)
				DialogResult = DialogResult.OK;
		}
	}
}
