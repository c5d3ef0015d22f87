/*
 * The intro page of a wizard. Three radio buttons choose what happens next, and a check box
 * controls whether the wizard opens at startup. Init seeds the check box from the company flags,
 * and the host reads Selection and ShowOnStartup when the user moves on.
 */
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace NorneTo
{
	/// <summary>
	/// First page of the company setup wizard: set up the company, try the sample company, or
	/// close; and whether the wizard opens at startup.
	/// </summary>
	public class ctlCWiz0Intro : System.Windows.Forms.UserControl
	{
		private Label label1;
		private GroupBox groupBox1;
		private RadioButton radNewCompany;
		private RadioButton radTrial;
		private RadioButton radClose;
		private CheckBox chkShowOnStartup;

		public ctlCWiz0Intro()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The startup box starts from the company flag; the wizard writes it back when it closes.
		/// </summary>
		public void Init(Global global)
		{
			// Tests only the ShowWizOnStartup bit; all other flags are ignored.
			this.ShowOnStartup = (global.Flags & CompanyFlagEnum.ShowWizOnStartup) != 0;
		}

		public bool ShowOnStartup
		{
			get { return chkShowOnStartup.Checked; }
			set { chkShowOnStartup.Checked = value; }
		}

		public CWizIntroSelectionEnum Selection
		{
			get
			{
				// Close is checked first, then Trial. Anything else, including the default checked
				// option, counts as NewCompany.
				if (radClose.Checked)
					return CWizIntroSelectionEnum.Cancel;
				if (radTrial.Checked)
					return CWizIntroSelectionEnum.Trial;
				return CWizIntroSelectionEnum.NewCompany;
			}
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.groupBox1 = new GroupBox();
			this.radNewCompany = new RadioButton();
			this.radTrial = new RadioButton();
			this.radClose = new RadioButton();
			this.chkShowOnStartup = new CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(560, 48);
			this.label1.Text = "This wizard sets up your company: its organization, employees, leave types, leave plans, benefits and choice lists.";
			this.radNewCompany.Checked = true;
			this.radNewCompany.Location = new System.Drawing.Point(8, 20);
			this.radNewCompany.Name = "radNewCompany";
			this.radNewCompany.Size = new System.Drawing.Size(528, 24);
			this.radNewCompany.TabIndex = 0;
			this.radNewCompany.Text = "Set up my company (the sample records are replaced).";
			this.radTrial.Location = new System.Drawing.Point(8, 48);
			this.radTrial.Name = "radTrial";
			this.radTrial.Size = new System.Drawing.Size(528, 24);
			this.radTrial.TabIndex = 1;
			this.radTrial.Text = "Try the program with the sample employees and example leave records.";
			this.radClose.Location = new System.Drawing.Point(8, 76);
			this.radClose.Name = "radClose";
			this.radClose.Size = new System.Drawing.Size(528, 24);
			this.radClose.TabIndex = 2;
			this.radClose.Text = "Close the wizard.";
			this.groupBox1.Controls.AddRange(new Control[] {this.radNewCompany, this.radTrial, this.radClose});
			this.groupBox1.Location = new System.Drawing.Point(8, 64);
			this.groupBox1.Size = new System.Drawing.Size(560, 112);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Choose one of the options below and click NEXT.";
			this.chkShowOnStartup.Location = new System.Drawing.Point(8, 188);
			this.chkShowOnStartup.Name = "chkShowOnStartup";
			this.chkShowOnStartup.Size = new System.Drawing.Size(400, 24);
			this.chkShowOnStartup.TabIndex = 1;
			this.chkShowOnStartup.Text = "Show this wizard when the program starts";
			this.Controls.AddRange(new Control[] {this.label1, this.groupBox1, this.chkShowOnStartup});
			this.Name = "ctlCWiz0Intro";
			this.Size = new System.Drawing.Size(576, 224);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
