/*
 * Shows ten buttons, each opening a modal editor for one employee lookup list, such as skills,
 * unions or equipment. Init only copies its arguments into fields. Each click handler then builds
 * a new editor form and calls its ShowDialog with this control as owner and the stored connection.
 * Most handlers also pass the matching sync object, taken from the shared set that Init stored.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using TorreRix;
using GarriTia;
using ObveMex;
using PelreTia;

namespace NorneTo
{
	/// <summary>
	/// Wizard page of buttons that each open a modal editor for one lookup list.
	/// </summary>
	public class ctlCWiz6 : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Every editor opened from this page uses this connection; a later Init replaces it, so
		/// later clicks use the newest one.
		/// </summary>
		private System.Data.SqlClient.SqlConnection m_oConnection;

		public ctlCWiz6()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only stores references; every button handler relies on these, so Init must run before
		/// any button is clicked.
		/// </summary>
		public void Init(System.Data.SqlClient.SqlConnection closedConnection, 
			TorreRix.RequerySyncs syncs, TorreRix.UserSettings userSettings, string currency)
		{
			m_oConnection = closedConnection;
			m_oSyncs = syncs;
			m_oUserSettings = userSettings;
			m_tCurrency = currency;
		}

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
		/// <summary>
		/// Holds one sync object per list, and each handler reads the property that matches its
		/// editor, e.g. btnUnions reads UnionSync and btnCourses reads TrainingSync.
		/// </summary>
		private TorreRix.RequerySyncs m_oSyncs;
		private TorreRix.UserSettings m_oUserSettings;
		private System.Windows.Forms.Button btnEquipment;
		/// <summary>
		/// Only the equipment handler reads this field and m_oUserSettings.
		/// </summary>
		private string m_tCurrency;

		private void btnCertifications_Click(object sender, System.EventArgs e)
		{
			// A new form instance is built on every click rather than kept and reused.
			frmCertifications oForm = new frmCertifications();
			// The sync object is passed so edits here can reach other views that list
			// certifications.
			oForm.ShowDialog( this, m_oConnection, m_oSyncs.CertificationSync);
		}

		private void btnReviewTypes_Click(object sender, System.EventArgs e)
		{
			frmEmployeeReviewTypes oForm = new frmEmployeeReviewTypes();
			// Review types, review ratings and the termination checklist get no sync object, only
			// the connection.
			oForm.ShowDialog( this, m_oConnection);
		}

		private void btnReviewRatings_Click(object sender, System.EventArgs e)
		{
			frmEmployeeReviewRatings oForm = new frmEmployeeReviewRatings();
			oForm.ShowDialog( this, m_oConnection);
		}

		private void btnSuccessionStages_Click(object sender, System.EventArgs e)
		{
			frmEmployeeSuccessorStages oForm = new frmEmployeeSuccessorStages();
			oForm.ShowDialog( this, m_oConnection, m_oSyncs.StagesSync);
		}

		private void btnUnions_Click(object sender, System.EventArgs e)
		{
			frmUnions oForm = new frmUnions();
			oForm.ShowDialog( this, m_oConnection, m_oSyncs.UnionSync);
		}

		private void btnSkills_Click(object sender, System.EventArgs e)
		{
			frmSkills oForm = new frmSkills();
			oForm.ShowDialog( this, m_oConnection, m_oSyncs.SkillSync);
		}

		private void btnTests_Click(object sender, System.EventArgs e)
		{
			frmTests oForm = new frmTests();
			oForm.ShowDialog( this, m_oConnection, m_oSyncs.TestSync);
		}

		private void btnCourses_Click(object sender, System.EventArgs e)
		{
			frmTrainings oForm = new frmTrainings();
			oForm.ShowDialog( this, m_oConnection, m_oSyncs.TrainingSync);
		}

		private void btnChecklist_Click(object sender, System.EventArgs e)
		{
			frmChecklistExit oForm = new frmChecklistExit();
			oForm.ShowDialog( this, m_oConnection);
		}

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

		/// <summary>
		/// The buttons sit in two columns at x 0 and x 200, in rows 32 pixels apart from y 48 to y
		/// 176. TabIndex does not follow screen position: Employee Review Ratings, in the third
		/// row, has 1, while Employee Review Types, in the second row, has 2.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCertifications = new System.Windows.Forms.Button();
			this.btnReviewRatings = new System.Windows.Forms.Button();
			this.btnReviewTypes = new System.Windows.Forms.Button();
			this.btnSuccessionStages = new System.Windows.Forms.Button();
			this.btnChecklist = new System.Windows.Forms.Button();
			this.btnSkills = new System.Windows.Forms.Button();
			this.btnTests = new System.Windows.Forms.Button();
			this.btnCourses = new System.Windows.Forms.Button();
			this.btnUnions = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.btnEquipment = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnCertifications
			// 
			this.btnCertifications.Location = new System.Drawing.Point(0, 48);
			this.btnCertifications.Name = "btnCertifications";
			this.btnCertifications.Size = new System.Drawing.Size(192, 24);
			this.btnCertifications.TabIndex = 0;
			this.btnCertifications.Text = "Certifications...";
			this.btnCertifications.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCertifications.Click += new System.EventHandler(this.btnCertifications_Click);
			// 
			// btnReviewRatings
			// 
			this.btnReviewRatings.Location = new System.Drawing.Point(0, 112);
			this.btnReviewRatings.Name = "btnReviewRatings";
			this.btnReviewRatings.Size = new System.Drawing.Size(192, 24);
			this.btnReviewRatings.TabIndex = 1;
			this.btnReviewRatings.Text = "Employee Review Rating Choices...";
			this.btnReviewRatings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnReviewRatings.Click += new System.EventHandler(this.btnReviewRatings_Click);
			// 
			// btnReviewTypes
			// 
			this.btnReviewTypes.Location = new System.Drawing.Point(0, 80);
			this.btnReviewTypes.Name = "btnReviewTypes";
			this.btnReviewTypes.Size = new System.Drawing.Size(192, 24);
			this.btnReviewTypes.TabIndex = 2;
			this.btnReviewTypes.Text = "Employee Review Types...";
			this.btnReviewTypes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnReviewTypes.Click += new System.EventHandler(this.btnReviewTypes_Click);
			// 
			// btnSuccessionStages
			// 
			this.btnSuccessionStages.Location = new System.Drawing.Point(0, 144);
			this.btnSuccessionStages.Name = "btnSuccessionStages";
			this.btnSuccessionStages.Size = new System.Drawing.Size(192, 24);
			this.btnSuccessionStages.TabIndex = 3;
			this.btnSuccessionStages.Text = "Employee Succession Stages...";
			this.btnSuccessionStages.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSuccessionStages.Click += new System.EventHandler(this.btnSuccessionStages_Click);
			// 
			// btnChecklist
			// 
			this.btnChecklist.Location = new System.Drawing.Point(200, 144);
			this.btnChecklist.Name = "btnChecklist";
			this.btnChecklist.Size = new System.Drawing.Size(192, 24);
			this.btnChecklist.TabIndex = 4;
			this.btnChecklist.Text = "Termination Checklist...";
			this.btnChecklist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnChecklist.Click += new System.EventHandler(this.btnChecklist_Click);
			// 
			// btnSkills
			// 
			this.btnSkills.Location = new System.Drawing.Point(200, 48);
			this.btnSkills.Name = "btnSkills";
			this.btnSkills.Size = new System.Drawing.Size(192, 24);
			this.btnSkills.TabIndex = 5;
			this.btnSkills.Text = "Skill Choices...";
			this.btnSkills.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSkills.Click += new System.EventHandler(this.btnSkills_Click);
			// 
			// btnTests
			// 
			this.btnTests.Location = new System.Drawing.Point(200, 80);
			this.btnTests.Name = "btnTests";
			this.btnTests.Size = new System.Drawing.Size(192, 24);
			this.btnTests.TabIndex = 6;
			this.btnTests.Text = "Test Choices...";
			this.btnTests.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnTests.Click += new System.EventHandler(this.btnTests_Click);
			// 
			// btnCourses
			// 
			this.btnCourses.Location = new System.Drawing.Point(200, 112);
			this.btnCourses.Name = "btnCourses";
			this.btnCourses.Size = new System.Drawing.Size(192, 24);
			this.btnCourses.TabIndex = 7;
			this.btnCourses.Text = "Training Courses...";
			this.btnCourses.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCourses.Click += new System.EventHandler(this.btnCourses_Click);
			// 
			// btnUnions
			// 
			this.btnUnions.Location = new System.Drawing.Point(0, 176);
			this.btnUnions.Name = "btnUnions";
			this.btnUnions.Size = new System.Drawing.Size(192, 24);
			this.btnUnions.TabIndex = 8;
			this.btnUnions.Text = "Unions...";
			this.btnUnions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnUnions.Click += new System.EventHandler(this.btnUnions_Click);
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(480, 32);
			this.label1.TabIndex = 9;
			this.label1.Text = "You can track a variety of information about employees. Click the buttons below" +
				" to edit the available choices for that information.";
			// 
			// btnEquipment
			// 
			this.btnEquipment.Location = new System.Drawing.Point(200, 176);
			this.btnEquipment.Name = "btnEquipment";
			this.btnEquipment.Size = new System.Drawing.Size(192, 24);
			this.btnEquipment.TabIndex = 11;
			this.btnEquipment.Text = "Equipment...";
			this.btnEquipment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnEquipment.Click += new System.EventHandler(this.btnEquipment_Click);

			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnEquipment,
																		  this.label1,
																		  this.btnUnions,
																		  this.btnCourses,
																		  this.btnTests,
																		  this.btnSkills,
																		  this.btnChecklist,
																		  this.btnSuccessionStages,
																		  this.btnReviewTypes,
																		  this.btnReviewRatings,
																		  this.btnCertifications});
			this.Name = "ctlCWiz6";
			this.Size = new System.Drawing.Size(480, 200);
			this.ResumeLayout(false);

		}


		/// <summary>
		/// Equipment is the one editor that also needs currency and user settings, so Init must
		/// receive them first.
		/// </summary>
		private void btnEquipment_Click(object sender, System.EventArgs e)
		{
			// This call takes its arguments in a different order from the other editors: owner,
			// connection, currency, user settings, then the sync.
			frmEquipments oForm = new frmEquipments();
			// m_oSyncs must be non-null here, as in every handler that reads a sync.
			oForm.ShowDialog( this, m_oConnection, m_tCurrency, m_oUserSettings, m_oSyncs.EquipmentSync);
		}
	}
}
