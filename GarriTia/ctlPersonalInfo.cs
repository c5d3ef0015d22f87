/*
 * Combines the personal, license and immigration sub-controls and a military-service group into
 * one panel that loads and returns a WellaRia.PersonExtended. Init fills their lists over one
 * shared connection and lays them out. LoadFields copies a record into the controls, and
 * GetPersonExtended reads them back into a new record. Changes reported by the children come
 * through HandleDirty, which raises DirtyRaised on the first change and pushes the Dirty flag down
 * to the three sub-controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace GarriTia
{
	public class ctlPersonalInfo : System.Windows.Forms.UserControl
	{
		private QuaroTo.Global				m_oGlobal;
		private bool							m_fDirty;

		private System.Windows.Forms.GroupBox		gbMilitaryService;
		private System.Windows.Forms.Panel			pnlMilitary;
		private System.Windows.Forms.CheckBox		chkReserve;
		private SelriVel.ctlSelectBranch		ctlMilitaryBranch;
		private System.Windows.Forms.Label			label2;
		private System.Windows.Forms.Label			lblMilitaryDenied;
		private ctlPersonal							ctlPersonal1;
		private ctlLicense ctlLicense1;
		private ctlImmigration ctlImmigration1;

		public event EventHandler DirtyRaised;

		private System.ComponentModel.Container components = null;

		public ctlPersonalInfo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal		= global;

			// This feature flag is passed to the child controls and also decides whether the
			// military group is shown.
			bool fEculloch	= ((global.Features & WellaRia.FeatureEnum.PersonalInformation) != 0);

			// Population of combo boxes.
			ctlPersonal1.Init(global, fEculloch);
			// One connection serves all three lookups and is closed when the block ends.
			using (SqlConnection connection = global.OpenConnection())
			{
				ctlLicense1.InitWithOpenConnection(connection);
				ctlImmigration1.InitWithOpenConnection(global, connection, fEculloch);
				ctlMilitaryBranch.Requery(connection);
			}

			// The immigration control is sized to its content first so the military group can sit
			// 8 pixels below its bottom; in the same way, the license control is placed under the
			// resized personal control.
			ctlImmigration1.Height		= ctlImmigration1.PreferredHeight;
			gbMilitaryService.Top		= ctlImmigration1.Bottom + 8;
			gbMilitaryService.Visible	= fEculloch;

			ctlPersonal1.Height		= ctlPersonal1.PreferredHeight;
			ctlLicense1.Top			= ctlPersonal1.Bottom + 8;
		}

		/// <summary>
		/// Shared by the children's DirtyRaised events and the branch selector, and by the reserve
		/// check box once LoadFields has run. The event fires only while the flag is clear, and
		/// setting Dirty also marks every child.
		/// </summary>
		public void HandleDirty(object sender, EventArgs e)
		{
			if ( (m_fDirty == false) && (DirtyRaised != null) ) 
			{
				DirtyRaised(this, new EventArgs());
			}

			Dirty = true; 
		}

		public bool Dirty
		{
			get 
			{
				return m_fDirty;
			}
			// Assigning false clears the three sub-controls too; the military controls keep no
			// flag of their own.
			set 
			{
				m_fDirty				= value;
				ctlPersonal1.Dirty		= m_fDirty;
				ctlLicense1.Dirty		= m_fDirty ;
				ctlImmigration1.Dirty	= m_fDirty;
			}
		}

		/// <summary>
		/// Each flag is tested with a bitwise mask, so a value holding both Read and Write enables
		/// both paths. Without Write the military group is disabled; without Read its panel is
		/// hidden and the denied label is shown instead.
		/// </summary>
		public void SetPermission(WelleFen.ReadWriteEnum personalPermission)
		{
			bool fRead			= ((personalPermission & WelleFen.ReadWriteEnum.Read)
								== WelleFen.ReadWriteEnum.Read);
			bool fWrite			= ((personalPermission & WelleFen.ReadWriteEnum.Write)
								== WelleFen.ReadWriteEnum.Write);

			ctlPersonal1.SetPermission(personalPermission);
			ctlLicense1.SetPermission(personalPermission);
			ctlImmigration1.SetPermission(personalPermission);

			gbMilitaryService.Enabled	= fWrite;
			lblMilitaryDenied.Visible	= (fRead == false);
			pnlMilitary.Visible			= fRead;
		}

		public void LoadFields(WellaRia.PersonExtended personX)
		{
			ctlPersonal1.DOBIsNull		= personX.DOB.IsNull;
			// When DOB is null only the null flag changes, and the control keeps whatever date it
			// held before.
			if (personX.DOB.IsNull == false)
			{
				ctlPersonal1.DOB		= personX.DOB.Date;
			}
			ctlPersonal1.SSN			= personX.SSN;
			ctlPersonal1.RaceID			= personX.RaceID;
			ctlPersonal1.MaritalStatusID = personX.MaritalStatusID;
			ctlPersonal1.Dependants		= personX.Dependents;
			ctlPersonal1.Spouse			= personX.Spouse;
			ctlPersonal1.Children		= personX.Children;
			ctlPersonal1.Smoker			= personX.Smoker;
			ctlPersonal1.Disabled		= personX.Disabled;

			ctlLicense1.Class			= personX.DriverLicenseClass;
			ctlLicense1.LicenseNumber	= personX.DriverLicense;
			ctlLicense1.State			= personX.DriverLicenseState;
			ctlLicense1.LicenseExpires	= personX.DriverLicenseExpires;
			ctlLicense1.InsuranceExpires = personX.InsuranceExpires;
			ctlLicense1.CDL				= personX.CommercialDriverLicense;

			ctlImmigration1.I9StatusID	= personX.I9StatusID;
			ctlImmigration1.RenewI9Status = personX.RenewI9Status;
			ctlImmigration1.Visa		= personX.Visa;
			ctlImmigration1.VisaStatusID = personX.VisaStatusID;
			ctlImmigration1.VisaExpires	= personX.VisaExpires;
			ctlImmigration1.Country		= personX.CountryOfCitizenship;		
			ctlImmigration1.Passport		= personX.Passport;
			ctlImmigration1.PassportExpires = personX.PassportExpires;

			ctlMilitaryBranch.SelectedBranchID	= personX.MilitaryBranchID;

			// The handler is detached while Checked is set so that loading does not mark the form
			// dirty. Delegates compare by target and method, so removing and then adding keeps one
			// subscription over repeated loads; before the first load, the check box raises
			// nothing.
			EventHandler eh		= new EventHandler(HandleDirty);
			chkReserve.CheckedChanged -= eh;
			chkReserve.Checked		= personX.Reserves;
			chkReserve.CheckedChanged += eh;
		}

		public WellaRia.PersonExtended GetPersonExtended()
		{
			WellaRia.PersonExtended personX = new WellaRia.PersonExtended();
			personX.Children			= ctlPersonal1.Children;
			personX.CommercialDriverLicense	= ctlLicense1.CDL;
			personX.CountryOfCitizenship	= ctlImmigration1.Country;
			personX.Dependents			= ctlPersonal1.Dependants;
			personX.Disabled			= ctlPersonal1.Disabled;
			// The null flag and the date are combined again so that an empty DOB comes back as
			// null.
			personX.DOB					= new WelleFen.NullableDate(
				ctlPersonal1.DOBIsNull, ctlPersonal1.DOB);
			personX.DriverLicense		= ctlLicense1.LicenseNumber;
			personX.DriverLicenseExpires= ctlLicense1.LicenseExpires;
			personX.DriverLicenseState	= ctlLicense1.State;
			personX.I9StatusID			= ctlImmigration1.I9StatusID;
			personX.InsuranceExpires	= ctlLicense1.InsuranceExpires;
			personX.MaritalStatusID		= ctlPersonal1.MaritalStatusID;
			personX.Passport			= ctlImmigration1.Passport;
			personX.PassportExpires		= ctlImmigration1.PassportExpires;
			personX.RaceID				= ctlPersonal1.RaceID;
			personX.RenewI9Status		= ctlImmigration1.RenewI9Status;
			personX.Smoker				= ctlPersonal1.Smoker;
			personX.Spouse				= ctlPersonal1.Spouse;
			personX.SSN					= ctlPersonal1.SSN;
			personX.Visa				= ctlImmigration1.Visa;
			personX.VisaStatusID		= ctlImmigration1.VisaStatusID;
			personX.VisaExpires			= ctlImmigration1.VisaExpires;

			personX.MilitaryBranchID	= ctlMilitaryBranch.SelectedBranchID;
			personX.Reserves			= chkReserve.Checked;
			personX.DriverLicenseClass	= ctlLicense1.Class;

			return personX;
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbMilitaryService = new System.Windows.Forms.GroupBox();
			this.pnlMilitary = new System.Windows.Forms.Panel();
			this.chkReserve = new System.Windows.Forms.CheckBox();
			this.ctlMilitaryBranch = new SelriVel.ctlSelectBranch();
			this.label2 = new System.Windows.Forms.Label();
			this.lblMilitaryDenied = new System.Windows.Forms.Label();
			this.ctlPersonal1 = new GarriTia.ctlPersonal();
			this.ctlLicense1 = new GarriTia.ctlLicense();
			this.ctlImmigration1 = new GarriTia.ctlImmigration();
			this.gbMilitaryService.SuspendLayout();
			this.pnlMilitary.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbMilitaryService
			// 
			this.gbMilitaryService.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.pnlMilitary,
																							this.lblMilitaryDenied});
			this.gbMilitaryService.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.gbMilitaryService.Location = new System.Drawing.Point(296, 232);
			this.gbMilitaryService.Name = "gbMilitaryService";
			this.gbMilitaryService.Size = new System.Drawing.Size(336, 72);
			this.gbMilitaryService.TabIndex = 48;
			this.gbMilitaryService.TabStop = false;
			this.gbMilitaryService.Text = "Current Military Service";
			// 
			// pnlMilitary
			// 
			this.pnlMilitary.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.chkReserve,
																					  this.ctlMilitaryBranch,
																					  this.label2});
			this.pnlMilitary.Location = new System.Drawing.Point(8, 24);
			this.pnlMilitary.Name = "pnlMilitary";
			this.pnlMilitary.Size = new System.Drawing.Size(296, 40);
			this.pnlMilitary.TabIndex = 8;
			// 
			// chkReserve
			// 
			this.chkReserve.Location = new System.Drawing.Point(120, 24);
			this.chkReserve.Name = "chkReserve";
			this.chkReserve.Size = new System.Drawing.Size(88, 16);
			this.chkReserve.TabIndex = 6;
			this.chkReserve.Text = "Reserves";
			// 
			// ctlMilitaryBranch
			// 
			this.ctlMilitaryBranch.Location = new System.Drawing.Point(120, 0);
			this.ctlMilitaryBranch.Name = "ctlMilitaryBranch";
			this.ctlMilitaryBranch.Size = new System.Drawing.Size(178, 21);
			this.ctlMilitaryBranch.TabIndex = 4;
			this.ctlMilitaryBranch.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 21);
			this.label2.TabIndex = 5;
			this.label2.Text = "Branch of Service";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMilitaryDenied
			// 
			this.lblMilitaryDenied.Location = new System.Drawing.Point(16, 24);
			this.lblMilitaryDenied.Name = "lblMilitaryDenied";
			this.lblMilitaryDenied.TabIndex = 7;
			this.lblMilitaryDenied.Text = "Permission Denied";
			this.lblMilitaryDenied.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ctlPersonal1
			// 
			this.ctlPersonal1.Children = "";
			this.ctlPersonal1.Dependants = 0;
			this.ctlPersonal1.Disabled = false;
			this.ctlPersonal1.DOB = new System.DateTime(2003, 12, 9, 0, 0, 0, 0);
			this.ctlPersonal1.DOBIsNull = false;
			this.ctlPersonal1.MaritalStatusID = 0;
			this.ctlPersonal1.Name = "ctlPersonal1";
			this.ctlPersonal1.RaceID = 0;
			this.ctlPersonal1.Size = new System.Drawing.Size(288, 200);
			this.ctlPersonal1.Smoker = false;
			this.ctlPersonal1.Spouse = "";
			this.ctlPersonal1.SSN = "";
			this.ctlPersonal1.TabIndex = 45;
			this.ctlPersonal1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlLicense1
			// 
			this.ctlLicense1.CDL = false;
			this.ctlLicense1.Class = "";
			this.ctlLicense1.LicenseNumber = "";
			this.ctlLicense1.Location = new System.Drawing.Point(0, 208);
			this.ctlLicense1.Name = "ctlLicense1";
			this.ctlLicense1.Size = new System.Drawing.Size(288, 152);
			this.ctlLicense1.State = "";
			this.ctlLicense1.TabIndex = 47;
			this.ctlLicense1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlImmigration1
			// 
			this.ctlImmigration1.Country = "";
			this.ctlImmigration1.I9StatusID = 0;
			this.ctlImmigration1.Location = new System.Drawing.Point(296, 0);
			this.ctlImmigration1.Name = "ctlImmigration1";
			this.ctlImmigration1.Passport = "";
			this.ctlImmigration1.Size = new System.Drawing.Size(336, 224);
			this.ctlImmigration1.TabIndex = 46;
			this.ctlImmigration1.Visa = "";
			this.ctlImmigration1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlPersonalInfo
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																 this.gbMilitaryService,
																																 this.ctlPersonal1,
																																 this.ctlLicense1,
																																 this.ctlImmigration1});
			this.Name = "ctlPersonalInfo";
			this.Size = new System.Drawing.Size(632, 360);
			this.gbMilitaryService.ResumeLayout(false);
			this.pnlMilitary.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
