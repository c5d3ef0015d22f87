/*
 * Confirms the deletion of a leave type that entries still use, and lets the user choose what
 * happens to those entries. The three-argument ShowDialog must be the entry point, because it
 * stores the connection string and type ID that btnDelete_Click later reads. It fills the label
 * with the type's name and fills the combo with every other type, then shows the form modally.
 * btnDelete_Click passes LeaveTypes.Delete either the chosen replacement type ID or an empty
 * NullableInt.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Deletes a type of leave that entries still use: the entries move to the type chosen here,
	/// or are deleted with it when none is chosen. Deleted tells the caller the type is gone.
	/// </summary>
	public class frmLeaveTypeDelete : System.Windows.Forms.Form
	{
		public bool Deleted = false;
		private string m_sConnectionString;
		private int m_iTypeID;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radMove;
		private System.Windows.Forms.ComboBox cboTypes;
		private System.Windows.Forms.RadioButton radDelete;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmLeaveTypeDelete()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, string connectionString, int typeID)
		{
			m_sConnectionString = connectionString;
			m_iTypeID = typeID;
			using (SqlConnection openConnection = new SqlConnection(connectionString))
			{
				openConnection.Open();
				label1.Text = "Leave entries still use " + LeaveTypes.GetNameFromTypeID(openConnection, typeID) + ".";
				foreach (LeaveTypeSelect type in LeaveTypes.List(openConnection))
				{
					// The type being deleted is left out, so entries can never be moved onto it.
					if (type.TypeID != typeID)
						cboTypes.Items.Add(type);
				}
			}
			// With no other type there is nowhere to move the entries, so deleting them is the
			// only choice left.
			if (cboTypes.Items.Count > 0)
				cboTypes.SelectedIndex = 0;
			else
			{
				radMove.Enabled = false;
				radDelete.Checked = true;
			}
			// radMove_CheckedChanged fires only when the check changes, so this line sets the
			// combo's starting state to match.
			cboTypes.Enabled = radMove.Checked;
			ShowDialog(owner);
		}

		private void radMove_CheckedChanged(object sender, System.EventArgs e)
		{
			cboTypes.Enabled = radMove.Checked;
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// An unset NullableInt tells Delete to remove the entries along with the type.
			NullableInt newTypeID = new NullableInt();
			if (radMove.Checked)
				newTypeID.ID = ((LeaveTypeX)cboTypes.SelectedItem).TypeID;
			using (SqlConnection openConnection = new SqlConnection(m_sConnectionString))
			{
				openConnection.Open();
				LeaveTypes.Delete(openConnection, m_iTypeID, newTypeID);
			}
			// Deleted is set only after Delete returns; if Delete throws, it stays false and the
			// form stays open.
			Deleted = true;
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
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.radMove = new System.Windows.Forms.RadioButton();
			this.cboTypes = new System.Windows.Forms.ComboBox();
			this.radDelete = new System.Windows.Forms.RadioButton();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(336, 32);
			// 
			// radMove
			// 
			this.radMove.Checked = true;
			this.radMove.Location = new System.Drawing.Point(8, 44);
			this.radMove.Name = "radMove";
			this.radMove.Size = new System.Drawing.Size(128, 20);
			this.radMove.TabIndex = 0;
			this.radMove.TabStop = true;
			this.radMove.Text = "&Move them to";
			this.radMove.CheckedChanged += new System.EventHandler(this.radMove_CheckedChanged);
			// 
			// cboTypes
			// 
			this.cboTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTypes.Location = new System.Drawing.Point(144, 44);
			this.cboTypes.Name = "cboTypes";
			this.cboTypes.Size = new System.Drawing.Size(200, 21);
			this.cboTypes.TabIndex = 1;
			// 
			// radDelete
			// 
			this.radDelete.Location = new System.Drawing.Point(8, 72);
			this.radDelete.Name = "radDelete";
			this.radDelete.Size = new System.Drawing.Size(336, 20);
			this.radDelete.TabIndex = 2;
			this.radDelete.Text = "&Delete them with the type of leave";
			// 
			// btnDelete
			// 
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDelete.Location = new System.Drawing.Point(144, 104);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.Text = "De&lete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(248, 104);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmLeaveTypeDelete
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(352, 136);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnDelete,
																		  this.radDelete,
																		  this.cboTypes,
																		  this.radMove,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveTypeDelete";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Delete Type of Leave";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
