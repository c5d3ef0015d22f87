using System.Windows.Forms;
using PrisaTia;
using QuaroTo;

namespace GarriTia
{
	/// <summary>
	/// Edits the skill choices in its own ctlSkills, which takes the place of the base dialog's
	/// grid, so OK and closing save it as in every list dialog.
	/// </summary>
	public class frmSkills : frmListItems
	{
		private ctlSkills ctlSkills1;
		private System.ComponentModel.IContainer components = null;

		public frmSkills()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Other screens that list these choices reload only when something was written.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlSkills1.Init(global.ConnectionString);
			ShowDialog(owner);
			if (Changed)
				global.Syncs.SkillSync.Requery();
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
			this.ctlSkills1 = new ctlSkills();
			this.SuspendLayout();
			this.Controls.Remove(this.ctlGrid);
			this.ctlGrid.Dispose();
			// 
			// ctlSkills1
			// 
			this.ctlSkills1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlSkills1.Location = new System.Drawing.Point(8, 8);
			this.ctlSkills1.Name = "ctlSkills1";
			this.ctlSkills1.Size = new System.Drawing.Size(456, 264);
			this.ctlSkills1.TabIndex = 0;
			this.ctlGrid = this.ctlSkills1;
			// 
			// frmSkills
			// 
			this.Controls.Add(this.ctlSkills1);
			this.Name = "frmSkills";
			this.Text = "Skill Choices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
