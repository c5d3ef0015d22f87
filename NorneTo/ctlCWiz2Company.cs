/*
 * A wizard page that loads company settings from the shared Global object into child controls and
 * local fields, lets the user change currency, timecard rounding and tour-of-duty options through
 * modal dialogs, and writes everything back in one transaction. Init must run before any button
 * handler or Save, because they all rely on the Global it stores. Requery decides whether the
 * rounding button and the company ID panel are shown, and Save writes the IDs only when that panel
 * was shown. After a successful commit Save copies the new settings into Global and, if the
 * division label changed, updates the label table and requeries user fields. A half-second timer
 * runs only while the page is visible and keeps the Divisions button caption in step with the
 * division label typed in the child control.
 */
namespace NorneTo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using System.Data;
	using WelleFen;
	using WellaRia;
	using QuaroTo;
	using SelriVel;
	using PrisaTia;
	using ApexOrgCtls;
	using PelreTia;
	using PrivaFen;
	using ObveMex;
	using ZaldeZo;

	/// <summary>
	/// Summary description for ctlCWiz2Company.
	/// </summary>
	public class ctlCWiz2Company : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set by Init; the dialogs and Save read it, and Save copies the saved settings back into
		/// its CompanySettings.
		/// </summary>
		private Global m_oGlobal;
		private ctlCom ctlCom1;
		private Button btnRounding;

		/// <summary>
		/// Working copies loaded by Init, replaced by the dialogs when the user clicks OK, and
		/// written by Save.
		/// </summary>
		public string Currency;
		public int TimecardRounding;
		public TimecardRoundingEnum TimecardAttributes;
		public TODOptionEnum TODOptionEnum;
		private Button btnDepartments;
		private Button btnDivisions;
		private Button btnCurrency;
		private Button btnLocations;
		private ctlCompanyYears ctlYears;
		private LinkLabel lnkTipClass;
		private Timer timer1;
		private Button btnTour;
		private ctlCompIDs ctlCompIDs1;
		/// <summary>
		/// The last showIDs value passed to Requery; Save updates the company IDs only when it is
		/// true.
		/// </summary>
		private bool m_fShowIDs;
		/// <summary>
		/// Working copy of the tour-of-duty option, passed by ref so the dialog can overwrite it.
		/// </summary>
		private TODOptionEnum TODOption;

		public ctlCWiz2Company()
		{
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;

			// variables
			this.Currency              = global.CompanySettings.Currency;
			this.TimecardRounding      = global.CompanySettings.TimecardRoundingSeconds;
			this.TimecardAttributes    = global.CompanySettings.TimecardFlags;
			this.TODOption = global.CompanySettings.TODOption;

			// children
			ctlCom1.Init(global);
			this.ctlYears.FiscalDay          = global.CompanySettings.FiscalYearStartDay;
			this.ctlYears.FiscalMonth        = global.CompanySettings.FiscalYearStartMonth;
			this.ctlYears.AdministrativeDay  = global.CompanySettings.AdminYearStartDay;
			this.ctlYears.AdministrativeMonth= global.CompanySettings.AdminYearStartMonth;
			this.ctlYears.OperationalDay     = global.CompanySettings.OpYearStartDay;
			this.ctlYears.OperationalMonth   = global.CompanySettings.OpYearStartMonth;

			CompanyIDs oCompanyIDs;
			// The connection is only used to read the IDs and is disposed as soon as they are
			// read.
			using (SqlConnection oConn = m_oGlobal.OpenConnection() ) 
			{
				oCompanyIDs = CompanyIDs.Select(oConn);
			}
			this.ctlCompIDs1.DUNS = oCompanyIDs.DUNS;
			this.ctlCompIDs1.EEOCompany = oCompanyIDs.EEOCompany;
			this.ctlCompIDs1.EmployerID = oCompanyIDs.EmployerID;
			this.ctlCompIDs1.NAICS = oCompanyIDs.NAICS;
			this.ctlCompIDs1.SIC = oCompanyIDs.SIC;
		}
		/// <summary>
		/// Stores showIDs so that Save writes only the IDs the user could actually see and edit.
		/// </summary>
		public void Requery(bool showIDs, bool showTimeCardRounding)
		{
			this.btnRounding.Visible = showTimeCardRounding;

			this.ctlCompIDs1.Visible = showIDs;
			m_fShowIDs               = showIDs;
		}

		#region Child form events
		private void btnDepartments_Click(object sender, System.EventArgs e)
		{
			using (frmDepartments frm = new frmDepartments())
			{
				frm.ShowDialog(this, m_oGlobal);
			}
		}

		private void btnDivisions_Click(object sender, System.EventArgs e)
		{
			using (frmDivisions frm = new frmDivisions())
			{
				frm.ShowDialog(this, m_oGlobal);
			}
		}
		private void btnCurrency_Click(object sender, System.EventArgs e)
		{
			using (frmCurrency frm = new frmCurrency())
			{
				frm.ShowDialog(this, this.Currency);
				// A cancelled dialog leaves the current Currency unchanged.
				if (frm.DialogResult == DialogResult.OK)
				{
					this.Currency = frm.Currency;
				}
			}
		}

		private void btnTour_Click(object sender, System.EventArgs e)
		{
			// The shift option in the tour-of-duty dialog is enabled only when the payroll period
			// selected on this page maps to PeriodEnum.Semimonthly.
			PeriodEnum payrollPeriodEnum = Periods.GetPeriodEnumFromPayrollPeriodID(this.ctlCom1.PayrollPeriodID);
			// For example, a payroll period ID that maps to PeriodEnum.Semimonthly gives true; any
			// other period disables the shift option.
			bool fShiftOptionEnabled = (payrollPeriodEnum == PeriodEnum.Semimonthly);
			frmTODOption.ShowDialog(this,
				this.m_oGlobal.ConnectionString,
				fShiftOptionEnabled,
				ref this.TODOption);
		}

		private void btnRounding_Click(object sender, System.EventArgs e)
		{
			using (frmTimecardRounding frmTimecardRounding1 = new frmTimecardRounding())
			{
				frmTimecardRounding1.ShowDialog(this, this.TimecardAttributes, this.TimecardRounding);
				if (frmTimecardRounding1.DialogResult == DialogResult.OK)
				{
					// Both working values are overwritten only on OK; after a cancel they keep
					// their earlier values.
					frmTimecardRounding1.GetValues(out this.TimecardAttributes, out this.TimecardRounding);
				}
			}
		}

		/// <summary>
		/// openConnection must already be open, because BeginTransaction is called on it directly.
		/// </summary>
		public void Save(SqlConnection openConnection)
		{
			// variables
			NullableInt oFirstDayOfWeek = this.ctlCom1.FirstDayOfWeek;
			CompanySettings oCompanySettings = new CompanySettings();
			oCompanySettings.FirstWeekDayIsNull    = oFirstDayOfWeek.IsNull;
			// When the child reports no first weekday, FirstWeekDay is left at its default and
			// only the null flag is saved.
			if (!oCompanySettings.FirstWeekDayIsNull)
				oCompanySettings.FirstWeekDay          = (DayOfWeek)oFirstDayOfWeek.ID;
			oCompanySettings.Company                = this.ctlCom1.Company;
			oCompanySettings.Currency               = this.Currency;
			oCompanySettings.DivisionLabel          = this.ctlCom1.DivisionLabel;
			oCompanySettings.HeadquartersID         = this.ctlCom1.HeadquartersID;
			oCompanySettings.PayrollPeriodID        = this.ctlCom1.PayrollPeriodID;
			oCompanySettings.BenefitPremiumPeriodID = this.ctlCom1.BenefitPremiumPeriodID;
			oCompanySettings.TimecardRoundingSeconds= this.TimecardRounding;
			oCompanySettings.TimecardFlags          = this.TimecardAttributes;
			oCompanySettings.FiscalYearStartDay     = this.ctlYears.FiscalDay;
			oCompanySettings.FiscalYearStartMonth   = this.ctlYears.FiscalMonth;
			oCompanySettings.AdminYearStartDay      = this.ctlYears.AdministrativeDay;
			oCompanySettings.AdminYearStartMonth    = this.ctlYears.AdministrativeMonth;
			oCompanySettings.OpYearStartDay         = this.ctlYears.OperationalDay;
			oCompanySettings.OpYearStartMonth       = this.ctlYears.OperationalMonth;
			oCompanySettings.TODOption = this.TODOption;
			oCompanySettings.ProjectLabel = "Project";

			// continue
			SqlTransaction oTran = openConnection.BeginTransaction();
			try
			{
				oCompanySettings.Update(oTran);
				if (m_fShowIDs) 
				{
					CompanyIDs oCompanyIDs = new CompanyIDs();
					oCompanyIDs.DUNS = this.ctlCompIDs1.DUNS;
					oCompanyIDs.EEOCompany = this.ctlCompIDs1.EEOCompany;
					oCompanyIDs.EmployerID = this.ctlCompIDs1.EmployerID;
					oCompanyIDs.NAICS = this.ctlCompIDs1.NAICS;
					oCompanyIDs.SIC = this.ctlCompIDs1.SIC;
					oCompanyIDs.Update(oTran);
				}
				oTran.Commit();
			}
			catch 
			{
				// The inner catch keeps a failing rollback from hiding the original exception,
				// which is rethrown unchanged.
				try {oTran.Rollback();} catch {}
				throw;
			}

			// This comparison must run before CopyTo, which overwrites the division label held in
			// Global.
			bool fDivisionLabelChanged = oCompanySettings.DivisionLabel != m_oGlobal.CompanySettings.DivisionLabel;
			
			// FirstWeekDay is passed by ref, so this call can replace it before the settings are
			// copied into Global.
			Company.GetFirstDayOfWeek(openConnection, ref oCompanySettings.FirstWeekDay);
			oCompanySettings.CopyTo(m_oGlobal.CompanySettings);

			if (fDivisionLabelChanged)
			{
				// The label table and the user fields are updated only when the division label
				// actually changed.
				m_oGlobal.LabelHash[PeopleFieldEnum.DivisionId] = m_oGlobal.CompanySettings.DivisionLabel;
				m_oGlobal.Syncs.UserFieldsSync.Requery(UserFieldEnum.Division, RequeryUserFieldReasonEnum.LabelChanged);
			}

		}

		#endregion

		#region Event Handlers

		private void btnLocations_Click(object sender, System.EventArgs e)
		{
			// The warning is shown before the locations dialog opens, every time the button is
			// clicked.
			StandardMsgs.Inform(
				this, 
				"You may not be able to delete locations now because sample employee records are associated with them. You can delete locations later by clicking Company > Locations.", 
				"About Deleting Locations");
			using (frmLocations frmLocations1 = new frmLocations())
			{
				frmLocations1.ShowDialog(null, this.m_oGlobal);
			}
		}
		private void lnkTipClass_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			StandardMsgs.Inform(this, ApexHelp.TipOrgClass, "About Secondary Org Class");
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			RefreshDivisionsLabel();
		}

		private void ctlCWiz2Company_VisibleChanged(object sender, System.EventArgs e)
		{
			// The timer is turned off while the page is hidden, so the caption refresh runs only
			// while the page can be seen.
			this.timer1.Enabled = this.Visible;
		}
		
		private void RefreshDivisionsLabel()
		{
			// The leading & makes the first letter the access key; if MakePlural returns
			// "Regions", the caption becomes "&Regions...".
			this.btnDivisions.Text = "&" + StringUtilities.MakePlural(this.ctlCom1.DivisionLabel) + "...";
		}

		#endregion

		#region Dispose method & Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ctlCom1 = new PelreTia.ctlCom();
			this.btnRounding = new System.Windows.Forms.Button();
			this.btnDepartments = new System.Windows.Forms.Button();
			this.btnDivisions = new System.Windows.Forms.Button();
			this.btnCurrency = new System.Windows.Forms.Button();
			this.ctlCompIDs1 = new PelreTia.ctlCompIDs();
			this.ctlYears = new PelreTia.ctlCompanyYears();
			this.btnLocations = new System.Windows.Forms.Button();
			this.lnkTipClass = new System.Windows.Forms.LinkLabel();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.btnTour = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlCom1
			// 
			this.ctlCom1.Location = new System.Drawing.Point(16, 0);
			this.ctlCom1.Name = "ctlCom1";
			this.ctlCom1.Size = new System.Drawing.Size(312, 144);
			this.ctlCom1.TabIndex = 0;
			// 
			// btnRounding
			// 
			this.btnRounding.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRounding.Location = new System.Drawing.Point(248, 144);
			this.btnRounding.Name = "btnRounding";
			this.btnRounding.Size = new System.Drawing.Size(72, 64);
			this.btnRounding.TabIndex = 44;
			this.btnRounding.Text = "&Timecard Rounding...";
			this.btnRounding.Click += new System.EventHandler(this.btnRounding_Click);
			// 
			// btnDepartments
			// 
			this.btnDepartments.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDepartments.Location = new System.Drawing.Point(328, 216);
			this.btnDepartments.Name = "btnDepartments";
			this.btnDepartments.Size = new System.Drawing.Size(96, 24);
			this.btnDepartments.TabIndex = 48;
			this.btnDepartments.Text = "De&partments...";
			this.btnDepartments.Click += new System.EventHandler(this.btnDepartments_Click);
			// 
			// btnDivisions
			// 
			this.btnDivisions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDivisions.Location = new System.Drawing.Point(328, 184);
			this.btnDivisions.Name = "btnDivisions";
			this.btnDivisions.Size = new System.Drawing.Size(96, 24);
			this.btnDivisions.TabIndex = 46;
			this.btnDivisions.Text = "&Divisions...";
			this.btnDivisions.Click += new System.EventHandler(this.btnDivisions_Click);
			// 
			// btnCurrency
			// 
			this.btnCurrency.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCurrency.Location = new System.Drawing.Point(328, 152);
			this.btnCurrency.Name = "btnCurrency";
			this.btnCurrency.Size = new System.Drawing.Size(96, 24);
			this.btnCurrency.TabIndex = 45;
			this.btnCurrency.Text = "&Currency...";
			this.btnCurrency.Click += new System.EventHandler(this.btnCurrency_Click);
			// 
			// ctlCompIDs1
			// 
			this.ctlCompIDs1.DUNS = "";
			this.ctlCompIDs1.EEOCompany = "";
			this.ctlCompIDs1.EmployerID = "";
			this.ctlCompIDs1.Location = new System.Drawing.Point(16, 216);
			this.ctlCompIDs1.NAICS = "";
			this.ctlCompIDs1.Name = "ctlCompIDs1";
			this.ctlCompIDs1.SIC = "";
			this.ctlCompIDs1.Size = new System.Drawing.Size(312, 120);
			this.ctlCompIDs1.TabIndex = 10;
			// 
			// ctlYears
			// 
			this.ctlYears.AdministrativeDay = ((System.Byte)(1));
			this.ctlYears.AdministrativeMonth = ((System.Byte)(1));
			this.ctlYears.FiscalDay = ((System.Byte)(1));
			this.ctlYears.FiscalMonth = ((System.Byte)(1));
			this.ctlYears.Location = new System.Drawing.Point(8, 144);
			this.ctlYears.Name = "ctlYears";
			this.ctlYears.OperationalDay = ((System.Byte)(1));
			this.ctlYears.OperationalMonth = ((System.Byte)(1));
			this.ctlYears.Size = new System.Drawing.Size(240, 72);
			this.ctlYears.TabIndex = 5;
			// 
			// btnLocations
			// 
			this.btnLocations.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLocations.Location = new System.Drawing.Point(328, 24);
			this.btnLocations.Name = "btnLocations";
			this.btnLocations.Size = new System.Drawing.Size(96, 24);
			this.btnLocations.TabIndex = 40;
			this.btnLocations.Text = "&Locations...";
			this.btnLocations.Click += new System.EventHandler(this.btnLocations_Click);
			// 
			// lnkTipClass
			// 
			this.lnkTipClass.Location = new System.Drawing.Point(328, 48);
			this.lnkTipClass.Name = "lnkTipClass";
			this.lnkTipClass.Size = new System.Drawing.Size(120, 23);
			this.lnkTipClass.TabIndex = 42;
			this.lnkTipClass.TabStop = true;
			this.lnkTipClass.Text = "What is \"Org Class\"?";
			this.lnkTipClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkTipClass.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTipClass_LinkClicked);
			// 
			// timer1
			// 
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// btnTour
			// 
			this.btnTour.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnTour.Location = new System.Drawing.Point(328, 72);
			this.btnTour.Name = "btnTour";
			this.btnTour.Size = new System.Drawing.Size(96, 24);
			this.btnTour.TabIndex = 49;
			this.btnTour.Text = "&Tour of Duty...";
			this.btnTour.Click += new System.EventHandler(this.btnTour_Click);
			// 
			// ctlCWiz2Company
			// 
			this.Controls.Add(this.btnTour);
			this.Controls.Add(this.lnkTipClass);
			this.Controls.Add(this.btnLocations);
			this.Controls.Add(this.ctlYears);
			this.Controls.Add(this.btnRounding);
			this.Controls.Add(this.ctlCompIDs1);
			this.Controls.Add(this.ctlCom1);
			this.Controls.Add(this.btnDepartments);
			this.Controls.Add(this.btnDivisions);
			this.Controls.Add(this.btnCurrency);
			this.Name = "ctlCWiz2Company";
			this.Size = new System.Drawing.Size(440, 336);
			this.VisibleChanged += new System.EventHandler(this.ctlCWiz2Company_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
