using System.Windows.Forms;

namespace InstantHR
{
	public partial class frmPerson
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// The person window: the button strip on top, the tabs below, and the loading panel
		/// that covers them until ResumeShow has filled them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel17 = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.pnlRefreshing = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.lnkCancel = new System.Windows.Forms.LinkLabel();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnPrintProfile = new System.Windows.Forms.Button();
			this.btnFolder = new System.Windows.Forms.Button();
			this.picCopyFolder = new System.Windows.Forms.PictureBox();
			this.picMailMerge = new System.Windows.Forms.PictureBox();
			this.panel5 = new System.Windows.Forms.Panel();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.tpContact = new System.Windows.Forms.TabPage();
			this.tpPersonal = new System.Windows.Forms.TabPage();
			this.tpCompensation = new System.Windows.Forms.TabPage();
			this.tpBenefits = new System.Windows.Forms.TabPage();
			this.tpLeave = new System.Windows.Forms.TabPage();
			this.tpTimecards = new System.Windows.Forms.TabPage();
			this.tpEquipment = new System.Windows.Forms.TabPage();
			this.tpReviews = new System.Windows.Forms.TabPage();
			this.tpExpenses = new System.Windows.Forms.TabPage();
			this.tpOther = new System.Windows.Forms.TabPage();
			this.ctlName1 = new GarriTia.ctlName();
			this.ctlSeniority1 = new ObveMex.ctlSeniority();
			this.ctlOrganization1 = new ctlOrganization2();
			this.pnlSecurity = new System.Windows.Forms.Panel();
			this.ctlSecurityAccount1 = new ApexSecurity.ctlSecurityAccount();
			this.ctlNumber = new ObveMex.ctlEmployeeNumber();
			this.pnlGender = new System.Windows.Forms.Panel();
			this.lblGender = new System.Windows.Forms.Label();
			this.ctlSelectGender1 = new SelriVel.ctlSelectGender();
			this.ctlDOH1 = new ObveMex.ctlDOH();
			this.chkActiveEmployee = new System.Windows.Forms.CheckBox();
			this.btnTerminationInfo = new System.Windows.Forms.Button();
			this.ctlStatusButtons1 = new ObveMex.ctlStatusButtons();
			this.btnPicture = new System.Windows.Forms.Button();
			this.gbTraining = new System.Windows.Forms.GroupBox();
			this.btnDegrees = new System.Windows.Forms.Button();
			this.btnEducationContinuing = new System.Windows.Forms.Button();
			this.btnCertifications = new System.Windows.Forms.Button();
			this.btnTraining = new System.Windows.Forms.Button();
			this.btnTestResults = new System.Windows.Forms.Button();
			this.btnLicensing = new System.Windows.Forms.Button();
			this.btnPreviousEmployers = new System.Windows.Forms.Button();
			this.pnlXtraButtons = new System.Windows.Forms.Panel();
			this.btnEmergencyContacts = new System.Windows.Forms.Button();
			this.btnSkills = new System.Windows.Forms.Button();
			this.btnUnions = new System.Windows.Forms.Button();
			this.btnSuccession = new System.Windows.Forms.Button();
			this.btnTardiness = new System.Windows.Forms.Button();
			this.btnLanguages = new System.Windows.Forms.Button();
			this.ctlStatusButtons2 = new ObveMex.ctlStatusButtons2();
			this.ctlTerminalLink = new SolnoVio.ctlTerminalEmployeeLink();
			this.panel12 = new System.Windows.Forms.Panel();
			this.ctlWorkAddress1 = new GarriTia.ctlWorkAddress();
			this.ctlImportantContact1 = new GarriTia.ctlImportantContact();
			this.ctlImportantPhone1 = new GarriTia.ctlImportantPhone();
			this.panel13 = new System.Windows.Forms.Panel();
			this.ctlHomeAddress1 = new GarriTia.ctlHomeAddress();
			this.ctlHomeContact1 = new GarriTia.ctlHomeContact();
			this.ctlPersonalInfo1 = new GarriTia.ctlPersonalInfo();
			this.btnLanguages2 = new System.Windows.Forms.Button();
			this.ctlCompensations = new ObveMex.ctlEmployeeCompensations2();
			this.panel14 = new System.Windows.Forms.Panel();
			this.ctlEmployeePayroll1 = new ObveMex.ctlEmployeePayroll();
			this.ctlEmployeePayroll3 = new ObveMex.ctlEmployeePayroll2();
			this.tabBenefitInvoices = new System.Windows.Forms.TabControl();
			this.tpElections = new System.Windows.Forms.TabPage();
			this.tpDeductions = new System.Windows.Forms.TabPage();
			this.tpBenefitInvoices = new System.Windows.Forms.TabPage();
			this.tpBenefitPayments = new System.Windows.Forms.TabPage();
			this.ctlBenefits1 = new TalriRex.ctlEmployeeBenefits();
			this.ctlCOBRA1 = new TalriRex.ctlCOBRA();
			this.ctlEmployeeDeductions1 = new TalriRex.ctlEmployeeDeductions();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlTDRPs1 = new TalriRex.ctlEmployeeTDRPs();
			this.chkInvoiceBenefits = new System.Windows.Forms.CheckBox();
			this.chkAdvancePay = new System.Windows.Forms.CheckBox();
			this.lblInvoicesPermissionDenied = new System.Windows.Forms.Label();
			this.ctlBenefitInvoices = new ObteMex.ctlInvoices();
			this.chkNSF = new System.Windows.Forms.CheckBox();
			this.lblPaymentsPermissionDenied = new System.Windows.Forms.Label();
			this.ctlBenefitPayments = new ObteMex.ctlPayments();
			this.ctlLeaveEmployee1 = new ZaldeZo.ctlLeaveEmployee();
			this.ctlTimeCard = new ZaldeZo.ctlTimeEmployee();
			this.ctlProjects = new ApexProjectCtls.ctlProjectAssignmentsEmployee();
			this.lblCheckedOutEquipment = new System.Windows.Forms.Label();
			this.ctlEquipment = new PelreTia.ctlEmployeeEquipment();
			this.label13 = new System.Windows.Forms.Label();
			this.ctlEquipmentOut = new PelreTia.ctlEquipmentsXEmployee();
			this.lblNextReview = new System.Windows.Forms.Label();
			this.dtpNextReview = new PrisaTia.ctlAxDateTimePicker();
			this.pnlNoPermissionReview = new System.Windows.Forms.Panel();
			this.lblNoPermissionReview2 = new System.Windows.Forms.Label();
			this.ctlReviews = new ObveMex.ctlEmployeeReview();
			this.ctlCommunications = new ObveMex.ctlEmployeeCommunications();
			this.ctlExpenses = new ApexExpenseCtls.ctlEmployeeExpenses();
			this.panel15 = new System.Windows.Forms.Panel();
			this.lnkCustom = new System.Windows.Forms.LinkLabel();
			this.ctlCustom = new ApexCustomFieldCtls.ctlPersonCustomFields();
			this.ctlNote2 = new GarriTia.ctlNote();
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.ctlNotes1 = new ApexNoteCtls.ctlNotes();
			this.ctlTasks1 = new ApexActivitiesCtls.ctlTasks();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.tmrShowIfStillLoading = new System.Windows.Forms.Timer(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.pnlRefreshing.SuspendLayout();
			this.panel17.SuspendLayout();
			this.panel5.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.pnlSecurity.SuspendLayout();
			this.pnlGender.SuspendLayout();
			this.gbTraining.SuspendLayout();
			this.pnlXtraButtons.SuspendLayout();
			this.tpContact.SuspendLayout();
			this.panel12.SuspendLayout();
			this.panel13.SuspendLayout();
			this.tpPersonal.SuspendLayout();
			this.tpCompensation.SuspendLayout();
			this.panel14.SuspendLayout();
			this.tpBenefits.SuspendLayout();
			this.tabBenefitInvoices.SuspendLayout();
			this.tpElections.SuspendLayout();
			this.tpDeductions.SuspendLayout();
			this.tpBenefitInvoices.SuspendLayout();
			this.tpBenefitPayments.SuspendLayout();
			this.tpLeave.SuspendLayout();
			this.tpTimecards.SuspendLayout();
			this.tpEquipment.SuspendLayout();
			this.tpReviews.SuspendLayout();
			this.pnlNoPermissionReview.SuspendLayout();
			this.tpExpenses.SuspendLayout();
			this.tpOther.SuspendLayout();
			this.panel15.SuspendLayout();
			this.tabControl2.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel17
			// 
			this.panel17.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnSave, this.btnRefresh, this.btnDelete, this.btnPrintProfile, this.btnFolder, this.picCopyFolder, this.picMailMerge, this.panel5});
			this.panel17.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel17.Name = "panel17";
			this.panel17.Size = new System.Drawing.Size(816, 40);
			this.panel17.TabIndex = 0;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tpGeneral, this.tpContact, this.tpPersonal, this.tpCompensation, this.tpBenefits, this.tpLeave, this.tpTimecards, this.tpEquipment, this.tpReviews, this.tpExpenses, this.tpOther});
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.TabIndex = 1;
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Visible = false;
			// 
			// pnlRefreshing
			// 
			this.pnlRefreshing.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.lnkCancel});
			this.pnlRefreshing.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlRefreshing.Name = "pnlRefreshing";
			this.pnlRefreshing.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(300, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "Loading...";
			// 
			// lnkCancel
			// 
			this.lnkCancel.Location = new System.Drawing.Point(16, 48);
			this.lnkCancel.Name = "lnkCancel";
			this.lnkCancel.Size = new System.Drawing.Size(100, 16);
			this.lnkCancel.TabIndex = 1;
			this.lnkCancel.Text = "Cancel";
			this.lnkCancel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCancel_LinkClicked);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 8);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 0;
			this.btnSave.Text = "&Apply";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(112, 8);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(96, 24);
			this.btnRefresh.TabIndex = 1;
			this.btnRefresh.Text = "&Refresh";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(216, 8);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnPrintProfile
			// 
			this.btnPrintProfile.Location = new System.Drawing.Point(320, 8);
			this.btnPrintProfile.Name = "btnPrintProfile";
			this.btnPrintProfile.Size = new System.Drawing.Size(96, 24);
			this.btnPrintProfile.TabIndex = 3;
			this.btnPrintProfile.Text = "&Print...";
			this.btnPrintProfile.Click += new System.EventHandler(this.btnPrintProfile_Click);
			// 
			// btnFolder
			// 
			this.btnFolder.Location = new System.Drawing.Point(424, 8);
			this.btnFolder.Name = "btnFolder";
			this.btnFolder.Size = new System.Drawing.Size(96, 24);
			this.btnFolder.TabIndex = 4;
			this.btnFolder.Text = "F&older";
			this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
			// 
			// picCopyFolder
			// 
			this.picCopyFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picCopyFolder.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picCopyFolder.Location = new System.Drawing.Point(528, 12);
			this.picCopyFolder.Name = "picCopyFolder";
			this.picCopyFolder.Size = new System.Drawing.Size(16, 16);
			this.picCopyFolder.TabIndex = 5;
			this.picCopyFolder.Click += new System.EventHandler(this.picCopyFolder_Click);
			// 
			// picMailMerge
			// 
			this.picMailMerge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picMailMerge.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picMailMerge.Location = new System.Drawing.Point(552, 12);
			this.picMailMerge.Name = "picMailMerge";
			this.picMailMerge.Size = new System.Drawing.Size(16, 16);
			this.picMailMerge.TabIndex = 6;
			this.picMailMerge.Click += new System.EventHandler(this.picMailMerge_Click);
			// 
			// panel5
			// 
			this.panel5.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnHelp, this.btnClose});
			this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(208, 40);
			this.panel5.TabIndex = 7;
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(0, 8);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(96, 24);
			this.btnHelp.TabIndex = 0;
			this.btnHelp.Text = "&Help";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(104, 8);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlName1, this.ctlSeniority1, this.ctlOrganization1, this.pnlSecurity, this.ctlNumber, this.pnlGender, this.ctlDOH1, this.chkActiveEmployee, this.btnTerminationInfo, this.ctlStatusButtons1, this.btnPicture, this.gbTraining, this.pnlXtraButtons, this.ctlStatusButtons2, this.ctlTerminalLink});
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Size = new System.Drawing.Size(808, 494);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			// 
			// tpContact
			// 
			this.tpContact.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.panel12, this.panel13});
			this.tpContact.Name = "tpContact";
			this.tpContact.Size = new System.Drawing.Size(808, 494);
			this.tpContact.TabIndex = 1;
			this.tpContact.Text = "Contact";
			// 
			// tpPersonal
			// 
			this.tpPersonal.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlPersonalInfo1, this.btnLanguages2});
			this.tpPersonal.Name = "tpPersonal";
			this.tpPersonal.Size = new System.Drawing.Size(808, 494);
			this.tpPersonal.TabIndex = 2;
			this.tpPersonal.Text = "Personal";
			// 
			// tpCompensation
			// 
			this.tpCompensation.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlCompensations, this.panel14});
			this.tpCompensation.Name = "tpCompensation";
			this.tpCompensation.Size = new System.Drawing.Size(808, 494);
			this.tpCompensation.TabIndex = 3;
			this.tpCompensation.Text = "Compensation";
			// 
			// tpBenefits
			// 
			this.tpBenefits.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tabBenefitInvoices});
			this.tpBenefits.Name = "tpBenefits";
			this.tpBenefits.Size = new System.Drawing.Size(808, 494);
			this.tpBenefits.TabIndex = 4;
			this.tpBenefits.Text = "Benefits";
			// 
			// tpLeave
			// 
			this.tpLeave.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlLeaveEmployee1});
			this.tpLeave.Name = "tpLeave";
			this.tpLeave.Size = new System.Drawing.Size(808, 494);
			this.tpLeave.TabIndex = 5;
			this.tpLeave.Text = "Leave";
			this.tpLeave.VisibleChanged += new System.EventHandler(this.tpLeave_VisibleChanged);
			// 
			// tpTimecards
			// 
			this.tpTimecards.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlTimeCard, this.ctlProjects});
			this.tpTimecards.Name = "tpTimecards";
			this.tpTimecards.Size = new System.Drawing.Size(808, 494);
			this.tpTimecards.TabIndex = 6;
			this.tpTimecards.Text = "Timecards";
			// 
			// tpEquipment
			// 
			this.tpEquipment.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblCheckedOutEquipment, this.ctlEquipment, this.label13, this.ctlEquipmentOut});
			this.tpEquipment.Name = "tpEquipment";
			this.tpEquipment.Size = new System.Drawing.Size(808, 494);
			this.tpEquipment.TabIndex = 7;
			this.tpEquipment.Text = "Equipment";
			// 
			// tpReviews
			// 
			this.tpReviews.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblNextReview, this.dtpNextReview, this.pnlNoPermissionReview, this.ctlReviews, this.ctlCommunications});
			this.tpReviews.Name = "tpReviews";
			this.tpReviews.Size = new System.Drawing.Size(808, 494);
			this.tpReviews.TabIndex = 8;
			this.tpReviews.Text = "Reviews";
			// 
			// tpExpenses
			// 
			this.tpExpenses.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlExpenses});
			this.tpExpenses.Name = "tpExpenses";
			this.tpExpenses.Size = new System.Drawing.Size(808, 494);
			this.tpExpenses.TabIndex = 9;
			this.tpExpenses.Text = "Expenses";
			this.tpExpenses.VisibleChanged += new System.EventHandler(this.tpExpenses_VisibleChanged);
			// 
			// tpOther
			// 
			this.tpOther.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.panel15, this.tabControl2});
			this.tpOther.Name = "tpOther";
			this.tpOther.Size = new System.Drawing.Size(808, 494);
			this.tpOther.TabIndex = 10;
			this.tpOther.Text = "Other";
			this.tpOther.VisibleChanged += new System.EventHandler(this.tpOther_VisibleChanged);
			// 
			// ctlName1
			// 
			this.ctlName1.Location = new System.Drawing.Point(8, 8);
			this.ctlName1.Name = "ctlName1";
			this.ctlName1.Size = new System.Drawing.Size(264, 144);
			this.ctlName1.TabIndex = 0;
			this.ctlName1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlSeniority1
			// 
			this.ctlSeniority1.Location = new System.Drawing.Point(8, 156);
			this.ctlSeniority1.Name = "ctlSeniority1";
			this.ctlSeniority1.Size = new System.Drawing.Size(208, 20);
			this.ctlSeniority1.TabIndex = 1;
			this.ctlSeniority1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			this.ctlSeniority1.Leave += new System.EventHandler(this.MaybeFreezeAccrual);
			// 
			// ctlOrganization1
			// 
			this.ctlOrganization1.Location = new System.Drawing.Point(8, 184);
			this.ctlOrganization1.Name = "ctlOrganization1";
			this.ctlOrganization1.Size = new System.Drawing.Size(312, 168);
			this.ctlOrganization1.TabIndex = 2;
			this.ctlOrganization1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			this.ctlOrganization1.PreferredHeightChanged += new System.EventHandler(this.ctlOrganization1_PreferredHeightChanged);
			this.ctlOrganization1.SecondaryOrgListClicked += new System.EventHandler(this.ctlOrganization1_SecondaryOrgListClicked);
			// 
			// pnlSecurity
			// 
			this.pnlSecurity.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlSecurityAccount1});
			this.pnlSecurity.Location = new System.Drawing.Point(8, 368);
			this.pnlSecurity.Name = "pnlSecurity";
			this.pnlSecurity.Size = new System.Drawing.Size(392, 32);
			this.pnlSecurity.TabIndex = 3;
			// 
			// ctlSecurityAccount1
			// 
			this.ctlSecurityAccount1.Location = new System.Drawing.Point(0, 0);
			this.ctlSecurityAccount1.Name = "ctlSecurityAccount1";
			this.ctlSecurityAccount1.Size = new System.Drawing.Size(384, 24);
			this.ctlSecurityAccount1.TabIndex = 0;
			this.ctlSecurityAccount1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlNumber
			// 
			this.ctlNumber.Location = new System.Drawing.Point(336, 8);
			this.ctlNumber.Name = "ctlNumber";
			this.ctlNumber.Size = new System.Drawing.Size(232, 20);
			this.ctlNumber.TabIndex = 4;
			this.ctlNumber.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// pnlGender
			// 
			this.pnlGender.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblGender, this.ctlSelectGender1});
			this.pnlGender.Location = new System.Drawing.Point(336, 36);
			this.pnlGender.Name = "pnlGender";
			this.pnlGender.Size = new System.Drawing.Size(136, 24);
			this.pnlGender.TabIndex = 5;
			// 
			// lblGender
			// 
			this.lblGender.Location = new System.Drawing.Point(0, 0);
			this.lblGender.Name = "lblGender";
			this.lblGender.Size = new System.Drawing.Size(56, 21);
			this.lblGender.TabIndex = 0;
			this.lblGender.Text = "Gender";
			this.lblGender.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlSelectGender1
			// 
			this.ctlSelectGender1.Location = new System.Drawing.Point(56, 0);
			this.ctlSelectGender1.Name = "ctlSelectGender1";
			this.ctlSelectGender1.Size = new System.Drawing.Size(80, 21);
			this.ctlSelectGender1.TabIndex = 1;
			this.ctlSelectGender1.SelectionChangeCommitted += new System.EventHandler(this.HandleDirtyGender);
			// 
			// ctlDOH1
			// 
			this.ctlDOH1.Location = new System.Drawing.Point(336, 64);
			this.ctlDOH1.Name = "ctlDOH1";
			this.ctlDOH1.Size = new System.Drawing.Size(192, 24);
			this.ctlDOH1.TabIndex = 6;
			this.ctlDOH1.LinkClicked += new System.EventHandler(this.ctlDOH1_LinkClicked);
			// 
			// chkActiveEmployee
			// 
			this.chkActiveEmployee.Location = new System.Drawing.Point(664, 8);
			this.chkActiveEmployee.Name = "chkActiveEmployee";
			this.chkActiveEmployee.Size = new System.Drawing.Size(96, 20);
			this.chkActiveEmployee.TabIndex = 7;
			this.chkActiveEmployee.Text = "Active";
			// 
			// btnTerminationInfo
			// 
			this.btnTerminationInfo.Location = new System.Drawing.Point(664, 36);
			this.btnTerminationInfo.Name = "btnTerminationInfo";
			this.btnTerminationInfo.Size = new System.Drawing.Size(96, 24);
			this.btnTerminationInfo.TabIndex = 8;
			this.btnTerminationInfo.Text = "Termination...";
			this.btnTerminationInfo.Click += new System.EventHandler(this.ctlStatusButtons2_ClickedTerminationInfo);
			// 
			// ctlStatusButtons1
			// 
			this.ctlStatusButtons1.Location = new System.Drawing.Point(336, 136);
			this.ctlStatusButtons1.Name = "ctlStatusButtons1";
			this.ctlStatusButtons1.Size = new System.Drawing.Size(200, 24);
			this.ctlStatusButtons1.TabIndex = 9;
			this.ctlStatusButtons1.ClickedFire += new System.EventHandler(this.ctlStatusButtons1_ClickedFire);
			this.ctlStatusButtons1.ClickedHire += new System.EventHandler(this.ctlStatusButtons1_ClickedHire);
			// 
			// btnPicture
			// 
			this.btnPicture.Location = new System.Drawing.Point(336, 168);
			this.btnPicture.Name = "btnPicture";
			this.btnPicture.Size = new System.Drawing.Size(100, 124);
			this.btnPicture.TabIndex = 10;
			this.btnPicture.Text = "";
			this.btnPicture.Click += new System.EventHandler(this.btnPicture_Click);
			// 
			// gbTraining
			// 
			this.gbTraining.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnDegrees, this.btnEducationContinuing, this.btnCertifications, this.btnTraining, this.btnTestResults, this.btnLicensing, this.btnPreviousEmployers});
			this.gbTraining.Location = new System.Drawing.Point(444, 168);
			this.gbTraining.Name = "gbTraining";
			this.gbTraining.Size = new System.Drawing.Size(112, 220);
			this.gbTraining.TabIndex = 11;
			this.gbTraining.Text = "Training";
			// 
			// btnDegrees
			// 
			this.btnDegrees.Location = new System.Drawing.Point(8, 16);
			this.btnDegrees.Name = "btnDegrees";
			this.btnDegrees.Size = new System.Drawing.Size(96, 24);
			this.btnDegrees.TabIndex = 0;
			this.btnDegrees.Text = "Degrees...";
			this.btnDegrees.Click += new System.EventHandler(this.btnDegrees_Click);
			// 
			// btnEducationContinuing
			// 
			this.btnEducationContinuing.Location = new System.Drawing.Point(8, 44);
			this.btnEducationContinuing.Name = "btnEducationContinuing";
			this.btnEducationContinuing.Size = new System.Drawing.Size(96, 24);
			this.btnEducationContinuing.TabIndex = 1;
			this.btnEducationContinuing.Text = "Continuing Ed...";
			this.btnEducationContinuing.Click += new System.EventHandler(this.btnEducationContinuing_Click);
			// 
			// btnCertifications
			// 
			this.btnCertifications.Location = new System.Drawing.Point(8, 72);
			this.btnCertifications.Name = "btnCertifications";
			this.btnCertifications.Size = new System.Drawing.Size(96, 24);
			this.btnCertifications.TabIndex = 2;
			this.btnCertifications.Text = "Certifications...";
			this.btnCertifications.Click += new System.EventHandler(this.btnCertifications_Click);
			// 
			// btnTraining
			// 
			this.btnTraining.Location = new System.Drawing.Point(8, 100);
			this.btnTraining.Name = "btnTraining";
			this.btnTraining.Size = new System.Drawing.Size(96, 24);
			this.btnTraining.TabIndex = 3;
			this.btnTraining.Text = "Training...";
			this.btnTraining.Click += new System.EventHandler(this.btnTraining_Click);
			// 
			// btnTestResults
			// 
			this.btnTestResults.Location = new System.Drawing.Point(8, 128);
			this.btnTestResults.Name = "btnTestResults";
			this.btnTestResults.Size = new System.Drawing.Size(96, 24);
			this.btnTestResults.TabIndex = 4;
			this.btnTestResults.Text = "Test Results...";
			this.btnTestResults.Click += new System.EventHandler(this.btnTestResults_Click);
			// 
			// btnLicensing
			// 
			this.btnLicensing.Location = new System.Drawing.Point(8, 156);
			this.btnLicensing.Name = "btnLicensing";
			this.btnLicensing.Size = new System.Drawing.Size(96, 24);
			this.btnLicensing.TabIndex = 5;
			this.btnLicensing.Text = "Licensing...";
			this.btnLicensing.Click += new System.EventHandler(this.btnLicensing_Click);
			// 
			// btnPreviousEmployers
			// 
			this.btnPreviousEmployers.Location = new System.Drawing.Point(8, 184);
			this.btnPreviousEmployers.Name = "btnPreviousEmployers";
			this.btnPreviousEmployers.Size = new System.Drawing.Size(96, 24);
			this.btnPreviousEmployers.TabIndex = 6;
			this.btnPreviousEmployers.Text = "Prev. Employers...";
			this.btnPreviousEmployers.Click += new System.EventHandler(this.btnPreviousEmployers_Click);
			// 
			// pnlXtraButtons
			// 
			this.pnlXtraButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnEmergencyContacts, this.btnSkills, this.btnUnions, this.btnSuccession, this.btnTardiness, this.btnLanguages});
			this.pnlXtraButtons.Location = new System.Drawing.Point(564, 168);
			this.pnlXtraButtons.Name = "pnlXtraButtons";
			this.pnlXtraButtons.Size = new System.Drawing.Size(200, 104);
			this.pnlXtraButtons.TabIndex = 12;
			// 
			// btnEmergencyContacts
			// 
			this.btnEmergencyContacts.Location = new System.Drawing.Point(0, 0);
			this.btnEmergencyContacts.Name = "btnEmergencyContacts";
			this.btnEmergencyContacts.Size = new System.Drawing.Size(96, 40);
			this.btnEmergencyContacts.TabIndex = 0;
			this.btnEmergencyContacts.Text = "Emergency Contacts...";
			this.btnEmergencyContacts.Click += new System.EventHandler(this.btnEmergencyContacts_Click);
			// 
			// btnSkills
			// 
			this.btnSkills.Location = new System.Drawing.Point(0, 32);
			this.btnSkills.Name = "btnSkills";
			this.btnSkills.Size = new System.Drawing.Size(96, 24);
			this.btnSkills.TabIndex = 1;
			this.btnSkills.Text = "Skills...";
			this.btnSkills.Click += new System.EventHandler(this.btnSkills_Click);
			// 
			// btnUnions
			// 
			this.btnUnions.Location = new System.Drawing.Point(0, 64);
			this.btnUnions.Name = "btnUnions";
			this.btnUnions.Size = new System.Drawing.Size(96, 24);
			this.btnUnions.TabIndex = 2;
			this.btnUnions.Text = "Unions...";
			this.btnUnions.Click += new System.EventHandler(this.btnUnions_Click);
			// 
			// btnSuccession
			// 
			this.btnSuccession.Location = new System.Drawing.Point(104, 0);
			this.btnSuccession.Name = "btnSuccession";
			this.btnSuccession.Size = new System.Drawing.Size(96, 24);
			this.btnSuccession.TabIndex = 3;
			this.btnSuccession.Text = "Succession...";
			this.btnSuccession.Click += new System.EventHandler(this.btnSuccession_Click);
			// 
			// btnTardiness
			// 
			this.btnTardiness.Location = new System.Drawing.Point(104, 32);
			this.btnTardiness.Name = "btnTardiness";
			this.btnTardiness.Size = new System.Drawing.Size(96, 24);
			this.btnTardiness.TabIndex = 4;
			this.btnTardiness.Text = "Occurrences...";
			this.btnTardiness.Click += new System.EventHandler(this.btnTardiness_Click);
			// 
			// btnLanguages
			// 
			this.btnLanguages.Location = new System.Drawing.Point(104, 64);
			this.btnLanguages.Name = "btnLanguages";
			this.btnLanguages.Size = new System.Drawing.Size(96, 24);
			this.btnLanguages.TabIndex = 5;
			this.btnLanguages.Text = "Languages...";
			this.btnLanguages.Click += new System.EventHandler(this.btnLanguages_Click);
			// 
			// ctlStatusButtons2
			// 
			this.ctlStatusButtons2.Location = new System.Drawing.Point(8, 408);
			this.ctlStatusButtons2.Name = "ctlStatusButtons2";
			this.ctlStatusButtons2.Size = new System.Drawing.Size(552, 24);
			this.ctlStatusButtons2.TabIndex = 13;
			this.ctlStatusButtons2.ClickedTerminationInfo += new System.EventHandler(this.ctlStatusButtons2_ClickedTerminationInfo);
			this.ctlStatusButtons2.ClickedExitChecklist += new System.EventHandler(this.ctlStatusButtons2_ClickedExitChecklist);
			this.ctlStatusButtons2.ClickedNewHireChecklist += new System.EventHandler(this.ctlStatusButtons2_ClickedNewHireChecklist);
			this.ctlStatusButtons2.ClickedFire += new System.EventHandler(this.ctlStatusButtons1_ClickedFire);
			this.ctlStatusButtons2.ClickedHire += new System.EventHandler(this.ctlStatusButtons1_ClickedHire);
			// 
			// ctlTerminalLink
			// 
			this.ctlTerminalLink.Location = new System.Drawing.Point(8, 440);
			this.ctlTerminalLink.Name = "ctlTerminalLink";
			this.ctlTerminalLink.Size = new System.Drawing.Size(672, 16);
			this.ctlTerminalLink.TabIndex = 14;
			this.ctlTerminalLink.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// panel12
			// 
			this.panel12.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlWorkAddress1, this.ctlImportantContact1, this.ctlImportantPhone1});
			this.panel12.Location = new System.Drawing.Point(8, 8);
			this.panel12.Name = "panel12";
			this.panel12.Size = new System.Drawing.Size(264, 376);
			this.panel12.TabIndex = 0;
			// 
			// ctlWorkAddress1
			// 
			this.ctlWorkAddress1.Location = new System.Drawing.Point(0, 0);
			this.ctlWorkAddress1.Name = "ctlWorkAddress1";
			this.ctlWorkAddress1.Size = new System.Drawing.Size(264, 144);
			this.ctlWorkAddress1.TabIndex = 0;
			this.ctlWorkAddress1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlImportantContact1
			// 
			this.ctlImportantContact1.Location = new System.Drawing.Point(0, 152);
			this.ctlImportantContact1.Name = "ctlImportantContact1";
			this.ctlImportantContact1.Size = new System.Drawing.Size(264, 96);
			this.ctlImportantContact1.TabIndex = 1;
			this.ctlImportantContact1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlImportantPhone1
			// 
			this.ctlImportantPhone1.Location = new System.Drawing.Point(0, 256);
			this.ctlImportantPhone1.Name = "ctlImportantPhone1";
			this.ctlImportantPhone1.Size = new System.Drawing.Size(264, 120);
			this.ctlImportantPhone1.TabIndex = 2;
			this.ctlImportantPhone1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// panel13
			// 
			this.panel13.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlHomeAddress1, this.ctlHomeContact1});
			this.panel13.Location = new System.Drawing.Point(288, 8);
			this.panel13.Name = "panel13";
			this.panel13.Size = new System.Drawing.Size(264, 224);
			this.panel13.TabIndex = 1;
			// 
			// ctlHomeAddress1
			// 
			this.ctlHomeAddress1.Location = new System.Drawing.Point(0, 0);
			this.ctlHomeAddress1.Name = "ctlHomeAddress1";
			this.ctlHomeAddress1.Size = new System.Drawing.Size(264, 144);
			this.ctlHomeAddress1.TabIndex = 0;
			this.ctlHomeAddress1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlHomeContact1
			// 
			this.ctlHomeContact1.Location = new System.Drawing.Point(0, 152);
			this.ctlHomeContact1.Name = "ctlHomeContact1";
			this.ctlHomeContact1.Size = new System.Drawing.Size(264, 72);
			this.ctlHomeContact1.TabIndex = 1;
			this.ctlHomeContact1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlPersonalInfo1
			// 
			this.ctlPersonalInfo1.Location = new System.Drawing.Point(8, 8);
			this.ctlPersonalInfo1.Name = "ctlPersonalInfo1";
			this.ctlPersonalInfo1.Size = new System.Drawing.Size(632, 360);
			this.ctlPersonalInfo1.TabIndex = 0;
			this.ctlPersonalInfo1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// btnLanguages2
			// 
			this.btnLanguages2.Location = new System.Drawing.Point(648, 8);
			this.btnLanguages2.Name = "btnLanguages2";
			this.btnLanguages2.Size = new System.Drawing.Size(96, 24);
			this.btnLanguages2.TabIndex = 1;
			this.btnLanguages2.Text = "Languages...";
			this.btnLanguages2.Click += new System.EventHandler(this.btnLanguages_Click);
			// 
			// ctlCompensations
			// 
			this.ctlCompensations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.ctlCompensations.Location = new System.Drawing.Point(8, 8);
			this.ctlCompensations.Name = "ctlCompensations";
			this.ctlCompensations.Size = new System.Drawing.Size(784, 392);
			this.ctlCompensations.TabIndex = 0;
			this.ctlCompensations.VisibleChanged += new System.EventHandler(this.ctlCompensations_VisibleChanged);
			this.ctlCompensations.Changed += new System.EventHandler(this.ctlCompensations_Changed);
			// 
			// panel14
			// 
			this.panel14.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlEmployeePayroll1, this.ctlEmployeePayroll3});
			this.panel14.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.panel14.Location = new System.Drawing.Point(8, 408);
			this.panel14.Name = "panel14";
			this.panel14.Size = new System.Drawing.Size(680, 96);
			this.panel14.TabIndex = 1;
			// 
			// ctlEmployeePayroll1
			// 
			this.ctlEmployeePayroll1.Location = new System.Drawing.Point(0, 0);
			this.ctlEmployeePayroll1.Name = "ctlEmployeePayroll1";
			this.ctlEmployeePayroll1.Size = new System.Drawing.Size(312, 96);
			this.ctlEmployeePayroll1.TabIndex = 0;
			this.ctlEmployeePayroll1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlEmployeePayroll3
			// 
			this.ctlEmployeePayroll3.Location = new System.Drawing.Point(320, 0);
			this.ctlEmployeePayroll3.Name = "ctlEmployeePayroll3";
			this.ctlEmployeePayroll3.Size = new System.Drawing.Size(344, 88);
			this.ctlEmployeePayroll3.TabIndex = 1;
			this.ctlEmployeePayroll3.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// tabBenefitInvoices
			// 
			this.tabBenefitInvoices.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tpElections, this.tpDeductions, this.tpBenefitInvoices, this.tpBenefitPayments});
			this.tabBenefitInvoices.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabBenefitInvoices.Name = "tabBenefitInvoices";
			this.tabBenefitInvoices.TabIndex = 0;
			this.tabBenefitInvoices.SelectedIndex = 0;
			this.tabBenefitInvoices.Visible = false;
			// 
			// tpElections
			// 
			this.tpElections.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlBenefits1, this.ctlCOBRA1});
			this.tpElections.Name = "tpElections";
			this.tpElections.Size = new System.Drawing.Size(800, 468);
			this.tpElections.TabIndex = 0;
			this.tpElections.Text = "Elections";
			// 
			// tpDeductions
			// 
			this.tpDeductions.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlEmployeeDeductions1, this.label2, this.ctlTDRPs1});
			this.tpDeductions.Name = "tpDeductions";
			this.tpDeductions.Size = new System.Drawing.Size(800, 468);
			this.tpDeductions.TabIndex = 1;
			this.tpDeductions.Text = "Deductions";
			// 
			// tpBenefitInvoices
			// 
			this.tpBenefitInvoices.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.chkInvoiceBenefits, this.chkAdvancePay, this.lblInvoicesPermissionDenied, this.ctlBenefitInvoices});
			this.tpBenefitInvoices.Name = "tpBenefitInvoices";
			this.tpBenefitInvoices.Size = new System.Drawing.Size(800, 468);
			this.tpBenefitInvoices.TabIndex = 2;
			this.tpBenefitInvoices.Text = "Invoices";
			// 
			// tpBenefitPayments
			// 
			this.tpBenefitPayments.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.chkNSF, this.lblPaymentsPermissionDenied, this.ctlBenefitPayments});
			this.tpBenefitPayments.Name = "tpBenefitPayments";
			this.tpBenefitPayments.Size = new System.Drawing.Size(800, 468);
			this.tpBenefitPayments.TabIndex = 3;
			this.tpBenefitPayments.Text = "Payments";
			// 
			// ctlBenefits1
			// 
			this.ctlBenefits1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.ctlBenefits1.Location = new System.Drawing.Point(8, 8);
			this.ctlBenefits1.Name = "ctlBenefits1";
			this.ctlBenefits1.Size = new System.Drawing.Size(368, 440);
			this.ctlBenefits1.TabIndex = 0;
			this.ctlBenefits1.VisibleChanged += new System.EventHandler(this.ctlBenefits1_VisibleChanged);
			// 
			// ctlCOBRA1
			// 
			this.ctlCOBRA1.Location = new System.Drawing.Point(384, 8);
			this.ctlCOBRA1.Name = "ctlCOBRA1";
			this.ctlCOBRA1.Size = new System.Drawing.Size(408, 248);
			this.ctlCOBRA1.TabIndex = 1;
			this.ctlCOBRA1.Visible = false;
			this.ctlCOBRA1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlEmployeeDeductions1
			// 
			this.ctlEmployeeDeductions1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlEmployeeDeductions1.Location = new System.Drawing.Point(8, 8);
			this.ctlEmployeeDeductions1.Name = "ctlEmployeeDeductions1";
			this.ctlEmployeeDeductions1.Size = new System.Drawing.Size(776, 200);
			this.ctlEmployeeDeductions1.TabIndex = 0;
			this.ctlEmployeeDeductions1.VisibleChanged += new System.EventHandler(this.ctlEmployeeDeductions1_VisibleChanged);
			this.ctlEmployeeDeductions1.Table.ColumnChanged += new System.Data.DataColumnChangeEventHandler(this.HandleDirty);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 216);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(300, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Tax-Deferred Retirement Plans";
			// 
			// ctlTDRPs1
			// 
			this.ctlTDRPs1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.ctlTDRPs1.Location = new System.Drawing.Point(8, 236);
			this.ctlTDRPs1.Name = "ctlTDRPs1";
			this.ctlTDRPs1.Size = new System.Drawing.Size(776, 212);
			this.ctlTDRPs1.TabIndex = 2;
			this.ctlTDRPs1.VisibleChanged += new System.EventHandler(this.ctlTDRPs1_VisibleChanged);
			// 
			// chkInvoiceBenefits
			// 
			this.chkInvoiceBenefits.Location = new System.Drawing.Point(8, 8);
			this.chkInvoiceBenefits.Name = "chkInvoiceBenefits";
			this.chkInvoiceBenefits.Size = new System.Drawing.Size(232, 20);
			this.chkInvoiceBenefits.TabIndex = 0;
			this.chkInvoiceBenefits.Text = "Include in batch benefit invoices";
			this.chkInvoiceBenefits.CheckedChanged += new System.EventHandler(this.BenefitInvoicesChanged);
			// 
			// chkAdvancePay
			// 
			this.chkAdvancePay.Location = new System.Drawing.Point(248, 8);
			this.chkAdvancePay.Name = "chkAdvancePay";
			this.chkAdvancePay.Size = new System.Drawing.Size(160, 20);
			this.chkAdvancePay.TabIndex = 1;
			this.chkAdvancePay.Text = "Invoice in advance";
			this.chkAdvancePay.CheckedChanged += new System.EventHandler(this.BenefitInvoicesChanged);
			// 
			// lblInvoicesPermissionDenied
			// 
			this.lblInvoicesPermissionDenied.Location = new System.Drawing.Point(8, 8);
			this.lblInvoicesPermissionDenied.Name = "lblInvoicesPermissionDenied";
			this.lblInvoicesPermissionDenied.Size = new System.Drawing.Size(400, 20);
			this.lblInvoicesPermissionDenied.TabIndex = 2;
			this.lblInvoicesPermissionDenied.Text = "You do not have permission to see this person's invoices.";
			this.lblInvoicesPermissionDenied.Visible = false;
			// 
			// ctlBenefitInvoices
			// 
			this.ctlBenefitInvoices.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.ctlBenefitInvoices.Location = new System.Drawing.Point(8, 36);
			this.ctlBenefitInvoices.Name = "ctlBenefitInvoices";
			this.ctlBenefitInvoices.Size = new System.Drawing.Size(776, 412);
			this.ctlBenefitInvoices.TabIndex = 3;
			this.ctlBenefitInvoices.VisibleChanged += new System.EventHandler(this.ctlBenefitInvoices_VisibleChanged);
			// 
			// chkNSF
			// 
			this.chkNSF.Location = new System.Drawing.Point(8, 8);
			this.chkNSF.Name = "chkNSF";
			this.chkNSF.Size = new System.Drawing.Size(232, 20);
			this.chkNSF.TabIndex = 0;
			this.chkNSF.Text = "NSF (insufficient funds)";
			this.chkNSF.CheckedChanged += new System.EventHandler(this.BenefitPaymentsChanged);
			// 
			// lblPaymentsPermissionDenied
			// 
			this.lblPaymentsPermissionDenied.Location = new System.Drawing.Point(8, 8);
			this.lblPaymentsPermissionDenied.Name = "lblPaymentsPermissionDenied";
			this.lblPaymentsPermissionDenied.Size = new System.Drawing.Size(400, 20);
			this.lblPaymentsPermissionDenied.TabIndex = 1;
			this.lblPaymentsPermissionDenied.Text = "You do not have permission to see this person's payments.";
			this.lblPaymentsPermissionDenied.Visible = false;
			// 
			// ctlBenefitPayments
			// 
			this.ctlBenefitPayments.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.ctlBenefitPayments.Location = new System.Drawing.Point(8, 36);
			this.ctlBenefitPayments.Name = "ctlBenefitPayments";
			this.ctlBenefitPayments.Size = new System.Drawing.Size(776, 412);
			this.ctlBenefitPayments.TabIndex = 2;
			this.ctlBenefitPayments.VisibleChanged += new System.EventHandler(this.ctlBenefitPayments_VisibleChanged);
			// 
			// ctlLeaveEmployee1
			// 
			this.ctlLeaveEmployee1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLeaveEmployee1.Name = "ctlLeaveEmployee1";
			this.ctlLeaveEmployee1.TabIndex = 0;
			this.ctlLeaveEmployee1.LeaveInfoChanged += new System.EventHandler(this.HandleDirty);
			// 
			// ctlTimeCard
			// 
			this.ctlTimeCard.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.ctlTimeCard.Location = new System.Drawing.Point(8, 8);
			this.ctlTimeCard.Name = "ctlTimeCard";
			this.ctlTimeCard.Size = new System.Drawing.Size(784, 300);
			this.ctlTimeCard.TabIndex = 0;
			this.ctlTimeCard.DirtyRaised += new System.EventHandler(this.HandleDirty);
			this.ctlTimeCard.VisibleChanged += new System.EventHandler(this.ctlTimeCard_VisibleChanged);
			this.ctlTimeCard.SchemaChanged += new System.EventHandler(this.ctlTimeCard_SchemaChanged);
			// 
			// ctlProjects
			// 
			this.ctlProjects.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlProjects.Location = new System.Drawing.Point(8, 316);
			this.ctlProjects.Name = "ctlProjects";
			this.ctlProjects.Size = new System.Drawing.Size(784, 184);
			this.ctlProjects.TabIndex = 1;
			this.ctlProjects.DirtyRaised += new System.EventHandler(this.HandleDirty);
			this.ctlProjects.VisibleChanged += new System.EventHandler(this.ctlProjects_VisibleChanged);
			// 
			// lblCheckedOutEquipment
			// 
			this.lblCheckedOutEquipment.Location = new System.Drawing.Point(8, 8);
			this.lblCheckedOutEquipment.Name = "lblCheckedOutEquipment";
			this.lblCheckedOutEquipment.Size = new System.Drawing.Size(400, 16);
			this.lblCheckedOutEquipment.TabIndex = 0;
			this.lblCheckedOutEquipment.Text = "Equipment Checked Out";
			// 
			// ctlEquipment
			// 
			this.ctlEquipment.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlEquipment.Location = new System.Drawing.Point(8, 28);
			this.ctlEquipment.Name = "ctlEquipment";
			this.ctlEquipment.Size = new System.Drawing.Size(784, 220);
			this.ctlEquipment.TabIndex = 1;
			this.ctlEquipment.VisibleChanged += new System.EventHandler(this.ctlEquipment_VisibleChanged);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(8, 256);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(400, 16);
			this.label13.TabIndex = 2;
			this.label13.Text = "Available Equipment";
			// 
			// ctlEquipmentOut
			// 
			this.ctlEquipmentOut.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.ctlEquipmentOut.Location = new System.Drawing.Point(8, 276);
			this.ctlEquipmentOut.Name = "ctlEquipmentOut";
			this.ctlEquipmentOut.Size = new System.Drawing.Size(784, 224);
			this.ctlEquipmentOut.TabIndex = 3;
			this.ctlEquipmentOut.VisibleChanged += new System.EventHandler(this.ctlEquipmentOut_VisibleChanged);
			// 
			// lblNextReview
			// 
			this.lblNextReview.Location = new System.Drawing.Point(8, 8);
			this.lblNextReview.Name = "lblNextReview";
			this.lblNextReview.Size = new System.Drawing.Size(112, 20);
			this.lblNextReview.TabIndex = 0;
			this.lblNextReview.Text = "Next Review";
			this.lblNextReview.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtpNextReview
			// 
			this.dtpNextReview.Location = new System.Drawing.Point(128, 8);
			this.dtpNextReview.Name = "dtpNextReview";
			this.dtpNextReview.Size = new System.Drawing.Size(120, 20);
			this.dtpNextReview.TabIndex = 1;
			this.dtpNextReview.ShowCheckbox = true;
			this.dtpNextReview.ValueChanged += new System.EventHandler(this.HandleDirtyNextReview);
			// 
			// pnlNoPermissionReview
			// 
			this.pnlNoPermissionReview.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblNoPermissionReview2});
			this.pnlNoPermissionReview.Location = new System.Drawing.Point(128, 8);
			this.pnlNoPermissionReview.Name = "pnlNoPermissionReview";
			this.pnlNoPermissionReview.Size = new System.Drawing.Size(300, 20);
			this.pnlNoPermissionReview.TabIndex = 2;
			this.pnlNoPermissionReview.Visible = false;
			// 
			// lblNoPermissionReview2
			// 
			this.lblNoPermissionReview2.Location = new System.Drawing.Point(0, 0);
			this.lblNoPermissionReview2.Name = "lblNoPermissionReview2";
			this.lblNoPermissionReview2.Size = new System.Drawing.Size(300, 20);
			this.lblNoPermissionReview2.TabIndex = 0;
			this.lblNoPermissionReview2.Text = "Permission denied";
			this.lblNoPermissionReview2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlReviews
			// 
			this.ctlReviews.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlReviews.Location = new System.Drawing.Point(8, 36);
			this.ctlReviews.Name = "ctlReviews";
			this.ctlReviews.Size = new System.Drawing.Size(784, 260);
			this.ctlReviews.TabIndex = 3;
			this.ctlReviews.DirtyRaised += new System.EventHandler(this.HandleDirty);
			this.ctlReviews.VisibleChanged += new System.EventHandler(this.ctlReviews_VisibleChanged);
			// 
			// ctlCommunications
			// 
			this.ctlCommunications.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.ctlCommunications.Location = new System.Drawing.Point(8, 304);
			this.ctlCommunications.Name = "ctlCommunications";
			this.ctlCommunications.Size = new System.Drawing.Size(784, 196);
			this.ctlCommunications.TabIndex = 4;
			// 
			// ctlExpenses
			// 
			this.ctlExpenses.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlExpenses.Name = "ctlExpenses";
			this.ctlExpenses.TabIndex = 0;
			// 
			// panel15
			// 
			this.panel15.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lnkCustom, this.ctlCustom, this.ctlNote2});
			this.panel15.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
			this.panel15.AutoScroll = true;
			this.panel15.Location = new System.Drawing.Point(8, 8);
			this.panel15.Name = "panel15";
			this.panel15.Size = new System.Drawing.Size(360, 496);
			this.panel15.TabIndex = 0;
			// 
			// lnkCustom
			// 
			this.lnkCustom.Location = new System.Drawing.Point(0, 0);
			this.lnkCustom.Name = "lnkCustom";
			this.lnkCustom.Size = new System.Drawing.Size(200, 16);
			this.lnkCustom.TabIndex = 0;
			this.lnkCustom.Text = "Customize these fields...";
			this.lnkCustom.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCustom_LinkClicked);
			// 
			// ctlCustom
			// 
			this.ctlCustom.Location = new System.Drawing.Point(0, 20);
			this.ctlCustom.Name = "ctlCustom";
			this.ctlCustom.Size = new System.Drawing.Size(336, 0);
			this.ctlCustom.TabIndex = 1;
			this.ctlCustom.DirtyRaised += new System.EventHandler(this.HandleDirty);
			this.ctlCustom.VisibleChanged += new System.EventHandler(this.ctlCustom_VisibleChanged);
			this.ctlCustom.RequestResize += new System.EventHandler(this.ctlCustom_RequestResize);
			this.ctlCustom.SaveRequested += new System.ComponentModel.CancelEventHandler(this.ctlCustom_SaveRequested);
			// 
			// ctlNote2
			// 
			this.ctlNote2.Location = new System.Drawing.Point(0, 28);
			this.ctlNote2.Name = "ctlNote2";
			this.ctlNote2.Size = new System.Drawing.Size(336, 96);
			this.ctlNote2.TabIndex = 2;
			this.ctlNote2.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// tabControl2
			// 
			this.tabControl2.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tabPage1, this.tabPage2});
			this.tabControl2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.tabControl2.Location = new System.Drawing.Point(376, 8);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.Size = new System.Drawing.Size(416, 496);
			this.tabControl2.TabIndex = 1;
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Visible = false;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlNotes1});
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(408, 470);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Notes";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlTasks1});
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(408, 470);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Tasks";
			// 
			// ctlNotes1
			// 
			this.ctlNotes1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlNotes1.Name = "ctlNotes1";
			this.ctlNotes1.TabIndex = 0;
			// 
			// ctlTasks1
			// 
			this.ctlTasks1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTasks1.Name = "ctlTasks1";
			this.ctlTasks1.TabIndex = 0;
			this.ctlTasks1.VisibleChanged += new System.EventHandler(this.ctlTasks1_VisibleChanged);
			// 
			// timer1
			// 
			this.timer1.Interval = 10;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// tmrShowIfStillLoading
			// 
			this.tmrShowIfStillLoading.Interval = 500;
			this.tmrShowIfStillLoading.Tick += new System.EventHandler(this.tmrShowIfStillLoading_Tick);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.openFileDialog1.Filter = "Pictures|*.bmp;*.gif;*.jpg;*.jpeg;*.png|All files|*.*";
			this.openFileDialog1.Title = "Choose a Picture";
			// 
			// frmPerson
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(816, 560);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.pnlRefreshing, this.tabControl1, this.panel17});
			this.Name = "frmPerson";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Person";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPerson_Closing);
			this.Load += new System.EventHandler(this.frmPerson_Load);
			this.tabPage2.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabControl2.ResumeLayout(false);
			this.panel15.ResumeLayout(false);
			this.tpOther.ResumeLayout(false);
			this.tpExpenses.ResumeLayout(false);
			this.pnlNoPermissionReview.ResumeLayout(false);
			this.tpReviews.ResumeLayout(false);
			this.tpEquipment.ResumeLayout(false);
			this.tpTimecards.ResumeLayout(false);
			this.tpLeave.ResumeLayout(false);
			this.tpBenefitPayments.ResumeLayout(false);
			this.tpBenefitInvoices.ResumeLayout(false);
			this.tpDeductions.ResumeLayout(false);
			this.tpElections.ResumeLayout(false);
			this.tabBenefitInvoices.ResumeLayout(false);
			this.tpBenefits.ResumeLayout(false);
			this.panel14.ResumeLayout(false);
			this.tpCompensation.ResumeLayout(false);
			this.tpPersonal.ResumeLayout(false);
			this.panel13.ResumeLayout(false);
			this.panel12.ResumeLayout(false);
			this.tpContact.ResumeLayout(false);
			this.pnlXtraButtons.ResumeLayout(false);
			this.gbTraining.ResumeLayout(false);
			this.pnlGender.ResumeLayout(false);
			this.pnlSecurity.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel17.ResumeLayout(false);
			this.pnlRefreshing.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
