/*
 * Shows a checkbox per feature flag and converts between the checks and a FeatureEnum bit set.
 * s_eFeatures and s_sFeatures are parallel, so item i of the list stands for flag s_eFeatures[i].
 * The setter checks items from the bits, and the getter rebuilds the bits from the checks,
 * starting from the last value set.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// The features the company uses (company settings' Features tab and the setup wizard).
	/// Feature bits that are not listed here keep their value. CheckedChanged is raised for the
	/// user's clicks only.
	/// </summary>
	public class ctlCustom : System.Windows.Forms.UserControl
	{
		private CheckedListBox lstFeatures;
		/// <summary>
		/// The last value set, kept so the getter can return bits that have no list item unchanged.
		/// </summary>
		private FeatureEnum m_eFeatures;
		private bool m_fLoading;

		private static readonly FeatureEnum[] s_eFeatures = {FeatureEnum.Leave, FeatureEnum.Timecards,
			FeatureEnum.Benefits, FeatureEnum.PositionControl, FeatureEnum.EducationTraining,
			FeatureEnum.ReviewsCommunication, FeatureEnum.SkillsUnions, FeatureEnum.Succession,
			FeatureEnum.EmergencyContacts, FeatureEnum.PersonalInformation, FeatureEnum.Equipment,
			FeatureEnum.USFeatures, FeatureEnum.Tardiness, FeatureEnum.Portraits, FeatureEnum.Projects,
			FeatureEnum.BenefitsInvoicing, FeatureEnum.COBRA, FeatureEnum.Expenses};
		private static readonly string[] s_sFeatures = {"Leave", "Timecards", "Benefits",
			"Positions and compensation", "Education and training", "Reviews and communication",
			"Skills and unions", "Succession", "Emergency contacts", "Personal information", "Equipment",
			"U.S. features", "Tardiness", "Portraits", "Projects", "Benefit invoicing", "COBRA", "Expenses"};

		public event EventHandler CheckedChanged;

		public ctlCustom()
		{
			InitializeComponent();
			lstFeatures.Items.AddRange(s_sFeatures);
		}

		/// <summary>Shows the features stored for the company.</summary>
		public void Init(SqlConnection openConnection)
		{
			this.Features = Company.GetFeatures(openConnection);
		}

		public FeatureEnum Features
		{
			get
			{
				// Example: a bit outside s_eFeatures that was set stays set here, while each
				// listed flag is set or cleared from its item's check.
				FeatureEnum features = m_eFeatures;
				for (int i = 0; i < s_eFeatures.Length; i++)
				{
					if (lstFeatures.GetItemChecked(i))
						features |= s_eFeatures[i];
					else
						features &= ~s_eFeatures[i];
				}
				return features;
			}
			set
			{
				m_eFeatures = value;
				m_fLoading = true;
				for (int i = 0; i < s_eFeatures.Length; i++)
					lstFeatures.SetItemChecked(i, (value & s_eFeatures[i]) != 0);
				m_fLoading = false;
			}
		}

		private void lstFeatures_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the check state changes, so a handler that reads Features at
			// this point still sees the old state of the clicked item.
			if (!m_fLoading && CheckedChanged != null)
				CheckedChanged(this, EventArgs.Empty);
		}

		private void InitializeComponent()
		{
			this.lstFeatures = new CheckedListBox();
			this.SuspendLayout();
			this.lstFeatures.CheckOnClick = true;
			this.lstFeatures.Dock = DockStyle.Fill;
			this.lstFeatures.Name = "lstFeatures";
			this.lstFeatures.TabIndex = 0;
			this.lstFeatures.ItemCheck += new ItemCheckEventHandler(this.lstFeatures_ItemCheck);
			this.Controls.Add(this.lstFeatures);
			this.Name = "ctlCustom";
			this.Size = new System.Drawing.Size(272, 304);
			this.ResumeLayout(false);
		}
	}
}
