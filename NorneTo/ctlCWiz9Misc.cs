/*
 * A wizard page with a panel of buttons, each of which opens a modal setup form for one area such
 * as certifications, reviews, unions, equipment or checklists. Init stores the shared global
 * object. Each click handler later hands either that object or its connection string to its form,
 * so Init must run before any button is clicked. Requery enables buttons from a set of feature
 * flags and hides the disabled ones. It then lays out the visible buttons top to bottom inside the
 * panel and starts a second column when the first one fills.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NorneTo
{
	/// <summary>
	/// Summary description for ctlCWiz9Misc.
	/// </summary>
	public partial class ctlCWiz9Misc : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCertifications;
		private System.Windows.Forms.Button btnReviewRatings;
		private System.Windows.Forms.Button btnReviewTypes;
		private System.Windows.Forms.Button btnSuccessionStages;
		private System.Windows.Forms.Button btnChecklist;
		private System.Windows.Forms.Button btnSkills;
		private System.Windows.Forms.Button btnTests;
		private System.Windows.Forms.Button btnCourses;
		private System.Windows.Forms.Button btnUnions;
		private System.Windows.Forms.Button btnEquipment;
		/// <summary>
		/// Shared application object kept from Init; it stays null until Init is called.
		/// </summary>
		private QuaroTo.Global m_oGlobal;
		private System.Windows.Forms.Button btnLicenses;
		private System.Windows.Forms.Button btnNewHire;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlCWiz9Misc()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		public void Init(QuaroTo.Global global)
		{
			this.m_oGlobal = global;
		}
		/// <summary>
		/// Several buttons follow one flag. Licenses, Courses and Tests go with Certifications, and
		/// Review Ratings goes with ReviewTypes, so clearing one flag removes the whole group.
		/// Checklist and New Hire are not touched here and keep their current Enabled state.
		/// </summary>
		public void Requery(WellaRia.FeatureEnum features)
		{
			this.btnCertifications.Enabled = (features & WellaRia.FeatureEnum.Certifications) != 0;
			this.btnReviewTypes.Enabled = (features & WellaRia.FeatureEnum.ReviewTypes) != 0;
			this.btnSuccessionStages.Enabled = (features & WellaRia.FeatureEnum.SuccessorStages) != 0;
			this.btnUnions.Enabled = (features & WellaRia.FeatureEnum.Unions) != 0;
			this.btnSkills.Enabled = (features & WellaRia.FeatureEnum.Unions) != 0;
			this.btnEquipment.Enabled = (features & WellaRia.FeatureEnum.Equipment) != 0;
			this.btnLicenses.Enabled = (features & WellaRia.FeatureEnum.Certifications) != 0;
			this.btnReviewRatings.Enabled = (features & WellaRia.FeatureEnum.ReviewTypes) != 0;
			this.btnCourses.Enabled = (features & WellaRia.FeatureEnum.Certifications) != 0;
			this.btnTests.Enabled = (features & WellaRia.FeatureEnum.Certifications) != 0;

			// x and y hold the next free spot in the panel. count numbers every button in
			// collection order, hidden ones included, so a button's tab index does not depend on
			// which features are on.
			int x = 0;
			int y = 0;
			int count = 0;

			// button layout within the panel
			foreach (Control c in this.panel1.Controls)
			{
				Button button = c as Button;
				button.TabIndex = count;
				button.Visible = button.Enabled; // disabled buttons are invisible
				if (button.Enabled)
				{
					button.Location = new Point(x, y);
					y+= button.Height + 8;

					// Once the next slot's top passes the panel's bottom edge, the next enabled
					// button starts a new column at the top. For example, with 24-pixel buttons in
					// a 90-pixel panel, buttons land at y 0, 32 and 64. y then becomes 96, which
					// is over 90, so the fourth button goes to y 0 at x equal to one button width
					// plus 8.
					if (y > this.panel1.Height)
					{
						x = button.Width + 8;
						y = 0;
					}
				}
				count++;
			}
		}
		/// <summary>
		/// Each handler shows its form modally with this control as the owner, and the using block
		/// disposes the form as soon as the dialog closes.
		/// </summary>
		private void btnCertifications_Click(object sender, System.EventArgs e)
		{
			using (GarriTia.frmCertifications f = new GarriTia.frmCertifications())
			{
				f.ShowDialog(this, m_oGlobal);
			}
		}
		private void btnLicenses_Click(object sender, System.EventArgs e)
		{
			using (GarriTia.frmLicenses f = new GarriTia.frmLicenses())
			{
				f.ShowDialog(this, m_oGlobal);
			}
		}

		private void btnReviewTypes_Click(object sender, System.EventArgs e)
		{
			using (ObveMex.frmEmployeeReviewTypes f = new ObveMex.frmEmployeeReviewTypes())
			{
				f.ShowDialog(this, m_oGlobal);
			}
		}

		private void btnReviewRatings_Click(object sender, System.EventArgs e)
		{
			using (ObveMex.frmEmployeeReviewRatings f = new ObveMex.frmEmployeeReviewRatings())
			{
				f.ShowDialog(this, m_oGlobal);
			}

		}

		private void btnSuccessionStages_Click(object sender, System.EventArgs e)
		{
			using (ObveMex.frmEmployeeSuccessorStages f = new ObveMex.frmEmployeeSuccessorStages())
			{
				f.ShowDialog(this, m_oGlobal);
			}
		}

		private void btnUnions_Click(object sender, System.EventArgs e)
		{
			using (GarriTia.frmUnions f = new GarriTia.frmUnions())
			{
				f.ShowDialog(this, m_oGlobal);
			}
		}

		private void btnSkills_Click(object sender, System.EventArgs e)
		{
			using (GarriTia.frmSkills f = new GarriTia.frmSkills())
			{
				f.ShowDialog(this, m_oGlobal);
			}
		}

		private void btnTests_Click(object sender, System.EventArgs e)
		{
			using (GarriTia.frmTests f = new GarriTia.frmTests())
			{
				f.ShowDialog(this, m_oGlobal);
			}
		}

		private void btnCourses_Click(object sender, System.EventArgs e)
		{
			using (GarriTia.frmTrainings f = new GarriTia.frmTrainings())
			{
				f.ShowDialog(this, m_oGlobal);
			}
		}

		/// <summary>
		/// The two checklist forms receive only the connection string from the global object, not
		/// the object itself.
		/// </summary>
		private void btnChecklist_Click(object sender, System.EventArgs e)
		{
			using (ObveMex.frmChecklistExit f = new ObveMex.frmChecklistExit())
			{
				f.ShowDialog(this, m_oGlobal.ConnectionString);
			}
		}

		private void btnNewHire_Click(object sender, System.EventArgs e)
		{
			using (ObveMex.frmChecklistNewHire f = new ObveMex.frmChecklistNewHire())
			{
				f.ShowDialog(this, m_oGlobal.ConnectionString);
			}
		}

		private void btnEquipment_Click(object sender, System.EventArgs e)
		{
			using (PelreTia.frmEquipments f = new PelreTia.frmEquipments())
			{
				f.ShowDialog(this, m_oGlobal);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
