using System.Windows.Forms;

namespace NorneTo
{
	public partial class ctlCWiz9Misc
	{
		/// <summary>
		/// The last wizard page: one button per choice list the company may fill in. Requery hides
		/// the buttons of features the company does not use and stacks the others in panel1.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.label2 = new Label();
			this.pictureBox1 = new PictureBox();
			this.panel1 = new Panel();
			this.btnCertifications = new Button();
			this.btnLicenses = new Button();
			this.btnCourses = new Button();
			this.btnTests = new Button();
			this.btnReviewTypes = new Button();
			this.btnReviewRatings = new Button();
			this.btnSuccessionStages = new Button();
			this.btnUnions = new Button();
			this.btnSkills = new Button();
			this.btnChecklist = new Button();
			this.btnNewHire = new Button();
			this.btnEquipment = new Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(560, 32);
			this.label1.Text = "Fill in the choice lists your company uses. You can change them later from the Company menu.";
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Size = new System.Drawing.Size(560, 16);
			this.label2.Text = "Click FINISH when you are done.";
			this.pictureBox1.Location = new System.Drawing.Point(448, 72);
			this.pictureBox1.Size = new System.Drawing.Size(120, 120);
			this.pictureBox1.TabStop = false;
			Button[] buttons = {this.btnCertifications, this.btnLicenses, this.btnCourses, this.btnTests,
				this.btnReviewTypes, this.btnReviewRatings, this.btnSuccessionStages, this.btnUnions,
				this.btnSkills, this.btnChecklist, this.btnNewHire, this.btnEquipment};
			string[] texts = {"Certifications...", "Licenses...", "Training Courses...", "Tests...",
				"Review Types...", "Review Ratings...", "Succession Stages...", "Unions...",
				"Skills...", "Exit Checklist...", "New Hire Checklist...", "Equipment..."};
			System.EventHandler[] handlers = {this.btnCertifications_Click, this.btnLicenses_Click,
				this.btnCourses_Click, this.btnTests_Click, this.btnReviewTypes_Click,
				this.btnReviewRatings_Click, this.btnSuccessionStages_Click, this.btnUnions_Click,
				this.btnSkills_Click, this.btnChecklist_Click, this.btnNewHire_Click, this.btnEquipment_Click};
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Size = new System.Drawing.Size(160, 24);
				buttons[i].Text = texts[i];
				buttons[i].Click += handlers[i];
			}
			this.panel1.Controls.AddRange(buttons);
			this.panel1.Location = new System.Drawing.Point(8, 72);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(400, 216);
			this.panel1.TabIndex = 0;
			this.Controls.AddRange(new Control[] {this.label1, this.label2, this.pictureBox1, this.panel1});
			this.Name = "ctlCWiz9Misc";
			this.Size = new System.Drawing.Size(576, 296);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
