/*
 * Lets the user choose one of several existing people or choose to add a new one. The three
 * buttons set the dialog result, and PersonID gives the key of the selected person.
 */
using System;
using System.Windows.Forms;
using WellaRia;

namespace GarriTia
{
	/// <summary>
	/// Shown when people with the new person's name already exist. Yes uses the chosen existing
	/// person (PersonID), No adds a new person anyway, Cancel adds nobody.
	/// </summary>
	public class frmPersonDuplicate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblQuestion;
		private System.Windows.Forms.ListBox lstPeople;
		private System.Windows.Forms.Button btnUse;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmPersonDuplicate()
		{
			InitializeComponent();
		}

		public void ShowDialog(PersonListItem[] persons)
		{
			lstPeople.Items.Clear();
			foreach (PersonListItem person in persons)
				lstPeople.Items.Add(person);
			// The first entry is preselected so PersonID has an item; persons must hold at least
			// one entry.
			lstPeople.SelectedIndex = 0;
			ShowDialog();
		}

		public int PersonID
		{
			// The cast holds because ShowDialog adds only PersonListItem objects.
			get { return ((PersonListItem)lstPeople.SelectedItem).Key; }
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
			this.lblQuestion = new System.Windows.Forms.Label();
			this.lstPeople = new System.Windows.Forms.ListBox();
			this.btnUse = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblQuestion
			// 
			this.lblQuestion.Location = new System.Drawing.Point(8, 8);
			this.lblQuestion.Name = "lblQuestion";
			this.lblQuestion.Size = new System.Drawing.Size(376, 32);
			this.lblQuestion.Text = "People with this name are already on file. Use the chosen person, or add a new one?";
			// 
			// lstPeople
			// 
			this.lstPeople.Location = new System.Drawing.Point(8, 40);
			this.lstPeople.Name = "lstPeople";
			this.lstPeople.Size = new System.Drawing.Size(376, 121);
			this.lstPeople.TabIndex = 0;
			// 
			// btnUse
			// 
			this.btnUse.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnUse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUse.Location = new System.Drawing.Point(80, 168);
			this.btnUse.Name = "btnUse";
			this.btnUse.Size = new System.Drawing.Size(96, 24);
			this.btnUse.TabIndex = 1;
			this.btnUse.Text = "&Use Chosen";
			// 
			// btnNew
			// 
			this.btnNew.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNew.Location = new System.Drawing.Point(184, 168);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(96, 24);
			this.btnNew.TabIndex = 2;
			this.btnNew.Text = "&Add New";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(288, 168);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmPersonDuplicate
			// 
			this.AcceptButton = this.btnUse;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 200);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblQuestion, this.lstPeople, this.btnUse, this.btnNew, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPersonDuplicate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Person Already on File";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
