/*
 * Shows and edits one person's record in an MDI child window, with tabs for work and home contact
 * details, organization, pay, benefits, leave, timecards, reviews, equipment, expenses and notes.
 * Show only stores its arguments and queues a ResumeShow command. timer1_Tick pops commands from
 * m_oAsyncCommand, and ResumeShow then lays out controls by the enabled features, initializes
 * child controls, reads permissions and calls Requery, checking m_fCancel after each
 * Application.DoEvents so the user can abort the load. Requery loads visible tab controls at once
 * and marks hidden ones stale, and each VisibleChanged handler reloads its control when the loaded
 * employee differs from m_iPersonID. Edits enable btnSave, which doubles as the form's
 * unsaved-changes flag, and MySave2 writes every dirty part in one SQL transaction before clearing
 * that state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

using GarriTia;
using ObveMex;
using PelreTia;
using SelriVel;
using ApexProjectCtls;
using ApexOrgCtls;
using PrivaFen;

namespace InstantHR
{
	public partial class frmPerson : FormDPI
	{
		/// <summary>
		/// Commands pushed on m_oAsyncCommand and run by timer1_Tick, so work can wait until the
		/// current event handler returns or until the form is visible.
		/// </summary>
		private enum AsyncCommandEnum
		{
			/// <summary>
			/// Offers the no-accrual tip; queued by tpLeave_VisibleChanged.
			/// </summary>
			OpenLeaveAccrual,
			/// <summary>
			/// Offers the no-employment tip; queued by ctlCompensations_VisibleChanged.
			/// </summary>
			AddEmployment,
			/// <summary>
			/// Opens the prepared termination dialog; queued by MaybeShowTerminationWindow.
			/// </summary>
			OpenTerminationWindow,
			/// <summary>
			/// Loads the person's image onto btnPicture; queued by ResumeShow when the Photos
			/// feature is on.
			/// </summary>
			FillPortrait,
			/// <summary>
			/// Runs the deferred load; queued by Show.
			/// </summary>
			ResumeShow,
		}

		/// <summary>
		/// Builds the designer controls only; no data is read until Show queues ResumeShow.
		/// </summary>
		public frmPerson()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Seniority date as last loaded or saved, which MaybeFreezeAccrual compares against.
		/// MaxValue means no date can be later, so the freeze prompt cannot appear until
		/// SetEmployeeControls has stored a real date under org permission.
		/// </summary>
		DateTime m_dtOldSeniorityBegins = DateTime.MaxValue;

		/// <summary>
		/// Set by the cancel link and by a proceeding close; ResumeShow and Requery(true) test it
		/// after each message pump and stop loading.
		/// </summary>
		bool m_fCancel = false;

		/// <summary>
		/// Termination dialog prepared by ResumeShow for a terminated person with a reason; it
		/// stays null otherwise, and MaybeShowTerminationWindow queues nothing while it is null.
		/// </summary>
		private MyOpenTerminationAsync m_oOpenTerminationAsync = null;
		/// <summary>
		/// Filter passed to ctlTasks1; ctlTasks1_VisibleChanged compares its RegardingID with
		/// m_iPersonID to decide whether to reload.
		/// </summary>
		private TaskFilter m_oTaskFilter = new TaskFilter();
		/// <summary>
		/// Holds boxed AsyncCommandEnum values in last-in, first-out order. timer1_Tick pops one
		/// per tick and turns the timer off first, so a command left below the top waits until some
		/// later push turns the timer on again.
		/// </summary>
		private Stack m_oAsyncCommand = new Stack();
		
		//File & Organization
		private GarriTia.ctlName ctlName1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpPersonal;
		private System.Windows.Forms.TabPage tpReviews;
		private System.Windows.Forms.TabPage tpEquipment;
		private System.Windows.Forms.TabPage tpOther;
		/// <summary>
		/// Person shown by this form; set in Show and used as the key for every query, save, folder
		/// and grid lock.
		/// </summary>
		private int m_iPersonID = 0;
		/// <summary>
		/// Set only by a user change of the active checkbox; it makes MySave2 write the org record
		/// even when no org control is dirty.
		/// </summary>
		private bool m_fDirtyActiveEmployee = false;
		protected System.Windows.Forms.Label label1;
		private GarriTia.ctlImportantContact ctlImportantContact1;
		private ObveMex.ctlStatusButtons ctlStatusButtons1;
		private GarriTia.ctlWorkAddress ctlWorkAddress1;
		/// <summary>
		/// Role bit mask read by Requery; the Employee bit decides whether employee controls are
		/// shown, loaded and saved.
		/// </summary>
		private WellaRia.PersonRoleEnum m_iRoleMask;
		/// <summary>
		/// Set by a change of the next-review date; MySave2 writes the review record only when it
		/// is set.
		/// </summary>
		private bool m_fDirtyNextReview = false;
		private GarriTia.ctlImportantPhone ctlImportantPhone1;
		private ObveMex.ctlSeniority ctlSeniority1;

		/// <summary>
		/// Grid window that receives name and org changes after a save and carries out deletes.
		/// </summary>
		private IPeopleExplorer m_oPeopleExplorer;
		/// <summary>
		/// Set by a gender change; together with the contact control flags it makes MySave2 rewrite
		/// the person record.
		/// </summary>
		public bool m_fDirtyGender = false;

		//Other
		private System.Windows.Forms.TabPage tpTimecards;
		private System.Windows.Forms.TabPage tpLeave;

		//Reviews
		private ObveMex.ctlEmployeeReview ctlReviews;
		private PrisaTia.ctlAxDateTimePicker dtpNextReview;
		
		//Timecards
		private ZaldeZo.ctlTimeEmployee ctlTimeCard;

		//Equipment
		private PelreTia.ctlEmployeeEquipment ctlEquipment;

		private ApexCustomFieldCtls.ctlPersonCustomFields ctlCustom;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel12;
		private System.Windows.Forms.Panel panel13;
		private System.Windows.Forms.Panel panel14;
		private System.Windows.Forms.Panel panel15;
		private System.Windows.Forms.ImageList imageList1;
		private ApexSecurity.ctlSecurityAccount ctlSecurityAccount1;
		/// <summary>
		/// Row lock for this person in the grid; released when the form closes and used to refresh
		/// the row after a save.
		/// </summary>
		private QuaroTo.IGridLock m_oGridLock;
		private System.Windows.Forms.Button btnFolder;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Panel panel17;

		private GarriTia.ctlHomeAddress ctlHomeAddress1;
		private GarriTia.ctlHomeContact ctlHomeContact1;
		private System.Windows.Forms.CheckBox chkActiveEmployee;

		/// <summary>
		/// ListAs read by Requery or rebuilt after a save. btnFolder uses this stored value, while
		/// picCopyFolder and the portrait code rebuild it from the current, possibly unsaved, name
		/// fields.
		/// </summary>
		private string m_tListAs;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.PictureBox picCopyFolder;
		private Panel pnlNoPermissionReview;
		private Label lblNoPermissionReview2;
		private Label lblNextReview;
		private Label lblCheckedOutEquipment;
		private Button btnPrintProfile;
		private IntPersonTabDelegate m_fnOpenPerson;
		private ctlEmployeeNumber ctlNumber;
		private System.Windows.Forms.Label lblGender;
		private ctlSelectGender ctlSelectGender1;
		private ctlOrganization2 ctlOrganization1;
		/// <summary>
		/// Tab asked for by the caller; GotoTab selects it at the end of ResumeShow, after pages
		/// for disabled features are gone.
		/// </summary>
		private PersonTabEnum m_iInitialTab;
		private TabPage tpGeneral;
		private Button btnSuccession;
		private Button btnDegrees;
		private Button btnCertifications;
		private Button btnTraining;
		private Button btnEmergencyContacts;
		private TabPage tpContact;
		private TabPage tpCompensation;
		private TabPage tpBenefits;
		private ctlEquipmentsXEmployee ctlEquipmentOut;
		private Button btnEducationContinuing;
		private Button btnTestResults;
		private Button btnLicensing;
		private Button btnSkills;
		private Button btnUnions;
		private ctlEmployeePayroll ctlEmployeePayroll1;
		private TalriRex.ctlEmployeeBenefits ctlBenefits1;
		private ObveMex.ctlStatusButtons2 ctlStatusButtons2;
		private ctlEmployeePayroll2 ctlEmployeePayroll3;
		private Button btnPicture;
		private OpenFileDialog openFileDialog1;
		private GroupBox gbTraining;
		private Panel pnlXtraButtons;
		private Button btnPreviousEmployers;
		private Button btnTardiness;
		private ZaldeZo.ctlLeaveEmployee ctlLeaveEmployee1;
		private ObveMex.ctlEmployeeCompensations2 ctlCompensations;
		private Button btnTerminationInfo;
		/// <summary>
		/// True when the server version is above 54; it picks ctlNotes1 over ctlCommunications for
		/// both initialization and requery.
		/// </summary>
		private bool m_fNotesVisible;
		
		//Tasks
		private ApexActivitiesCtls.ctlTasks ctlTasks1;

		//Languages
		private Button btnLanguages;
		private Button btnLanguages2;

		//Notes
		private ApexNoteCtls.ctlNotes ctlNotes1;
        private ObveMex.ctlEmployeeCommunications ctlCommunications;

		//COBRA
		private TalriRex.ctlCOBRA ctlCOBRA1;

		//Benefit Invoices & Payments
		private ObteMex.ctlInvoices ctlBenefitInvoices;
		private TabControl tabBenefitInvoices;
		private TabPage tpBenefitInvoices;
		private TabPage tpBenefitPayments;
		/// <summary>
		/// Set by the invoice and advance-pay checkboxes; makes MySave2 write the benefit invoice
		/// record.
		/// </summary>
		private bool m_fDirtyBenefitInvoices;
		/// <summary>
		/// Set by the NSF checkbox; makes MySave2 write the benefit payment record.
		/// </summary>
		private bool m_fDirtyBenefitPayments;

		private PictureBox picMailMerge;
		private LinkLabel lnkCustom;
		private TabPage tpExpenses;
		private ApexExpenseCtls.ctlEmployeeExpenses ctlExpenses;

		private Timer timer1;
		
		private ObveMex.ctlDOH ctlDOH1;
		private GarriTia.ctlNote ctlNote2;
		private ApexProjectCtls.ctlProjectAssignmentsEmployee ctlProjects;

		//Other
		private GarriTia.ctlPersonalInfo ctlPersonalInfo1;

		//Payments
		private ObteMex.ctlPayments ctlBenefitPayments;

		private CheckBox chkInvoiceBenefits;
		private CheckBox chkNSF;

		//new tab control
		private TabControl tabControl2;
		private TabPage tabPage1;
		private TabPage tabPage2;

		/// <summary>
		/// Shared application context supplying features, settings, connections, company folders
		/// and help.
		/// </summary>
		private QuaroTo.Global m_oGlobal;
		private Label lblPaymentsPermissionDenied;
		private Label lblInvoicesPermissionDenied;
		private CheckBox chkAdvancePay;
		private TabPage tpElections;
		private TabPage tpDeductions;
		private TalriRex.ctlEmployeeDeductions ctlEmployeeDeductions1;
		private TalriRex.ctlEmployeeTDRPs ctlTDRPs1;
		private Label label2;
		private SolnoVio.ctlTerminalEmployeeLink ctlTerminalLink;
		private Panel pnlRefreshing;
		private LinkLabel lnkCancel;
		private Timer tmrShowIfStillLoading;
		private Panel pnlSecurity;
		private Panel pnlGender;

		/// <summary>
		/// True once the form is on screen, whether shown by tmrShowIfStillLoading or by the end of
		/// ResumeShow, so Show() is called only once.
		/// </summary>
		bool m_fFormWasShown = false;
		/// <summary>
		/// True when the user may write compensation; only then may ctlCompensations_VisibleChanged
		/// queue the no-employment tip.
		/// </summary>
		bool m_fEnableCompensationTip;
		/// <summary>
		/// Set on the first timecard schema change; makes MySave2 write the schema ID and is
		/// cleared after a save.
		/// </summary>
		bool m_fDirtySchema;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Uses the ListAs stored at the last load or save, so unsaved name edits do not change
		/// which folder opens.
		/// </summary>
		private void btnFolder_Click(object sender, System.EventArgs e)
		{
			m_oGlobal.CompanyFolder.OpenFolderPerson(m_iPersonID, m_tListAs, m_oGlobal.UserSettings.DeleteEmptyUnlistedSubfolders);
		}

		public int PersonID
		{
			get
			{
				return m_iPersonID;
			}
		}

		/// <summary>
		/// Only raises the flag; loading stops at the next check, where ResumeShow closes the form
		/// or Requery returns false.
		/// </summary>
		private void lnkCancel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			m_fCancel = true;
		}

		/// <summary>
		/// Stores the context and places the form at the left edge at the given top, but does not
		/// show it. It raises the refresh panel, starts tmrShowIfStillLoading, and queues
		/// ResumeShow so the database work runs on a timer tick after this call returns.
		/// </summary>
		public void Show(QuaroTo.Global global, int personID, Form mdiparent, IPeopleExplorer PeopleExplorer, IGridLock gridLock, PersonTabEnum tab, IntPersonTabDelegate fnOpenPerson, int top)
		{
			MdiParent = mdiparent;
			Left = 0;
			Top = top;

			m_oGlobal = global;
			m_iPersonID = personID;          
			m_oPeopleExplorer = PeopleExplorer;
			m_oGridLock = gridLock;
			m_iInitialTab = tab;
			m_fnOpenPerson = fnOpenPerson;

			// Reset so that whichever of the loading timer and ResumeShow gets there first shows
			// the form.
			m_fFormWasShown = false;
			tmrShowIfStillLoading.Enabled = true;
			// The refresh panel covers the tabs while loading and is hidden at the end of
			// ResumeShow.
			pnlRefreshing.BringToFront();

			m_oAsyncCommand.Push(AsyncCommandEnum.ResumeShow);
			timer1.Enabled = true;
		}

		/// <summary>
		/// Ticks once; if loading is still running it shows the half-built form so the refresh
		/// panel and cancel link are on screen, unless the form was disposed, cancelled or already
		/// shown.
		/// </summary>
		private void tmrShowIfStillLoading_Tick(object sender, System.EventArgs e)
		{
			tmrShowIfStillLoading.Enabled = false;
			if(!IsDisposed && !m_fCancel && !m_fFormWasShown)
			{
				Show();
				m_fFormWasShown = true;
			}
		}

		/// <summary>
		/// Loads the form in stages: layout by feature flags, control initialization, name and
		/// permission queries on one connection, tab setup, Requery, then removal of disabled tabs
		/// and selection of the first tab. Between stages it pumps messages so the cancel link
		/// works, and closes the form if m_fCancel is set. Because Application.DoEvents can
		/// dispatch timer ticks, a FillPortrait queued here may run before this method returns.
		/// </summary>
		private void ResumeShow()
		{
			Application.DoEvents();
			// Each of these repeated checks closes the form and returns at once, so every later
			// stage runs only if no cancel came before it.
			if(m_fCancel)
			{
				Close();
				return;
			}

			FeatureEnum features = m_oGlobal.Features;

			// Without photos the picture button is hidden and the training group and extra-button
			// panel move left into its place.
			bool photos = (features & FeatureEnum.Photos) != 0;
			if(!photos)
			{
				btnPicture.Visible = false;
				gbTraining.Left = btnPicture.Left;
				pnlXtraButtons.Left = gbTraining.Right + 8;
			}
			else
			{
				// The portrait is read from disk on a later tick, and timer1_Tick keeps retrying
				// until the form is visible.
				m_oAsyncCommand.Push(AsyncCommandEnum.FillPortrait);
				timer1.Enabled = true;
			}

			bool training = (features & FeatureEnum.Training) != 0;
			if(!training)
			{
				gbTraining.Visible = false;
				// Without training the extra-button panel takes the training group's position.
				pnlXtraButtons.Left = gbTraining.Left;
			}

			// The extra-button panel stays only if at least one of these four features is on; the
			// languages button is tested separately below and exists only inside this panel.
			bool xbuttons = (features & (FeatureEnum.Occurrence 
				| FeatureEnum.Succession 
				| FeatureEnum.Skill
				| FeatureEnum.EmergencyContact)) != 0;
			if(!xbuttons)
			{
				pnlXtraButtons.Visible = false;
			}
			else
			{
				//Remove Xtra Buttons
				ArrayList list = new ArrayList();

				// Buttons for enabled features are collected in the order they will be laid out;
				// buttons for disabled features are hidden.
				bool emergencyContacts = (features & FeatureEnum.EmergencyContact) != 0;
				if(emergencyContacts)
				{
					list.Add(btnEmergencyContacts);
				}
				else
				{
					btnEmergencyContacts.Visible = false;
				}

				// The Skill feature brings both the skills and the unions button.
				bool skills = (features & FeatureEnum.Skill) != 0;
				if(skills)
				{
					list.Add(btnSkills);
					list.Add(btnUnions);
				}
				else
				{
					btnSkills.Visible = false;
					btnUnions.Visible = false;
				}

				bool succession = (features & FeatureEnum.Succession) != 0;
				if(succession)
				{
					list.Add(btnSuccession);
				}
				else
				{
					btnSuccession.Visible = false;
				}

				bool occurs = (features & FeatureEnum.Occurrence) != 0;
				if(occurs)
				{
					list.Add(btnTardiness);
				}
				else
				{
					btnTardiness.Visible = false;
				}

				// The languages button follows the Personal feature.
				bool languages = (features & FeatureEnum.Personal) != 0;
				if(languages)
				{
					list.Add(btnLanguages);
				}
				else
				{
					btnLanguages.Visible = false;
				}

				//If just one, take out of xtra button panel and add to form
				if(list.Count == 1)
				{
					// Clearing xbuttons here makes the photo layout below treat the panel as
					// absent.
					xbuttons = false;

					// A single button leaves the panel for the General tab, 8 pixels under the
					// termination info button and next in tab order; it is 96 wide and 40 high for
					// emergency contacts, 24 high otherwise.
					Button btn = list[0] as Button;
					pnlXtraButtons.Controls.Remove(btn);
					tpGeneral.Controls.Add(btn);
					btn.Size = new Size(96, btn == btnEmergencyContacts ? 40 : 24);
					btn.Location = new Point(btnTerminationInfo.Left,
						btnTerminationInfo.Bottom + 8);
					btn.TabIndex = btnTerminationInfo.TabIndex + 1;
				}
				else
				{
					//Else, re-layout the columns
					int x = 0;
					int y = 0;
					// switchAt counts down from 2, so the first three buttons stack in one column;
					// after the third, x moves right by a button width plus 8 and y resets.
					// switchAt then goes negative and never reaches 0 again, so every later button
					// stacks in the second column. Five 96 by 24 buttons land at (0,0), (0,32),
					// (0,64), (104,0) and (104,32).
					int switchAt = 2; 
					foreach(object o in list)
					{
						Button btn = o as Button;
						btn.Visible = true;
						btn.Location = new Point(x, y);
						y += btn.Height + 8;
						if(switchAt == 0)
						{
							x += btn.Width + 8;
							y = 0;
						}
						switchAt--;
					}
				}
			}

			// With photos but neither training nor extra buttons, the picture moves up to the
			// employee number row and the number, gender and hire-date controls shift right by the
			// picture width plus 8; the number control narrows by the same amount.
			if(photos)
			{
				if(!xbuttons && !training)
				{
					btnPicture.Top = ctlNumber.Top;
					int delta = btnPicture.Width + 8;
					ctlNumber.Width -= delta;
					ctlNumber.Left += delta;
					pnlGender.Left += delta;
					ctlDOH1.Left += delta;
				}
			}

			// With projects the timecard tab is named from the company's plural project label;
			// without them the projects list is hidden and the timecard grid grows down to where
			// that list ended.
			bool projects = (features & FeatureEnum.Project) != 0;
			if(projects)
			{
				tpTimecards.Text = "Time && " + WelleFen.StringUtilities.MakePlural(m_oGlobal.CompanySettings.ProjectLabel);
			}
			else
			{
				tpTimecards.Text = "Timecards";
				ctlProjects.Visible = false;
				ctlTimeCard.Height = ctlProjects.Bottom - ctlTimeCard.Top;
			}

			Application.DoEvents();
			if(m_fCancel)
			{
				Close();
				return;
			}

			// Child controls get the shared context here, before Requery fills them with the
			// person's data.
			ctlOrganization1.Init(m_oGlobal);
			ctlTerminalLink.Init(m_oGlobal);
			ctlReviews.Init(m_oGlobal);
			ctlEmployeeDeductions1.Init(m_oGlobal);
			ctlCustom.Init(m_oGlobal);
			ctlCOBRA1.Init(m_oGlobal);
			ctlSecurityAccount1.Init(m_oGlobal);
			ctlEquipment.Init(m_oGlobal);
			ctlEquipmentOut.Init(m_oGlobal);

			// Sizes the org control to its preferred height and places the security panel under
			// it.
			AdjustOrgHeight();

			Application.DoEvents();
			if(m_fCancel)
			{
				Close();
				return;
			}

			// The timecard control starts in manager mode, scoped to this person.
			ctlTimeCard.Init(m_oGlobal, SelectPersonOptionEnum.Manager, 
				NullableInt.Int(m_iPersonID));
			// Benefits, TDRP and leave controls get GetSeniority as a callback, so they read the
			// date now in ctlSeniority1, unsaved edits included.
			ctlBenefits1.Init(m_oGlobal, new ReturnDateTimeDelegate(this.GetSeniority));
			ctlTDRPs1.Init(m_oGlobal, new ReturnDateTimeDelegate(this.GetSeniority));
			ctlBenefitInvoices.Init(m_oGlobal, InvoiceFilter.InvoicesForEmployee(m_iPersonID));
			ctlBenefitPayments.Init(m_oGlobal, PaymentFilter.CreateAllForEmployee(m_iPersonID));
			ctlCompensations.Init(m_oGlobal);
			ctlEmployeePayroll1.InitWithClosedConnection(m_oGlobal);
			ctlEmployeePayroll3.InitWithClosedConnection(m_oGlobal);

			Application.DoEvents();
			if(m_fCancel)
			{
				Close();
				return;
			}

			ReadWriteEnum securityPermission;
			EmployeeTermination2 termination = null;

			FeatureEnum iFeatures = m_oGlobal.Features;

			bool isExpenses;
			string personName;

			bool hasCOBRA = (m_oGlobal.Features & FeatureEnum.COBRA) != 0;
			bool hasBenefits = (m_oGlobal.Features & FeatureEnum.ClassicBenefit) != 0;
			bool hasBenefitInvoices = (m_oGlobal.Features & FeatureEnum.BenefitInvoice) != 0;

			// Without COBRA the benefits control fills its parent less 16 pixels each way, taking
			// the space of the COBRA panel.
			if(hasCOBRA)
			{
				ctlCOBRA1.Visible = true;
			}
			else
			{
				ctlBenefits1.Size = new Size(ctlBenefits1.Parent.Width - 16, ctlBenefits1.Parent.Height - 16);
			}

			// The invoice and payment subtabs need both classic benefits and benefit invoices; the
			// elections subtab is selected in every case.
			if(!hasBenefits || !hasBenefitInvoices)
			{
				tabBenefitInvoices.TabPages.Remove(tpBenefitInvoices);
				tabBenefitInvoices.TabPages.Remove(tpBenefitPayments);
			}
			tabBenefitInvoices.SelectedTab = tpElections;

			Application.DoEvents();
			if(m_fCancel)
			{
				Close();
				return;
			}

			int iServerVersion;

			// One connection serves the version, name, permission and termination queries; the
			// using block disposes it on the early returns inside it as well.
			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{
				iServerVersion = Company.GetServerVersion(cn);

				personName = People.GetFullNameFromPersonID( cn, m_iPersonID );
				// Expenses need both the feature and a server version of 73 or more.
				isExpenses = (m_oGlobal.Features & FeatureEnum.Expense) != 0 && iServerVersion >= 73;

				ctlWorkAddress1.Requery(m_oGlobal);
				Application.DoEvents();
				if(m_fCancel)
				{
					Close();
					return;
				}

				ctlName1.InitWithOpenConnection(m_oGlobal,cn);
				Application.DoEvents();
				if(m_fCancel)
				{
					Close();
					return;
				}

				ctlHomeAddress1.Requery(m_oGlobal);
				Application.DoEvents();
				if(m_fCancel)
				{
					Close();
					return;
				}

				ctlCOBRA1.Requery();
			
				// The termination record is read only when the user may read the security account
				// attribute, and the same permission is later handed to the termination dialog.
				securityPermission = Permissions.GetPermissionOnAttributeForCurrentUser(cn, PermissionAttributeRWEnum.SecurityAccount, m_iPersonID);
				if((securityPermission & ReadWriteEnum.ReadAllowed) != 0)
				{
					termination = Employees.SelectTermination(cn,m_iPersonID);
				}

				// Delete is enabled by the delete right on employees as a whole, or failing that
				// by the DeleteEmployee attribute for this person.
				bool canDelete = (Permissions.GetPermissionOnObjectForCurrentUser(cn,PermissionObjectCDEnum.Employees) & CreateDeleteEnum.Delete) > 0;
				if(canDelete)
				{
					btnDelete.Enabled = true;
				}
				else
				{
					btnDelete.Enabled = Permissions.GetPermissionOnAttributeForCurrentUser(cn,PermissionAttributeDEnum.DeleteEmployee,m_iPersonID);
				}
			}

			Application.DoEvents();
			if(m_fCancel)
			{
				Close();
				return;
			}

			ctlPersonalInfo1.Init(m_oGlobal);
			ctlLeaveEmployee1.Init(m_oGlobal, new ReturnDateTimeDelegate(this.GetSeniority), 
				new ReturnBoolDelegate(this.CleanSeniority), 
				new ReturnStringDelegate(GetFullName));

			Application.DoEvents();
			if(m_fCancel)
			{
				Close();
				return;
			}

			// btnSave.Enabled is the dirty flag, so it is cleared after the controls are
			// initialized and before the data is loaded.
			btnSave.Enabled = false;
			
			m_oTaskFilter.Complete.Lower();
			// The task list caption uses the full name read from the database above.
			ctlTasks1.Init(m_oGlobal, TaskColumnEnum.Default | TaskColumnEnum.Priority | TaskColumnEnum.Due, m_oTaskFilter, "Incomplete Tasks regarding " + personName);

			// Limits the notes control to notes about this person.
			NoteFilter regarding = new NoteFilter();
			regarding.PersonID.ID = m_iPersonID;

			// Deductions need server version 105 or more; hiding the control makes Requery set its
			// EmployeeID to null instead of loading it.
			if ( iServerVersion < 105 )
				ctlEmployeeDeductions1.Visible = false;

			// Servers above version 54 use the notes control; older ones use ctlCommunications,
			// initialized from the connection string.
			m_fNotesVisible = iServerVersion > 54;
            ctlNotes1.Visible = m_fNotesVisible;
            ctlCommunications.Visible = !m_fNotesVisible;
			if(m_fNotesVisible)
				ctlNotes1.Init(m_oGlobal, NoteFieldEnum.Class | NoteFieldEnum.Subject | NoteFieldEnum.Note, NoteRegardingFormatEnum.NotesForOneEmployee, regarding);
            else
                ctlCommunications.Init(m_oGlobal.ConnectionString);

			Application.DoEvents();
				if(m_fCancel)
				{
					Close();
					return;
				}

			// Requery(true) returns false only on cancel; a person who no longer exists raises
			// FriendlyException instead.
			if(!Requery(true))
			{
				Close();
				return;
			}

			Application.DoEvents();
			if(m_fCancel)
			{
				Close();
				return;
			}

			// A termination record with a terminated date and a non-empty reason prepares the
			// termination dialog; it is only queued later, by MaybeShowTerminationWindow.
			bool worksAsPersonXOnly = termination != null
				&& !termination.Terminated.IsNull
				&& termination.Reason.Length > 0;
			if(worksAsPersonXOnly)
			{
				m_oOpenTerminationAsync = new MyOpenTerminationAsync(MdiParent,m_oGlobal,securityPermission,
					termination,personName,m_iPersonID);
			}

			// Disabled features lose their tab pages here, after Requery; GotoTab below skips any
			// page that was removed.
			if(!isExpenses)
				tabControl1.TabPages.Remove(tpExpenses);

			if ((iFeatures & FeatureEnum.Personal) == 0)
				tabControl1.TabPages.Remove(tpPersonal);

			if ((iFeatures &FeatureEnum.Appraisal) == 0)
				tabControl1.TabPages.Remove(tpReviews);

			if ((iFeatures & FeatureEnum.Timecard) == 0)
				tabControl1.TabPages.Remove(tpTimecards);

			if ((iFeatures & FeatureEnum.Vacation) == 0)
				tabControl1.TabPages.Remove(tpLeave);

			if ((iFeatures & FeatureEnum.Equipment) == 0)
				tabControl1.TabPages.Remove(tpEquipment);

			if ((iFeatures & FeatureEnum.ClassicBenefit) == 0)
				tabControl1.TabPages.Remove(tpBenefits);

			// The hire-date control is shown only with Compensation, since its link switches to
			// that tab.
			if ((iFeatures & FeatureEnum.Compensation) == 0)
			{
				tabControl1.TabPages.Remove(tpCompensation);
				ctlDOH1.Visible = false;
			}
			else
			{
				ctlDOH1.Visible = true;
			}

			// Selects the tab the caller asked for, or leaves the selection as it is if that page
			// is gone.
			GotoTab(m_iInitialTab);

			Application.DoEvents();
			if(m_fCancel)
			{
				Close();
				return;
			}

			// Loading is done: the refresh panel is hidden and the form shown if the loading timer
			// has not shown it yet.
			pnlRefreshing.Visible = false;
			if(!m_fFormWasShown)
			{
				m_fFormWasShown = true;
				Show();
			}
		}

		/// <summary>
		/// Puts the first file in the person's image folder, other than thumbs.db, on btnPicture;
		/// the folder is built from the current name fields. The image is cloned so the file stream
		/// can be closed, since a GDI+ image read from a stream needs that stream while it lives.
		/// Every exception is swallowed, so a missing folder or unreadable file leaves the button
		/// unchanged.
		/// </summary>
		public void FillPortrait()
		{
			try
			{
				string path = m_oGlobal.CompanyFolder.BuildFolderPersonImage(m_iPersonID, GetListAs());
				if(WindowUtilities.DoesFolderExist(path))
				{
					string[] files = Directory.GetFiles(path);
					foreach(string fileName in files)
					{
						// The name is lowercased before comparing, so thumbs.db is skipped in any
						// letter case.
						if(Path.GetFileName(fileName).ToLower() != "thumbs.db")
						{
							using(Stream s = new FileStream(fileName,FileMode.Open))
							{
								using(Image image = Image.FromStream(s))
								{
									btnPicture.Image = (Image)image.Clone();
								}
							}

							// Only the first qualifying file is used.
							break;
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Selects the page for tab only if tabControl1 still holds it, since ResumeShow removes
		/// pages for disabled features; otherwise the selection stays as it was. Values with no
		/// case of their own go to General, when present.
		/// </summary>
		public void GotoTab(PersonTabEnum tab)
		{
			switch(tab)
			{
				case PersonTabEnum.Compensation:
					if(tabControl1.TabPages.Contains(this.tpCompensation))
					{
						tabControl1.SelectedTab = this.tpCompensation;
					}
					break;
				case PersonTabEnum.Personal:
					if(tabControl1.TabPages.Contains(this.tpPersonal))
					{
						tabControl1.SelectedTab = this.tpPersonal;
					}
					break;
				case PersonTabEnum.Leave:
					if(tabControl1.TabPages.Contains(this.tpLeave))
					{
						tabControl1.SelectedTab = this.tpLeave;
					}
					break;
				case PersonTabEnum.Contact:
					if(tabControl1.TabPages.Contains(this.tpContact))
					{
						tabControl1.SelectedTab = this.tpContact;
					}
					break;
				case PersonTabEnum.General:
					if(tabControl1.TabPages.Contains(this.tpGeneral))
					{
						tabControl1.SelectedTab = this.tpGeneral;
					}
					break;
				case PersonTabEnum.Timecards:
					if(tabControl1.TabPages.Contains(this.tpTimecards))
					{
						tabControl1.SelectedTab = this.tpTimecards;
					}
					break;
				case PersonTabEnum.Benefits:
					if(tabControl1.TabPages.Contains(this.tpBenefits))
					{
						tabControl1.SelectedTab = this.tpBenefits;
					}
					break;
				case PersonTabEnum.Equipment:
					if(tabControl1.TabPages.Contains(this.tpEquipment))
					{
						tabControl1.SelectedTab = this.tpEquipment;
					}
					break;
				case PersonTabEnum.Reviews:
					if(tabControl1.TabPages.Contains(this.tpReviews))
					{
						tabControl1.SelectedTab = this.tpReviews;
					}
					break;
				case PersonTabEnum.Other:
					if(tabControl1.TabPages.Contains(this.tpOther))
					{
						tabControl1.SelectedTab = this.tpOther;
					}
					break;
				default:
					if(tabControl1.TabPages.Contains(tpGeneral))
					{
						tabControl1.SelectedTab = this.tpGeneral;
					}
					break;
			}
		}
		
		/// <summary>
		/// Reloads the person and fills the work, home and employee controls according to the
		/// current user's permissions, then reloads the tab controls. With checkForCancel it pumps
		/// messages at several points and returns false once m_fCancel is set; otherwise it returns
		/// true. It throws FriendlyException when the person cannot be found.
		/// </summary>
		public bool Requery(bool checkForCancel)
		{
			bool fIsEmployee;
			PersonXObjects p = null;
			EmployeeObjects e = null;
			PersonSelect oPersonSelect = null;
			PersonHome oPersonHome = null;
			ReadWriteEnum personalInfoPermission;
			ReadWriteEnum homePermission;

			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{
				//Requery Work Ctls
				personalInfoPermission = Permissions.GetPermissionOnAttributeForCurrentUser(cn, PermissionAttributeRWEnum.Work, m_iPersonID);

				//Requery Extranneous Stuff if the person is an employee
				Permissions.GetPermissionOnAttributeForCurrentUser(cn,PermissionAttributeRWEnum.Organizational,m_iPersonID);

				//Get True RoleMask
				if( personalInfoPermission == ReadWriteEnum.NoPermission )
				{
					// Without Work permission only the list-as, full name and role mask are read,
					// so oPersonSelect stays null and the work fields below are not filled.
					string fullName = "";
					if(!People.GetListAsFullNameRoleMask(cn, m_iPersonID, ref m_tListAs, ref fullName, ref m_iRoleMask))
					{
						throw new FriendlyException("The person could not be found. He may have been deleted.");
					}
					Text = fullName;
				}
				else
				{
					// With any Work permission the full work record is read; it supplies the
					// caption, ListAs, role mask and every work field set below.
					oPersonSelect = People.SelectWork(cn,m_iPersonID);
					if(oPersonSelect == null)
					{
						throw new FriendlyException("The person could not be found. He may have been deleted.");
					}
					Text = oPersonSelect.FullName;
					m_tListAs = oPersonSelect.ListAs;
					m_iRoleMask = oPersonSelect.RoleMask;	//must not be null
				}

				homePermission = Permissions.GetPermissionOnAttributeForCurrentUser(cn, PermissionAttributeRWEnum.Home, m_iPersonID);
			
				// The home record is read only with some Home permission; otherwise oPersonHome
				// stays null and the home controls keep their values.
				if( homePermission != ReadWriteEnum.NoPermission )
				{
					oPersonHome = WellaRia.People.SelectHome(cn,m_iPersonID);
				}

				if(checkForCancel)
				{
					Application.DoEvents();
					if(m_fCancel)
					{
						return false;
					}
				}

				// The Employee bit decides which employee controls are shown, loaded and later
				// saved.
				fIsEmployee = ( m_iRoleMask & PersonRoleEnum.Employee ) > 0;

				//employee might also be a person X
				bool fIsPersonX = fIsEmployee;

				// Because fIsPersonX copies the employee test, PersonX objects are loaded only for
				// employees.
				if( fIsPersonX )
				{
					p = new PersonXObjects(cn,m_iPersonID);
				}

				if( fIsEmployee )
				{
					e = new EmployeeObjects(cn,m_iPersonID);
				}

				if(checkForCancel)
				{
					Application.DoEvents();
					if(m_fCancel)
					{
						return false;
					}
				}

				// This must run before SetEmployeeControls: it shows the number and active
				// checkbox for every employee, and SetEmployeeControls then hides them again for a
				// user without org permission.
				ShowHideEmployeeControls( fIsEmployee );
				if( fIsEmployee )
				{
					SetEmployeeControls( e );
				}						

				ShowHidePersonXControls( fIsPersonX );

				if( fIsPersonX )
				{
					SetPersonXControls( p);
				}					
			} //cn

			if(checkForCancel)
			{
				Application.DoEvents();
				if(m_fCancel)
				{
					return false;
				}
			}

			// Work permission governs the name, contact, address, note and gender controls; the
			// gender label is enabled only with write access.
			ctlImportantPhone1.SetPermission(personalInfoPermission);
			ctlImportantContact1.SetPermission(personalInfoPermission);
			ctlWorkAddress1.SetPermission(personalInfoPermission);
			ctlName1.SetPermission(personalInfoPermission);
			ctlNote2.SetPermission(personalInfoPermission);
			ctlSelectGender1.SetPermission(personalInfoPermission);
			lblGender.Enabled = (personalInfoPermission & ReadWriteEnum.WriteAllowed) != 0;

			// Field values are copied only when the full work record was read.
			if( oPersonSelect != null )
			{
				ctlImportantPhone1.WorkFax = oPersonSelect.WorkFax;
				ctlImportantPhone1.HomeOfficePhone = oPersonSelect.HomeOfficePhone;
				ctlImportantPhone1.Pager = oPersonSelect.Pager;
				ctlImportantPhone1.TollFreePhone = oPersonSelect.TollFreePhone;
				ctlImportantContact1.WorkEmail = oPersonSelect.WorkEmail;
				ctlImportantPhone1.MobilePhone = oPersonSelect.MobilePhone;
				ctlImportantContact1.WorkPhone = oPersonSelect.WorkPhone;
				ctlImportantContact1.Extension = oPersonSelect.Extension;
				ctlImportantContact1.WorkPhoneNote = oPersonSelect.WorkPhoneNote;
				//
				ctlWorkAddress1.WorkAddress = oPersonSelect.WorkAddress;
				ctlWorkAddress1.WorkAddress2 = oPersonSelect.WorkAddress2;
				ctlWorkAddress1.WorkCity = oPersonSelect.WorkCity;
				ctlWorkAddress1.WorkState = oPersonSelect.WorkState;
				ctlWorkAddress1.WorkZip = oPersonSelect.WorkZip;
				ctlWorkAddress1.WorkCountry = oPersonSelect.WorkCountry;
				//
				ctlName1.Title = oPersonSelect.Title;
				ctlName1.First = oPersonSelect.FirstName;
				ctlName1.Middle = oPersonSelect.MiddleName;
				ctlName1.Last = oPersonSelect.LastName;
				ctlName1.Suffix = oPersonSelect.Suffix;
				ctlName1.Credentials = oPersonSelect.Credentials;
				//
				lblCheckedOutEquipment.Text = "Equipment Checked Out to " + oPersonSelect.FirstName;
				//
				ctlNote2.Text = oPersonSelect.Note;
				//
				ctlSelectGender1.Male = oPersonSelect.Male;
			}

			if(checkForCancel)
			{
				Application.DoEvents();
				if(m_fCancel)
				{
					return false;
				}
			}

			//Requery Home Ctls
			ctlHomeContact1.SetPermission(homePermission);
			// Home permission governs both home controls, whether or not a home record was read.
			ctlHomeAddress1.SetPermission(homePermission);
			if( oPersonHome != null )
			{
				ctlHomeContact1.Email = oPersonHome.HomeEmail;		
				ctlHomeContact1.HomePhone = oPersonHome.HomePhone;
				ctlHomeContact1.HomeFax = oPersonHome.HomeFax;
				//
				ctlHomeAddress1.HomeAddress = oPersonHome.Address;
				ctlHomeAddress1.HomeAddress2 = oPersonHome.Address2;
				ctlHomeAddress1.HomeCity = oPersonHome.City;
				ctlHomeAddress1.HomeState = oPersonHome.State;
				ctlHomeAddress1.HomeZip = oPersonHome.Zip;
				ctlHomeAddress1.HomeCountry = oPersonHome.Country;
			}

			if(checkForCancel)
			{
				Application.DoEvents();
				if(m_fCancel)
				{
					return false;
				}
			}

			// Notes or communications are reloaded whatever their visibility.
			if(m_fNotesVisible)
                ctlNotes1.Requery();
            else
                ctlCommunications.Requery(m_iPersonID);

			// From here each tab control is reloaded only if visible; a hidden one gets its
			// EmployeeID set to null, so its VisibleChanged handler sees a mismatch with
			// m_iPersonID and loads it when first shown. Before the form is on screen Visible
			// reports false, so during ResumeShow most tabs load lazily.
			if(this.ctlTasks1.Visible)
				ctlTasks1.Requery();
			else
				m_oTaskFilter.RegardingID.IsNull = true;

			// The leave control also gets the seniority date now in ctlSeniority1.
			if(ctlLeaveEmployee1.Visible)
				ctlLeaveEmployee1.Requery(m_iPersonID, ctlSeniority1.SeniorityBegins);
			else
				ctlLeaveEmployee1.EmployeeID.IsNull = true;
			
			if(ctlReviews.Visible)
				ctlReviews.Requery(m_iPersonID);
			else
				ctlReviews.EmployeeID.IsNull = true;

			if (ctlEmployeeDeductions1.Visible)
				ctlEmployeeDeductions1.Requery(m_iPersonID);
			else
				ctlEmployeeDeductions1.EmployeeID.IsNull = true;

			if(ctlBenefits1.Visible)
				ctlBenefits1.Requery(m_iPersonID);
			else
				ctlBenefits1.EmployeeID.IsNull = true;
			
			if(ctlTDRPs1.Visible)
				ctlTDRPs1.Requery(m_iPersonID);
			else
				ctlTDRPs1.EmployeeID.IsNull = true;
			
			if(ctlCompensations.Visible)
				ctlCompensations.Requery(m_iPersonID);
			else
				ctlCompensations.EmployeeID.IsNull = true;

			if(ctlTimeCard.Visible)
				RequeryTimeCard();
			else
				ctlTimeCard.EmployeeID.IsNull = true;

			// Projects has no stale marker; ctlProjects_VisibleChanged loads it only while it is
			// not yet initialized.
			if(ctlProjects.Visible)
				RequeryEmployeeProjects();

			if(checkForCancel)
			{
				Application.DoEvents();
				if(m_fCancel)
				{
					return false;
				}
			}

			//Requery Custom Controls
			if(ctlCustom.Visible)
				RequeryCustomControls();
			else
				ctlCustom.Requeried = false;

			// The equipment list is loaded with the Available filter, then EmployeeID records
			// which person it was loaded for.
			if(ctlEquipmentOut.Visible)
			{
				ctlEquipmentOut.Requery(EquipmentFilter.Available());
				ctlEquipmentOut.EmployeeID.ID = m_iPersonID;
			}
			else
				ctlEquipmentOut.EmployeeID.IsNull = true;

			if(ctlEquipment.Visible)
				ctlEquipment.Requery(m_iPersonID);
			else
				ctlEquipment.EmployeeID.IsNull = true;

			return true;
		}

		/// <summary>
		/// Builds the full name from the name fields, or returns the caption when ctlName1 is
		/// disabled; the caption is set from the database name by Requery and after each save.
		/// Dialogs and the leave control use it as the display name.
		/// </summary>
		private string GetFullName()
		{
			if(!ctlName1.Enabled)
			{
				return Text;
			}
			return People.GetFullName(ctlName1.First, ctlName1.Middle, ctlName1.Last, ctlName1.Suffix);
		}

		/// <summary>
		/// Built from the current, possibly unsaved, name fields; used for folder paths and the
		/// save confirmation.
		/// </summary>
		private string GetListAs()
		{
			return People.GetListAs(ctlName1.First, ctlName1.Middle, ctlName1.Last, ctlName1.Suffix);
		}

		/// <summary>
		/// Callback given to the benefits, TDRP and leave controls.
		/// </summary>
		private DateTime GetSeniority()
		{
			return ctlSeniority1.SeniorityBegins;
		}
		
		private void ctlOrganization1_PreferredHeightChanged(object sender, EventArgs e)
		{
			AdjustOrgHeight();
		}

		/// <summary>
		/// Places the security panel 16 pixels under the org control's preferred bottom; with the
		/// org control at top 20 and a preferred height of 100, the panel goes to 136.
		/// </summary>
		private void AdjustOrgHeight()
		{
			ctlOrganization1.Height = ctlOrganization1.PreferredHeight;
			pnlSecurity.Top = ctlOrganization1.Top + ctlOrganization1.PreferredHeight + 16;
		}

		/// <summary>
		/// Shows every employee-only control for employees and hides them for others;
		/// SetEmployeeControls may then hide the number and active checkbox again by permission.
		/// </summary>
		private void ShowHideEmployeeControls(bool isEmployee)
		{
			this.ctlOrganization1.Visible = isEmployee;
			this.chkActiveEmployee.Visible = isEmployee;
			this.ctlStatusButtons1.Visible = isEmployee;
			
			this.ctlStatusButtons2.Visible = isEmployee;
			
			this.ctlSeniority1.Visible = isEmployee;
			this.ctlNumber.Visible = isEmployee;
		}

		/// <summary>
		/// Shared by the invoice and advance-pay checkboxes.
		/// </summary>
		private void BenefitInvoicesChanged(object sender, EventArgs e)
		{
			m_fDirtyBenefitInvoices = true;
			btnSave.Enabled = true;
		}

		private void BenefitPaymentsChanged(object sender, EventArgs e)
		{
			m_fDirtyBenefitPayments = true;
			btnSave.Enabled = true;
		}

		/// <summary>
		/// Applies each employee permission to its control and copies values only where the user
		/// may read them, so no part of e that the permission withholds is touched. It relies on
		/// ShowHideEmployeeControls having run first.
		/// </summary>
		private void SetEmployeeControls(EmployeeObjects e)
		{
			ctlLeaveEmployee1.SetPermission(e.EmployeeLeaveDetailPendingPermission,
				e.EmployeeLeaveDetailApprovedPermission,
				e.EmployeeLeaveAccrualPlanPermission,
				e.EmployeeLeaveSummaryPermission);
			ctlTimeCard.SetPermission(e.TimecardPermission);
            ctlTerminalLink.SetPermission(e.TerminalSyncPermission);

			ctlBenefitInvoices.SetPermission(e.EmployeeBINVPermission);
			ctlBenefitPayments.SetPermission(e.EmployeeBPMTPermission);

			// With no permission or no invoice record, the denial label is shown instead of the
			// checkboxes.
			if(e.EmployeeBINVPermission == ReadWriteCreateDeleteEnum.NoPermission || e.BenefitInvoices == null)
			{
				lblInvoicesPermissionDenied.Visible = true;
				chkInvoiceBenefits.Visible = false;
				chkAdvancePay.Visible = false;
			}
			else
			{
				lblInvoicesPermissionDenied.Visible = false;
				chkInvoiceBenefits.Visible = true;
				chkAdvancePay.Visible = true;
				// The checkboxes are editable only with write or create permission.
				chkInvoiceBenefits.Enabled = (e.EmployeeBINVPermission & (ReadWriteCreateDeleteEnum.WriteAllowed | ReadWriteCreateDeleteEnum.CreateAllowed)) != 0;
				// The handler is detached while the stored value is loaded, so loading neither
				// enables save nor sets the dirty flag, and it is attached again right after.
				this.chkInvoiceBenefits.CheckedChanged -= new System.EventHandler(this.BenefitInvoicesChanged);
				this.chkInvoiceBenefits.Checked = e.BenefitInvoices.BatchCreateInvoice;
				this.chkInvoiceBenefits.CheckedChanged += new System.EventHandler(this.BenefitInvoicesChanged);

				this.chkAdvancePay.CheckedChanged -= new System.EventHandler(this.BenefitInvoicesChanged);
				this.chkAdvancePay.Checked = e.BenefitInvoices.AdvancePay;
				this.chkAdvancePay.CheckedChanged += new System.EventHandler(this.BenefitInvoicesChanged);
			}
			if(e.EmployeeBPMTPermission == ReadWriteCreateDeleteEnum.NoPermission || e.BenefitPayments == null )
			{
				lblPaymentsPermissionDenied.Visible = true;
				chkNSF.Visible = false;
			}
			else
			{
				lblPaymentsPermissionDenied.Visible = false;
				chkNSF.Visible = true;
				chkNSF.Enabled = (e.EmployeeBPMTPermission & (ReadWriteCreateDeleteEnum.WriteAllowed | ReadWriteCreateDeleteEnum.CreateAllowed)) != 0;
				this.chkNSF.CheckedChanged -= new System.EventHandler(this.BenefitPaymentsChanged);
				this.chkNSF.Checked = e.BenefitPayments.NSF;
				this.chkNSF.CheckedChanged += new System.EventHandler(this.BenefitPaymentsChanged);
			}

			ctlReviews.SetPermission(e.ReviewsPermission);

			ctlEmployeeDeductions1.SetPermission(e.EmployeeBenefitsPermission);

			ctlEquipment.SetPermission(e.EquipmentPermission);
			// The checked-out equipment label is enabled only with the read bit.
			lblCheckedOutEquipment.Enabled = (e.EquipmentPermission & ReadWriteCreateDeleteEnum.Read) != 0;
			ctlEquipmentOut.SetPermission(e.EquipmentPermission);

			m_fEnableCompensationTip = (e.CompensationPermission & ReadWriteCreateDeleteEnum.WriteAllowed) != 0;
			ctlCompensations.SetPermission(e.CompensationPermission);

			ctlBenefits1.SetPermission(e.EmployeeBenefitsPermission, e.BenefitsPermission);
			ctlTDRPs1.SetPermission(e.EmployeeBenefitsPermission, e.BenefitsPermission);

			ctlSecurityAccount1.SetPermission(e.AccountPermission);
			if(e.AccountPermission != ReadWriteEnum.NoPermission)
				ctlSecurityAccount1.Account = e.Account.Account;

			// Number and active checkbox are visible with any org permission and editable only
			// with write.
			ctlNumber.Visible = e.OrgPermission != ReadWriteEnum.NoPermission;
			ctlNumber.Enabled = (e.OrgPermission & ReadWriteEnum.WriteAllowed) != 0;
			chkActiveEmployee.Visible = e.OrgPermission != ReadWriteEnum.NoPermission;
			chkActiveEmployee.Enabled = (e.OrgPermission & ReadWriteEnum.WriteAllowed) != 0;
			this.ctlDOH1.SetPermission(e.OrgPermission);
			this.ctlOrganization1.SetPermission(e.OrgPermission, e.DelegatedManagerPermission);
			this.ctlStatusButtons1.SetPermission(e.OrgPermission);
			this.ctlTerminalLink.SetPermission(e.TerminalSyncPermission);
            if (e.TerminalSyncPermission != ReadWriteEnum.NoPermission)
            {
                ctlTerminalLink.SetValues(e.TerminalSync);
            }

			this.ctlSeniority1.SetPermission(e.OrgPermission);
			// Org values are copied only with org permission; the ActiveEmployee setter keeps this
			// load from marking the form dirty.
			if(e.OrgPermission != ReadWriteEnum.NoPermission)
			{
				this.ctlOrganization1.Requery(e.Org.ManagerID, "", true);
				this.ActiveEmployee = e.Org.ActiveEmployee;
				this.ctlDOH1.SetDate(e.Org.DOH);
				this.ctlOrganization1.DepartmentID = e.Org.DepartmentID;
				this.ctlOrganization1.DivisionID = e.Org.DivisionID;
				this.ctlOrganization1.ShiftID = e.Org.ShiftID;
				this.ctlOrganization1.LocationID = e.Org.LocationID;
				this.ctlOrganization1.UserFieldID = e.Org.UserField1;
				this.ctlSeniority1.SeniorityBegins = e.Org.SeniorityBegins;
				// Both status-button sets are told the person is employed when not terminated.
				this.ctlStatusButtons1.Requery(!e.Terminated);
				this.ctlStatusButtons2.Requery(!e.Terminated);
				this.ctlNumber.EmployeeNumber = e.Org.EmployeeNumber;

				// The freeze baseline is recorded here on load and again after each committed
				// save.
				m_dtOldSeniorityBegins = this.ctlSeniority1.SeniorityBegins;
			}
			
			if(e.DelegatedManagerPermission != ReadWriteEnum.NoPermission)
			{
				this.ctlOrganization1.DelegatedManagerID = e.DelegatedManager.DelegatedManagerID;
			}

			ctlEmployeePayroll1.SetPermission(e.PayPermission);
			ctlEmployeePayroll3.SetPermission(e.PayPermission);
			// Pay fields are split over two payroll controls and copied only with pay permission.
			if(e.PayPermission != ReadWriteEnum.NoPermission)
			{
				ctlEmployeePayroll1.FilingStatusID = e.Pay.FilingStatusID;
				ctlEmployeePayroll1.FITExemptions = e.Pay.FITExemptions;
				ctlEmployeePayroll1.PayrollDelay = e.Pay.PayrollDelay;
				
				ctlEmployeePayroll3.Salaried = e.Pay.Salaried;
				ctlEmployeePayroll3.OTBasis = e.Pay.OTBasis;
				ctlEmployeePayroll3.DirectDepositAccountNumber = e.Pay.DirectDepositAccountNumber;
			}

			this.ctlCOBRA1.SetPermission(e.EmployeeBenefitsPermission);
			// COBRA values are governed by the employee benefits permission.
			if(e.EmployeeBenefitsPermission != ReadWriteEnum.NoPermission)
			{
				this.ctlCOBRA1.FirstPaymentDue = e.COBRA.FirstPaymentDue;
				this.ctlCOBRA1.NextPaymentDue = e.COBRA.NextPaymentDue;
				this.ctlCOBRA1.Declined = e.COBRA.Declined;
				this.ctlCOBRA1.Eligible = e.COBRA.Eligible;
				this.ctlCOBRA1.Notified = e.COBRA.Notified;
				this.ctlCOBRA1.Expires = e.COBRA.Expires;
				this.ctlCOBRA1.FirstEnrolled = e.COBRA.FirstEnrolled;
				this.ctlCOBRA1.LastEnrolled = e.COBRA.LastEnrolled;
				this.ctlCOBRA1.FirstQE = e.COBRA.FirstQEID;
				this.ctlCOBRA1.FirstQEDate = e.COBRA.FirstQEDate;
				this.ctlCOBRA1.LastQE = e.COBRA.LastQEID;
				this.ctlCOBRA1.LastQEDate = e.COBRA.LastQEDate;
				this.ctlCOBRA1.Track = e.COBRA.Track;
			}

			// Without review permission the denial panel replaces the date picker; changing the
			// date needs write access.
			this.pnlNoPermissionReview.Visible = (e.ReviewPermission == ReadWriteEnum.NoPermission);
			this.dtpNextReview.Visible = (e.ReviewPermission != ReadWriteEnum.NoPermission);
			this.lblNextReview.Enabled = (e.ReviewPermission & ReadWriteEnum.WriteAllowed) != 0;
			this.dtpNextReview.Enabled = (e.ReviewPermission & ReadWriteEnum.WriteAllowed) != 0;
			if(e.ReviewPermission != ReadWriteEnum.NoPermission)
			{
				this.dtpNextReview.Value = e.Review.NextPerformanceReview;
			}
		}

		/// <summary>
		/// Personal fields are loaded only when the personal permission allows some access.
		/// </summary>
		private void SetPersonXControls(PersonXObjects p)
		{
			ReadWriteEnum iPersonalPermission = p.PersonalPermission;

			ctlPersonalInfo1.SetPermission(iPersonalPermission);
			if(iPersonalPermission != ReadWriteEnum.NoPermission)
			{
				ctlPersonalInfo1.LoadFields(p.PersonX);
			}
		}

		/// <summary>
		/// Has an empty body, so the call in Requery changes nothing.
		/// </summary>
		private void ShowHidePersonXControls(bool isPersonX)
		{
		}

		/// <summary>
		/// Returns true when nothing is unsaved or when the user agrees to save, which goes through
		/// Save(false); returns false only when the user declines.
		/// </summary>
		private bool IsClean()
		{
			DialogResult res = DialogResult.Yes;
			if(btnSave.Enabled)
			{
				res = MessageBox.Show(this, "You must save your changes before you can " +
					"classify this person. Do you want to save your changes now?", 
					"Save Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if(res == DialogResult.Yes)
					Save(false);
			}
			return res == DialogResult.Yes;
		}

		/// <summary>
		/// The setter changes the checkbox with its handler detached, so code changes do not mark
		/// the form dirty while user clicks still do.
		/// </summary>
		public bool ActiveEmployee
		{
			get
			{ 
				return this.chkActiveEmployee.Checked;
			}
			set
			{	
				EventHandler fn = new EventHandler(HandleDirtyActiveEmployee);
				this.chkActiveEmployee.CheckedChanged -= fn;
				this.chkActiveEmployee.Checked = value;
				this.chkActiveEmployee.CheckedChanged += fn;
			}
		}

		/// <summary>
		/// Each role test checks a single bit of the mask read by Requery.
		/// </summary>
		private bool IsEmployee()
		{
			return (this.m_iRoleMask & PersonRoleEnum.Employee) != 0;
		}

		private bool IsRecruiter()
		{
			return (this.m_iRoleMask & PersonRoleEnum.Recruiter) != 0;
		}

		private bool IsPhysician()
		{
			return (this.m_iRoleMask & PersonRoleEnum.Physician) != 0;
		}

		private bool IsApplicant()
		{
			return (this.m_iRoleMask & PersonRoleEnum.Applicant) != 0;
		}

		/// <summary>
		/// btnSave.Enabled is the single record of unsaved changes.
		/// </summary>
		public bool Dirty
		{
			get
			{ 
				return btnSave.Enabled;
			}
		}

		private void HandleDirty()
		{
			this.btnSave.Enabled = true;
		}

		private void HandleDirty(object sender, System.EventArgs e)
		{
			this.HandleDirty();
		}

		private void HandleDirtyGender(object sender, System.EventArgs e)
		{
			this.btnSave.Enabled = true;
			this.m_fDirtyGender = true;
		}
		
		private void HandleDirtyActiveEmployee(object sender, System.EventArgs e)
		{
			this.btnSave.Enabled = true;
			this.m_fDirtyActiveEmployee = true;
		}
				
		private void HandleDirtyNextReview(object sender, System.EventArgs e)
		{
			this.btnSave.Enabled = true;
			this.m_fDirtyNextReview = true;
		}

		public PeriodOption LeaveFilterPeriod
		{
			get
			{
				return ctlLeaveEmployee1.LeaveFilterPeriod;
			}
		}

		/// <summary>
		/// Asks for confirmation unless the user turned it off; the don't-ask choice is stored
		/// whatever the answer.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if( this.btnSave.Enabled )
			{
				bool iResult = true;
				if(!m_oGlobal.UserSettings.ShowConfirmApplyChangeToPersonNot)
				{
					using(frmConfirm frm = new frmConfirm()) 
					{
						iResult = frm.ShowDialog(this, "Confirm Save", 
							"Are you sure that you want to save these changes to " + 
							GetListAs()) ;
						m_oGlobal.UserSettings.ShowConfirmApplyChangeToPersonNot = frm.DontAskAnymore;
					}
				}
				if(iResult)
				{
					Save(false);
				}
			}//if
		}//private

		/// <summary>
		/// The flag is kept in a field because frmBusyMessage calls MySave2 through a parameterless
		/// delegate; only MaybeFreezeAccrual passes true.
		/// </summary>
		private void Save(bool freezeAccrual)
		{ 
			m_fFreezeAccrual = freezeAccrual;

			frmBusyMessage frm = new frmBusyMessage();
			frm.ShowDialog(this, new VoidDelegate(this.MySave2), "Saving changes...");
		}

		bool m_fFreezeAccrual;

		/// <summary>
		/// Writes each dirty part inside one transaction, so the changes are committed together or
		/// not at all. On any exception a rollback is tried, its own failure is ignored, and the
		/// first exception is thrown again. After the commit it refreshes the grid, caption and
		/// dirty state.
		/// </summary>
		private void MySave2()
		{
			using( SqlConnection cn = m_oGlobal.OpenConnection())
			{
				SqlTransaction t = cn.BeginTransaction();

				try
				{
					Company.GetServerVersion(t);

					Person person = new Person();

					// Home fields are written together when either home control changed.
					if(ctlHomeContact1.Dirty || ctlHomeAddress1.Dirty  )
					{
						PersonHome HomeObject = new PersonHome();
						//
						HomeObject.Address = ctlHomeAddress1.HomeAddress;
						HomeObject.Address2 = ctlHomeAddress1.HomeAddress2;
						HomeObject.City = ctlHomeAddress1.HomeCity;
						HomeObject.Country = ctlHomeAddress1.HomeCountry;
						HomeObject.State = ctlHomeAddress1.HomeState;
						HomeObject.Zip = ctlHomeAddress1.HomeZip;
						//
						HomeObject.HomeEmail = ctlHomeContact1.Email;
						HomeObject.HomeFax = ctlHomeContact1.HomeFax;
						HomeObject.HomePhone = ctlHomeContact1.HomePhone;
						//					
						HomeObject.Update( t, m_iPersonID);
					}

					// Accrual is locked in with the new seniority date before the org record below
					// writes that date, within the same transaction.
					if(m_fFreezeAccrual)
					{
						EmployeeLeaves.LockInAccrualBeforeSeniorityChange(t,m_iPersonID,ctlSeniority1.SeniorityBegins);
						
					}

					// Employee-only records are written only when the role mask has the Employee
					// bit.
					if( this.IsEmployee() )
					{
						if(ctlTerminalLink.Dirty)
						{
							ctlTerminalLink.Save(t);
						}
	
						// The org record is rebuilt from every org control and written whole when
						// any of them changed.
						if(ctlOrganization1.DirtyOrg || ctlNumber.Dirty 
							|| ctlSeniority1.Dirty || this.m_fDirtyActiveEmployee)
						{
							EmployeeOrg OrgObj = new EmployeeOrg();
							OrgObj.ActiveEmployee = chkActiveEmployee.Checked;
							OrgObj.DepartmentID = ctlOrganization1.DepartmentID;
							OrgObj.DivisionID = ctlOrganization1.DivisionID;
							OrgObj.UserField1 = ctlOrganization1.UserFieldID;
							OrgObj.ManagerID = ctlOrganization1.ManagerID;
							OrgObj.SeniorityBegins = ctlSeniority1.SeniorityBegins;
							OrgObj.ShiftID = ctlOrganization1.ShiftID;
							OrgObj.LocationID = ctlOrganization1.LocationID;
							OrgObj.EmployeeNumber = ctlNumber.EmployeeNumber;
							OrgObj.Update(t, m_iPersonID);
						}
						
						if(ctlOrganization1.DirtyDelegatedManager)
						{
							EmployeeDelegatedManager DelegatedObj = new EmployeeDelegatedManager();
							DelegatedObj.DelegatedManagerID = ctlOrganization1.DelegatedManagerID;
							DelegatedObj.Update(t, m_iPersonID);
						}
						
						if(ctlCOBRA1.Dirty )
						{
							EmployeeCOBRA COBRAObj = new EmployeeCOBRA();
							COBRAObj.Track = ctlCOBRA1.Track;
							COBRAObj.FirstPaymentDue = ctlCOBRA1.FirstPaymentDue;
							COBRAObj.NextPaymentDue = ctlCOBRA1.NextPaymentDue;
							COBRAObj.Declined = ctlCOBRA1.Declined;
							COBRAObj.Eligible = ctlCOBRA1.Eligible;
							COBRAObj.Notified = ctlCOBRA1.Notified;
							COBRAObj.Expires = ctlCOBRA1.Expires;
							COBRAObj.FirstEnrolled = ctlCOBRA1.FirstEnrolled;
							COBRAObj.LastEnrolled = ctlCOBRA1.LastEnrolled;
							COBRAObj.FirstQEID = ctlCOBRA1.FirstQE;
							COBRAObj.FirstQEDate = ctlCOBRA1.FirstQEDate;
							COBRAObj.LastQEID = ctlCOBRA1.LastQE;
							COBRAObj.LastQEDate = ctlCOBRA1.LastQEDate;
							COBRAObj.Update(t, m_iPersonID);
						}

						if( m_fDirtyNextReview )
						{
							EmployeeReviewInfo ReviewObject = new EmployeeReviewInfo();
							ReviewObject.NextPerformanceReview = dtpNextReview.Value;
							ReviewObject.Update( t, this.m_iPersonID);
						}

						if( m_fDirtyBenefitInvoices )
						{
							EmployeeBINV BINVObject = new EmployeeBINV();

							BINVObject.BatchCreateInvoice = chkInvoiceBenefits.Checked;
							BINVObject.AdvancePay = chkAdvancePay.Checked;

							BINVObject.Update(t, m_iPersonID);
						}

						if( m_fDirtyBenefitPayments )
						{
							EmployeeBPMT BPMTObject = new EmployeeBPMT();

							BPMTObject.NSF = chkNSF.Checked;

							BPMTObject.Update(t, m_iPersonID);
						}

						// The pay record is rebuilt from both payroll controls when either is
						// dirty.
						if(ctlEmployeePayroll3.Dirty || ctlEmployeePayroll1.Dirty)
						{
							EmployeePayStep PayObject = new EmployeePayStep();
							PayObject.Salaried = ctlEmployeePayroll3.Salaried;
							PayObject.OTBasis = ctlEmployeePayroll3.OTBasis;
							PayObject.FilingStatusID = ctlEmployeePayroll1.FilingStatusID;
							PayObject.PayrollDelay = ctlEmployeePayroll1.PayrollDelay;
							PayObject.FITExemptions = ctlEmployeePayroll1.FITExemptions;
							PayObject.DirectDepositAccountNumber = ctlEmployeePayroll3.DirectDepositAccountNumber;
							PayObject.Update(t, this.m_iPersonID);
						}
					}

					if(ctlPersonalInfo1.Dirty)
					{
						PersonExtended PersonalObject = ctlPersonalInfo1.GetPersonExtended();
						PersonalObject.Update(t, m_iPersonID);
					}
				
					// The person record is rebuilt from all work, name and contact fields when any
					// of them changed.
					if(ctlWorkAddress1.Dirty || ctlName1.Dirty || this.ctlImportantContact1.Dirty
					   || this.ctlImportantPhone1.Dirty || this.ctlNote2.Dirty || m_fDirtyGender)
					{
						person.HomeOfficePhone = ctlImportantPhone1.HomeOfficePhone;
						person.MobilePhone = ctlImportantPhone1.MobilePhone;
						person.Pager = ctlImportantPhone1.Pager;
						person.TollFreePhone = ctlImportantPhone1.TollFreePhone;
						person.WorkFax = ctlImportantPhone1.WorkFax;
						//
						person.Extension = ctlImportantContact1.Extension;
						person.FirstName = ctlName1.First;
						person.LastName= ctlName1.Last;
						person.Male = this.ctlSelectGender1.Male;
						person.MiddleName = ctlName1.Middle;
						person.Note = ctlNote2.Text;
						person.Suffix = ctlName1.Suffix;
						person.Credentials = ctlName1.Credentials;
						person.Title = ctlName1.Title;
						//
						person.WorkAddress = ctlWorkAddress1.WorkAddress;
						person.WorkAddress2 = ctlWorkAddress1.WorkAddress2;
						person.WorkCity = ctlWorkAddress1.WorkCity;
						person.WorkCountry = ctlWorkAddress1.WorkCountry;
						person.WorkEmail = ctlImportantContact1.WorkEmail;
						person.WorkPhone = ctlImportantContact1.WorkPhone;
						person.WorkPhoneNote = ctlImportantContact1.WorkPhoneNote;
						person.WorkState = ctlWorkAddress1.WorkState;
						person.WorkZip = ctlWorkAddress1.WorkZip;
						//
						person.Update( t, m_iPersonID);
					}

					this.lblCheckedOutEquipment.Text 
						= "Equipment Checked Out to " + this.ctlName1.First;

					if(ctlSecurityAccount1.Dirty)
					{
						ctlSecurityAccount1.Save(t, m_iPersonID);
					}

					if(ctlLeaveEmployee1.Dirty)
					{
						ctlLeaveEmployee1.Save(t);
					}

					if(ctlCustom.Dirty)
					{
						ctlCustom.Save(t);
					}

					if(ctlReviews.Dirty)
					{
						ctlReviews.Save(t);
					}

					if (ctlEmployeeDeductions1.Dirty)
					{
						ctlEmployeeDeductions1.Save(t);
					}

					if(ctlTimeCard.Dirty)
					{
						ctlTimeCard.Save(t);
					}

					if(ctlTerminalLink.Dirty)
					{
						ctlTerminalLink.Save(t);
					}

					if(ctlProjects.Dirty)
					{
						ctlProjects.Save(t);
					}

					if(m_fDirtySchema)
					{
						Employees.UpdateTimecardSchemaID(t,m_iPersonID,ctlTimeCard.SchemaID);
					}					
					
					t.Commit();
				}
				catch
				{
					try
					{
						t.Rollback();
					}
					catch
					{}
					throw;
				}

				// The baseline moves only after a commit, so a failed save keeps the old date for
				// MaybeFreezeAccrual.
				m_dtOldSeniorityBegins = ctlSeniority1.SeniorityBegins;
			}

			// The dirty flags are read here, before the resets below; the grid window gets the new
			// list-as and org IDs only when the name or org changed.
			if(ctlName1.Dirty || ctlOrganization1.DirtyOrg)
			{
				m_oPeopleExplorer.Update(m_iPersonID, People.GetListAs(ctlName1.First, ctlName1.Middle, ctlName1.Last, ctlName1.Suffix),
				ctlOrganization1.DepartmentID,ctlOrganization1.LocationID,ctlOrganization1.DivisionID);
			}

            // Caption and stored ListAs now follow the saved name.
            string fullName = GetFullName();
			this.Text = fullName;
			lblCheckedOutEquipment.Text = "Equipment Checked Out to " + ctlName1.First;
            m_tListAs = GetListAs();
		
			// Row-based controls accept their changes only when dirty; the other controls just
			// have their flags reset.
			if(this.ctlReviews.Dirty)
				this.ctlReviews.AcceptChanges();

			if (ctlEmployeeDeductions1.Dirty)
				this.ctlEmployeeDeductions1.AcceptChanges();
			
			if(this.ctlTimeCard.Dirty)
				this.ctlTimeCard.AcceptChanges();

            this.ctlTerminalLink.Dirty = false;
			
			if(ctlProjects.Dirty)
				ctlProjects.AcceptChanges();
			
			this.ctlLeaveEmployee1.Dirty = false;
			//Stop dirty status at right panel
			
			//Stop dirty status at left panel
			this.ctlEmployeePayroll1.Dirty = false;
			this.ctlEmployeePayroll3.Dirty = false;
			this.ctlSecurityAccount1.Dirty = false;
			this.ctlCustom.Dirty = false;
						
			//Dirty = false from controls
			this.ctlWorkAddress1.Dirty = false;
			this.ctlName1.Dirty = false;
			this.ctlHomeContact1.Dirty = false;
			this.ctlHomeAddress1.Dirty = false;
			this.ctlOrganization1.Dirty = false;
			this.ctlPersonalInfo1.Dirty = false;
			this.ctlImportantContact1.Dirty = false;
			this.ctlImportantPhone1.Dirty = false;
			this.ctlSeniority1.Dirty = false;
			this.ctlCOBRA1.Dirty = false;
			this.ctlNumber.Dirty = false;
			
			//Dirty = false from this	
			this.m_fDirtyNextReview = false;
			this.m_fDirtyActiveEmployee = false;
			this.ctlNote2.Dirty = false;
			this.m_fDirtyGender = false;
			m_fDirtySchema = false;

			this.btnSave.Enabled = false;

			// Refreshes this person's row in the grid after the save.
			this.m_oGridLock.RequeryRowInGrid(this.m_iPersonID);
		}

		/// <summary>
		/// Refuses to delete while the active box is checked, disabled or hidden, which covers
		/// non-employees and users without org write access. The form is hidden while the grid
		/// deletes; if that fails the form is shown again, and on success save is disabled first so
		/// closing does not ask to save.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if(chkActiveEmployee.Checked || !chkActiveEmployee.Enabled || !chkActiveEmployee.Visible)
			{
				StandardMsgs.Warn(this,"You cannot delete an active employee. First inactivate the employee and then try again.",
					"Cannot Delete Active Employee");
				return;
			}

			string fullName = People.GetFullName(ctlName1.First, ctlName1.Middle, ctlName1.Last, ctlName1.Suffix);

			Visible = false;
			if( m_oPeopleExplorer.DeleteAndRefresh(m_iPersonID) )
			{
				btnSave.Enabled = false;
				this.Close();

				StandardMsgs.Inform("Deleted " + fullName, "Deleted Person");
			}
			else
			{
				Visible = true;
			}

		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Given to the leave control; offers to save a changed seniority date and returns true
		/// only when none is left unsaved.
		/// </summary>
		private bool CleanSeniority()
		{
			if(ctlSeniority1.Dirty)
			{
				DialogResult result = StandardMsgs.Ask(this,"You must save the seniority change before opening leave accrual. Do you want to save your changes now?","Save Changes?");
				if(result == DialogResult.Yes)
				{
					Save(false);
				}
			}
			return !ctlSeniority1.Dirty;
		}

		/// <summary>
		/// SaveChanges is told whether unsaved changes exist; Save saves before closing and Cancel
		/// keeps the form open. When closing proceeds, the leave control unsubscribes, the grid row
		/// is unlocked, and m_fCancel stops an unfinished ResumeShow at its next check.
		/// </summary>
		private void frmPerson_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = false;
			SaveChangesResult res = StandardMsgs.SaveChanges(MdiParent,btnSave.Enabled);
			if(res == SaveChangesResult.Save)
			{
				this.Save(false);
			}
			else if(res == SaveChangesResult.Cancel)
			{
				e.Cancel = true;
			}

			if(!e.Cancel)
			{
				if(this.ctlLeaveEmployee1 != null)this.ctlLeaveEmployee1.Unsubscribe();
				if(m_oGridLock != null ) m_oGridLock.UnlockRowInGrid(m_iPersonID);
				m_fCancel = true;
			}
		}

		/// <summary>
		/// Loads compensations when they belong to someone else or were marked stale. The
		/// no-employment tip is queued, so it runs after this event, only with write access, an
		/// empty list and the tip setting on.
		/// </summary>
		private void ctlCompensations_VisibleChanged(object sender, System.EventArgs e)
		{
			if(!ctlCompensations.EmployeeID.Equals(m_iPersonID))
			{
				ctlCompensations.Requery(m_iPersonID);

				if( m_fEnableCompensationTip && ctlCompensations.Items.Count == 0 && m_oGlobal.UserSettings.ShowTipIfNoEmployment ) 
				{
					m_oAsyncCommand.Push(AsyncCommandEnum.AddEmployment);
					timer1.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Initializes the expense control once, then reloads it on every visibility change, hiding
		/// included.
		/// </summary>
		private void tpExpenses_VisibleChanged(object sender, System.EventArgs e)
		{
			if(!ctlExpenses.Initialized)
			{
				ctlExpenses.Init(m_oGlobal, m_iPersonID);
			}
			ctlExpenses.Requery();
		}

		private void ctlReviews_VisibleChanged(object sender, System.EventArgs e)
		{
			if(!ctlReviews.EmployeeID.Equals(m_iPersonID))
			ctlReviews.Requery(m_iPersonID);
		}
	
		/// <summary>
		/// Loads projects only on the first showing; later showings keep what is there.
		/// </summary>
		private void ctlProjects_VisibleChanged(object sender, EventArgs e)
		{
			if(!ctlProjects.Initialized)
			{
				RequeryEmployeeProjects();
			}
		}

		private void RequeryEmployeeProjects()
		{
			if(!ctlProjects.Initialized)
			{
				ctlProjects.Init(m_oGlobal,SelectPersonOptionEnum.AllPeople,m_iPersonID);
			}
			ctlProjects.Requery();
		}

		/// <summary>
		/// A task list marked stale by Requery gets this person's ID and is reloaded.
		/// </summary>
		private void ctlTasks1_VisibleChanged(object sender, System.EventArgs e)
		{
			if(!m_oTaskFilter.RegardingID.Equals(m_iPersonID))
			{
				m_oTaskFilter.RegardingID.ID = m_iPersonID;
				ctlTasks1.Requery();
			}
		}
		
		private void ctlTimeCard_VisibleChanged(object sender, EventArgs e)
		{
			if(!ctlTimeCard.EmployeeID.Equals(m_iPersonID))
			{
				RequeryTimeCard();
			}
		}
		
		private void ctlTimecardFilter_SelectionChangeCommitted(object sender, EventArgs e)
		{
			RequeryTimeCard();
		}

		private void RequeryTimeCard()
		{
			ctlTimeCard.Requery(m_iPersonID);
		}
		
		/// <summary>
		/// Blocks a timecard filter change while timecard edits are unsaved.
		/// </summary>
		private void ctlTimecardFilter_MaybeCancel(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(ctlTimeCard.Dirty )
			{
				e.Cancel = true;
				StandardMsgs.Warn("You cannot show other timecard entries until you click APPLY and save your changes.");
			}
		}
		
		private void ctlEquipment_VisibleChanged(object sender, EventArgs e)
		{
			if(!ctlEquipment.EmployeeID.Equals(m_iPersonID))
			{
				ctlEquipment.Requery(m_iPersonID);
			}
		}

		/// <summary>
		/// Same load as in Requery, done when the list was marked stale.
		/// </summary>
		private void ctlEquipmentOut_VisibleChanged(object sender, EventArgs e)
		{
			if(!ctlEquipmentOut.EmployeeID.Equals(m_iPersonID))
			{
				ctlEquipmentOut.Requery(EquipmentFilter.Available());
				ctlEquipmentOut.EmployeeID.ID = m_iPersonID;
			}
			
		}
		
		private void ctlCustom_VisibleChanged(object sender, EventArgs e)
		{
			if(!ctlCustom.Requeried)
			{
				RequeryCustomControls();
			}
		}

		private void RequeryCustomControls()
		{
			ctlCustom.Requery(m_iPersonID);
			ResizeCustomControls();
		}

		/// <summary>
		/// Sizes the custom fields to their preferred height and places the note 8 pixels below, or
		/// directly at their top when the height is 0. With custom fields at top 100 and height 50,
		/// the note goes to 158; with height 0, to 100.
		/// </summary>
		private void ResizeCustomControls()
		{
			this.ctlCustom.Height = ctlCustom.PreferredHeight;
			int position = ctlCustom.Bottom;
			if(this.ctlCustom.PreferredHeight > 0)
			{
				position += 8;
			}
			this.ctlNote2.Top = position;
		}

		private void ctlCustom_RequestResize(object sender, EventArgs e)
		{
			ResizeCustomControls();
		}
		
		/// <summary>
		/// Loads leave when it belongs to someone else or was marked stale. With the tip setting
		/// on, hasPlan is true when the person has zero leave plans, and then the tip is queued if
		/// the user may write accrual plans.
		/// </summary>
		private void tpLeave_VisibleChanged(object sender, System.EventArgs e)
		{
			if(!ctlLeaveEmployee1.EmployeeID.Equals(m_iPersonID))
			{
				ctlLeaveEmployee1.Requery(m_iPersonID, ctlSeniority1.SeniorityBegins);
				if(m_oGlobal.UserSettings.ShowTipIfNoAccrual)
				{
					bool hasPlan;
					using(SqlConnection cn = m_oGlobal.OpenConnection())
					{
						hasPlan = EmployeeLeavePlans.Count(cn,m_iPersonID) == 0;
					}
					if(hasPlan && (ctlLeaveEmployee1.AccrualPermission & ReadWriteEnum.WriteAllowed) != 0)
					{
						m_oAsyncCommand.Push(AsyncCommandEnum.OpenLeaveAccrual);
						timer1.Enabled = true;
					}
				}
			}
		}
	
		/// <summary>
		/// Runs one queued command per tick, with the timer off first so it does not tick again
		/// mid-command.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;

			// Pop on an empty stack throws, so each enable of timer1 must follow a push, as every
			// one in this class does.
			AsyncCommandEnum command = (AsyncCommandEnum)m_oAsyncCommand.Pop();

			switch(command)
			{
				case AsyncCommandEnum.ResumeShow:
					ResumeShow();
					break;
				case AsyncCommandEnum.FillPortrait:
					// Commands that show a dialog or image need the form visible; otherwise they
					// are pushed back and retried on the next tick.
					if(Visible)
					{
						FillPortrait();
					}
					else
					{
						m_oAsyncCommand.Push(AsyncCommandEnum.FillPortrait);
						timer1.Enabled = true;
					}
					break;
				case AsyncCommandEnum.OpenTerminationWindow:
					if(Visible)
					{
						m_oOpenTerminationAsync.Work();
						// Clearing the field makes the termination dialog open once.
						m_oOpenTerminationAsync = null;
					}
					else
					{
						m_oAsyncCommand.Push(AsyncCommandEnum.OpenTerminationWindow);
						timer1.Enabled = true;
					}
					break;
				case AsyncCommandEnum.OpenLeaveAccrual:
					if(Visible)
					{
						using(frmTipNoAccrual frm = new frmTipNoAccrual())
						{
							frm.ShowDialog(this, GetFullName());

							m_oGlobal.UserSettings.ShowTipIfNoAccrual = frm.ShowTipIfNoAccrual;

							if(frm.DialogResult == DialogResult.Yes)
							{
								ctlLeaveEmployee1.ShowAccrualPlans();
							}
						}
					}
					else
					{
						m_oAsyncCommand.Push(AsyncCommandEnum.OpenLeaveAccrual);
						timer1.Enabled = true;
					}
				break;
				case AsyncCommandEnum.AddEmployment:
					if(Visible)
					{
						using(frmTipNoEmployment frm = new frmTipNoEmployment())
						{
							frm.ShowDialog(this, GetFullName());

							m_oGlobal.UserSettings.ShowTipIfNoEmployment = frm.ShowTipIfNoEmployment;

							if(frm.DialogResult == DialogResult.Yes)
							{
								ctlCompensations.AddEntry();
							}
						}
					}
					else
					{
						m_oAsyncCommand.Push(AsyncCommandEnum.AddEmployment);
						timer1.Enabled = true;
					}
					break;
			}
		}

		/// <summary>
		/// Queues the termination dialog only when ResumeShow prepared one for this person.
		/// </summary>
		public void MaybeShowTerminationWindow()
		{
			if(m_oOpenTerminationAsync != null)
			{
				m_oAsyncCommand.Push(AsyncCommandEnum.OpenTerminationWindow);
				timer1.Enabled = true;
			}
		}

		private void ctlStatusButtons1_ClickedFire(object sender, System.EventArgs e)
		{
			Fire();
		}

		/// <summary>
		/// The hiring wizard opens only with no unsaved changes, after offering to save them.
		/// </summary>
		private void ctlStatusButtons1_ClickedHire(object sender, EventArgs e)
		{
			bool open = true;
			if(btnSave.Enabled)
			{
				DialogResult res = StandardMsgs.Ask(this, "The hiring wizard cannot open until you save your changes. Do you want to save your changes now?", "Save Changes");
				if(res == DialogResult.Yes)
				{
					Save(false);
				}
				else
				{
					open = false;
				}
			}
			if(open)
			{
				Hire();
			}
		}
		
		/// <summary>
		/// Offers to save first and opens the termination wizard only with nothing unsaved. After
		/// OK, status buttons show terminated, the active box may clear, compensation and leave are
		/// reloaded or marked stale, and a COBRA choice switches to the Benefits tab.
		/// </summary>
		public void Fire()
		{
			bool open = true;
			if(btnSave.Enabled)
			{
				DialogResult res = StandardMsgs.Ask(this,"You cannot open the termination wizard until you save your changes. Do you want to save your changes now?","Save Changes");
				if(res == DialogResult.Yes)
				{
					Save(false);
				}
				else
				{
					open = false;
				}
			}

			if(open)
			{
				using(frmFire frm = new frmFire())
				{
					frm.ShowDialog(this,m_oGlobal,m_iPersonID,GetFullName());
					if(frm.DialogResult == DialogResult.OK)
					{

						ctlStatusButtons1.Requery(false);
						ctlStatusButtons2.Requery(false);

						if(frm.Inactive)
						{
							this.ActiveEmployee = false;
						}
						if(frm.Compensation)
						{
							if(ctlCompensations.Visible)
							{
								ctlCompensations.Requery();
							}
							else
							{
								ctlCompensations.EmployeeID.IsNull = true;
							}
						}
						if(frm.LeaveAccrual)
						{
							if(ctlLeaveEmployee1.Visible)
							{
								ctlLeaveEmployee1.Requery();
							}
							else
							{
								ctlLeaveEmployee1.EmployeeID.IsNull = true;
							}
						}
						if( frm.COBRA )
						{
							tabControl1.SelectedTab = tpBenefits;
						}
					}
				}
			}
		}

        /// <summary>
        /// Opens the hiring wizard with the name from the current fields. When it reports changes,
        /// leave is reloaded or marked stale, the account and seniority date come from the wizard,
        /// and MaybeFreezeAccrual prompts if the hire date is later than the stored seniority.
        /// </summary>
        public void Hire()
		{
			using(frmHire frm = new frmHire())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID,People.GetFullName(ctlName1.First,ctlName1.Middle,ctlName1.Last,ctlName1.Suffix),ctlSecurityAccount1.Account);
				if(frm.DirtyPositionLeaveStatusAccount)
				{
					if(ctlLeaveEmployee1.Visible)
					{
						ctlLeaveEmployee1.Requery();
					}
					else
					{
						ctlLeaveEmployee1.EmployeeID.IsNull = true;
					}
					
					ctlSecurityAccount1.Account = frm.Account;
					ctlSeniority1.SeniorityBegins = frm.DateOfHire;
					ctlStatusButtons1.Requery(true);
					ctlStatusButtons2.Requery(true);

					MaybeFreezeAccrual();
				}
			}
		}

		/// <summary>
		/// Refuses to refresh over unsaved changes unless the user saves; Requery(false) reloads
		/// without cancel checks.
		/// </summary>
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			bool refresh = true;
			if(btnSave.Enabled)
			{
				DialogResult res = StandardMsgs.Ask(this,"You cannot refresh until you save changes. Do you want to save changes now?","Save Changes?");
				if(res == DialogResult.Yes)
				{
					Save(false);
				}
				else
				{
					refresh = false;
				}
			}
			if(refresh)
			{
				m_oGlobal.Syncs.PeopleSync.RaiseDirtyIfClean();

				Requery(false);
			}
		}

		/// <summary>
		/// Help topic follows the selected tab; tabs without a topic of their own use the general
		/// topic.
		/// </summary>
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			HelpTopicEnum topic;
			TabPage selectedPage = this.tabControl1.SelectedTab;
			if(selectedPage == this.tpPersonal)
			{
				topic = HelpTopicEnum.PersonGeneral;
			}
			else if(selectedPage == this.tpBenefits)
			{
				topic = HelpTopicEnum.PersonBenefits;
			}
			else if(selectedPage == this.tpReviews)
			{
				topic = HelpTopicEnum.PersonReviews;
			}
			else if(selectedPage == this.tpEquipment)
			{
				topic = HelpTopicEnum.PersonEquipment;
			}
			else if(selectedPage == this.tpContact)
			{
				topic = HelpTopicEnum.PersonContact;
			}
			else if(selectedPage == this.tpOther)
			{
				topic = HelpTopicEnum.PersonOther;
			}
			else if(selectedPage == this.tpLeave)
			{
				topic = HelpTopicEnum.PersonLeave;
			}
			else
			{
				topic = HelpTopicEnum.PersonGeneral;
			}
			m_oGlobal.Help.ShowHelp(topic);
		}

		/// <summary>
		/// Copies the folder path built from the current name fields and shows the copied path.
		/// </summary>
		private void picCopyFolder_Click(object sender, EventArgs e)
		{
            string path = m_oGlobal.CompanyFolder.CopyPathToClipboardNoMessage(m_oGlobal.UserSettings,PersonID,GetListAs());
			Messages.ShowCopiedPathMessage(m_oGlobal.UserSettings,this,path);
		}

		private void btnPrintCheckedOutEquipment_Click(object sender, System.EventArgs e)
		{
			using(frmEquipmentFilterForm frm = new frmEquipmentFilterForm())
			{
				frm.ShowDialog(this, m_oGlobal, EquipmentFilter.Employee(m_iPersonID));
			}
		}

		/// <summary>
		/// Opens the report that matches the selected tab. The Benefits report needs COBRA edits
		/// saved first, and tabs without their own report get the full profile filter.
		/// </summary>
		private void btnPrintProfile_Click(object sender, EventArgs e)
		{
			EmployeeProfileReportSectionEnum sections;
			TabPage selectedTab = this.tabControl1.SelectedTab;
			if(selectedTab == this.tpGeneral)
			{
				sections = EmployeeProfileReportSectionEnum.WorkInfo | EmployeeProfileReportSectionEnum.HomeInfo | EmployeeProfileReportSectionEnum.OrganizationalInfo;
				using(ZenlaBex.frmFilterEmployeeProfile frm = new ZenlaBex.frmFilterEmployeeProfile())
				{
					frm.ShowDialog(this, this, m_oGlobal, false, sections, new NullableInt(m_iPersonID));
				}
			}
			else if(selectedTab == this.tpBenefits)
			{
				if(ctlCOBRA1.Dirty)
				{
					DialogResult res = StandardMsgs.Ask(this,"You must save your changes before you open the benefits report. Do you want to save your changes now?","Save Changes?");
					if(res == DialogResult.Yes)
					{
						Save(false);
					}
				}

				if(!ctlCOBRA1.Dirty)
				{
					ZenlaBex.Reports.RunBenefitsForEmployee(this, m_oGlobal, this.m_iPersonID);
				}
			}
			else if(selectedTab == this.tpPersonal)
			{
				sections = EmployeeProfileReportSectionEnum.PersonalInfoAndImmigration;
				using(ZenlaBex.frmFilterEmployeeProfile frm = new ZenlaBex.frmFilterEmployeeProfile())
				{
					frm.ShowDialog(this, this, m_oGlobal, false, sections, new NullableInt(m_iPersonID));
				}
			}
			else if(selectedTab == this.tpLeave)
			{
                PeriodOptionEnum optionEnum = ctlLeaveEmployee1.LeaveFilterPeriod.Option;
                LeaveTypeX typeX = ctlLeaveEmployee1.SelectedType;
                bool showEarned = ctlLeaveEmployee1.ShowEarned;

                using (ZenlaBex.frmFilterAdvancedLeaveForOne frm = new ZenlaBex.frmFilterAdvancedLeaveForOne())
				{
					frm.ShowDialog(this, m_oGlobal, new WellaRia.SelectedPeriodStandard(optionEnum), NullableInt.Int(m_iPersonID),
                        new NullableInt(typeX.IsAllSelected(),typeX.TypeID), showEarned);
				}
			}
			else if(selectedTab == this.tpCompensation)
			{
				EmployeeCompensationReportSettings defaults;
				using(SqlConnection cn = m_oGlobal.OpenConnection())
				{
					defaults = EmployeeCompensationReportSettings.SelectDefaultForEmployee(cn,NullableInt.Int(m_iPersonID));
				}
				sections = EmployeeProfileReportSectionEnum.CompensationAndPayroll;
				using(ZenlaBex.frmFilter_CRAE_EmployeeCompensation frm = new ZenlaBex.frmFilter_CRAE_EmployeeCompensation())
				{
					frm.ShowDialog(this, m_oGlobal, defaults, false);
				}
			}
			else if(selectedTab == this.tpReviews)
			{
				sections = EmployeeProfileReportSectionEnum.PerformanceReviews | EmployeeProfileReportSectionEnum.ScheduleReviews;
				using(ZenlaBex.frmFilterEmployeeProfile frm = new ZenlaBex.frmFilterEmployeeProfile())
				{
					frm.ShowDialog(this, this, m_oGlobal, false, sections, NullableInt.Int(m_iPersonID));
				}
			}
			else if(selectedTab == this.tpTimecards)
			{
				using( ZenlaBex.frmFilterEmployeePeriodTimecard frm = new ZenlaBex.frmFilterEmployeePeriodTimecard() )
				{
					frm.ShowDialog(this, m_oGlobal, NullableInt.Int(m_iPersonID), new SelectedPeriodStandard(ctlTimeCard.SelectedPeriod.Option));
				}                
			}
			else if(selectedTab == this.tpEquipment)
			{
				using(frmEquipmentFilterForm frm = new frmEquipmentFilterForm())
				{
					frm.ShowDialog(this, m_oGlobal, EquipmentFilter.Employee(m_iPersonID));
				}
			}
			else if(selectedTab == this.tpExpenses)
			{
				using(ZenlaBex.frmFilterEmployeePeriodExpenses frm = new ZenlaBex.frmFilterEmployeePeriodExpenses())
				{
					frm.ShowDialog(this,m_oGlobal,NullableInt.Int(m_iPersonID),new SelectedPeriodStandard(PeriodOptionEnum.Everything));
				}
			}
			else
			{
				using(ZenlaBex.frmFilterEmployeeProfile frm = new ZenlaBex.frmFilterEmployeeProfile())
				{
					frm.ShowDialog(this, this, m_oGlobal, true, 0, new NullableInt(m_iPersonID));
				}
			}
		}

		private void AskEmployeeDate(EmployeeProfileReportSectionEnum sectionMask, string caption)
		{
			using(ZenlaBex.frmFilterEmployeeSubPeriod frm = new ZenlaBex.frmFilterEmployeeSubPeriod())
			{
				frm.ShowDialog(this,m_oGlobal,new NullableInt(m_iPersonID),sectionMask,caption,TriState.True);
			}
		}

		private void AskEmployee(EmployeeProfileReportSectionEnum sectionMask, string caption)
		{
			using(ZenlaBex.frmFilterEmployeeSub frm = new ZenlaBex.frmFilterEmployeeSub())
			{
				frm.ShowDialog(this,m_oGlobal,new NullableInt(m_iPersonID),sectionMask,caption,TriState.True);
			}
		}

		/// <summary>
		/// This and the buttons below open a modal editor for this person; the form is not
		/// requeried afterwards.
		/// </summary>
		private void btnDegrees_Click(object sender, System.EventArgs e)
		{
			using(frmEducation frm = new frmEducation())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID);
			}
		}

		private void btnEducationContinuing_Click(object sender, EventArgs e)
		{
			using(frmEducationContinuing frm = new frmEducationContinuing())
			{
				frm.ShowDialog(this, m_oGlobal, m_iPersonID);
			}
		}

		private void btnCertifications_Click(object sender, System.EventArgs e)
		{
			using(frmPersonCertifications frm = new frmPersonCertifications())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID);
			}
		}

		private void btnTestResults_Click(object sender, EventArgs e)
		{
			using(frmPersonTests frm = new frmPersonTests())
			{
				frm.ShowDialog(this, m_oGlobal, m_iPersonID);
			}			
		}

		/// <summary>
		/// The company setting picks between the non-modal course matrix and the modal training
		/// list.
		/// </summary>
		private void btnTraining_Click(object sender, EventArgs e)
		{
            if (m_oGlobal.CompanySettings.ExtendedFeatureNewTraining)
            {
                ApexCourseCtls.frmCourseMatrix.Show(MdiParent, m_oGlobal, NullableInt.Null, m_oGlobal.UserSettings.HideUnusedCourses, NullableInt.Int(m_iPersonID));
            }
            else
            {
                using (frmPersonTrainings frm = new frmPersonTrainings())
                {
                    frm.ShowDialog(this, m_oGlobal, m_iPersonID);
                }
            }
		}

		private void btnLicensing_Click(object sender, EventArgs e)
		{
			using(frmPersonLicenses frm = new frmPersonLicenses())
			{
				frm.ShowDialog(this, m_oGlobal, m_iPersonID);
			}
		}

		private void btnEmergencyContacts_Click(object sender, EventArgs e)
		{
			using(frmEmergencyContacts frm = new frmEmergencyContacts())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID);
			}
		}

		private void btnSkills_Click(object sender, System.EventArgs e)
		{
			using(frmPersonSkills frm = new frmPersonSkills())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID);
			}
		}

		private void btnPreviousEmployers_Click(object sender, System.EventArgs e)
		{
			using(frmPreviousEmployers frm = new frmPreviousEmployers())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID);
			}
		}

		private void btnSuccession_Click(object sender, System.EventArgs e)
		{
			using(frmSuccession frm = new frmSuccession())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID);
			}
		}

		private void btnUnions_Click(object sender, System.EventArgs e)
		{
			using(frmPersonUnions frm = new frmPersonUnions())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID);
			}
		}

		private void ctlBenefits1_VisibleChanged(object sender, EventArgs e)
		{			
			if(!ctlBenefits1.EmployeeID.Equals(m_iPersonID))
			{
				ctlBenefits1.Requery(m_iPersonID);
			}
		}

		/// <summary>
		/// Reloads invoices when never loaded or loaded for another employee.
		/// </summary>
		private void ctlBenefitInvoices_VisibleChanged(object sender, EventArgs e)
		{
			if(!ctlBenefitInvoices.Requeried || !ctlBenefitInvoices.Filter.EmployeeID.Equals(m_iPersonID))
			{
				ctlBenefitInvoices.Requery();
			}
		}

		/// <summary>
		/// Scales the picked image to fit the button less 4 pixels on each side, keeping its aspect
		/// ratio. With a 96 by 120 area, a 400 by 300 image (ratio 1.33, above 0.8) becomes 96 by
		/// 72, and a 300 by 600 image (ratio 0.5) becomes 60 by 120. The thumbnail replaces every
		/// file in the person's image folder other than thumbs.db and is saved as portrait plus the
		/// original extension.
		/// </summary>
		private void btnPicture_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.ShowDialog(this);
			string fileName = openFileDialog1.FileName;

			if(fileName.Length > 0)
			{
				Image image = Image.FromFile(fileName);

				float height = btnPicture.Height - 4;
				float width = btnPicture.Width - 4;
				float excessRatio = width / height;

				float imageHeight = image.Height;
				float imageWidth = image.Width;
				
				float imageRatio = imageWidth/imageHeight;
				
				if(imageRatio > excessRatio)
				{
					imageWidth = width;
					imageHeight = imageWidth/imageRatio;
				}
				else
				{
					imageHeight = height;
					imageWidth = imageHeight*imageRatio;
				}
				image = image.GetThumbnailImage((int) imageWidth, (int) imageHeight, null, IntPtr.Zero);

				btnPicture.Image = (Image) image.Clone();
				
				try
				{
					string path = m_oGlobal.CompanyFolder.BuildFolderPersonImage(m_iPersonID, GetListAs());
					WindowUtilities.CreateFolderIfItDoesNotExist(path,false);
					
					string[] oldFiles = Directory.GetFiles(path);
					foreach(string oldFile in oldFiles)
					{
						if(Path.GetFileName(oldFile).ToLower() != "thumbs.db")
						{
							File.Delete(oldFile);
						}
					}

					FileInfo info = new FileInfo(fileName);
					image.Save(path + "portrait" + info.Extension);
					image.Dispose();
				}
				catch(IOException ioe)
				{
					// File errors are raised again as FriendlyException carrying the same message.
					throw new FriendlyException(ioe.Message);
				}
			}
		}

		/// <summary>
		/// After OK, a null terminated date means the person counts as employed again for both
		/// status-button sets.
		/// </summary>
		private void ctlStatusButtons2_ClickedTerminationInfo(object sender, EventArgs e)
		{
			using(frmTerminated frm = new frmTerminated())
			{
				frm.ShowDialog(MdiParent,m_oGlobal,m_iPersonID);
				if(frm.DialogResult == DialogResult.OK)
				{
					bool employed = frm.Terminated.IsNull;

					ctlStatusButtons2.Requery(employed);
					ctlStatusButtons1.Requery(employed);
				}
			}
		}

		private void ctlStatusButtons2_ClickedExitChecklist(object sender, EventArgs e)
		{
			using(frmExitChecklists frm = new frmExitChecklists())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID);
			}
		}

		private void ctlStatusButtons2_ClickedNewHireChecklist(object sender, EventArgs e)
		{
			using(frmNewHireChecklists frm = new frmNewHireChecklists())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID);
			}
		}

		private void btnTardiness_Click(object sender, System.EventArgs e)
		{
			ApexOccurrenceCtls.frmOccurrences.Show(MdiParent, m_oGlobal, NullableInt.Int(m_iPersonID));
		}

		/// <summary>
		/// Print is disabled while the Other tab is selected.
		/// </summary>
		private void tpOther_VisibleChanged(object sender, EventArgs e)
		{
			btnPrintProfile.Enabled = tabControl1.SelectedTab != tpOther;
		}

		/// <summary>
		/// Only the first schema change sets the flag and enables save.
		/// </summary>
		private void ctlTimeCard_SchemaChanged(object sender, System.EventArgs e)
		{
			if(!m_fDirtySchema)
			{
				m_fDirtySchema = true;
				btnSave.Enabled = true;
			}
		}

		
		private void btnLanguages_Click(object sender, System.EventArgs e)
		{
			using(frmPersonXLanguages frm = new frmPersonXLanguages())
			{
				frm.ShowDialog(this,m_oGlobal,m_iPersonID);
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

		private void picMailMerge_Click(object sender, System.EventArgs e)
		{
			m_oGlobal.FnMailMerge();
		}

		private void lnkCustom_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			m_oGlobal.FnOpenCompanySettings(CompanySettingsTabEnum.CustomForm);
		}
		
		/// <summary>
		/// The hire-date display follows the compensation entries.
		/// </summary>
		private void ctlCompensations_Changed(object sender, EventArgs e)
		{
			ctlDOH1.SetDate(ctlCompensations.GetDOH());
		}
		
		private void ctlDOH1_LinkClicked(object sender, System.EventArgs e)
		{
			GotoTab(PersonTabEnum.Compensation);
		}

		/// <summary>
		/// Cancels a custom-field edit while a people grid is visible or another person form is
		/// open, then asks to save unsaved changes; No cancels and Yes saves first. These window
		/// checks are skipped when the parent form is not frmMain.
		/// </summary>
		private void ctlCustom_SaveRequested(object sender, System.ComponentModel.CancelEventArgs e)
		{
			frmMain main = ParentForm as frmMain;
			if(main != null)
			{
				foreach(Form child in main.MdiChildren)
				{
					if(child is frmPeopleGrid && child.Visible)
					{
						StandardMsgs.Inform(main, "The people grid must be closed before you can modify the custom fields. Please close the people grid and try again.", "Close People Grid");
						e.Cancel = true;
						return;
					}
					frmPerson person = child as frmPerson;
					if(person != null && person != this)
					{
						StandardMsgs.Inform(main,"All of the other people must be closed before you can modify the custom fields. Please close the other people and try again.","Close Other People");
						e.Cancel = true;
						return;
					}
				}
			}
			{
				DialogResult res;
				if(Dirty)
				{
					res = StandardMsgs.Ask(this,"You must save your changes before you can modify the custom fields. Do you want to save your changes now?", "Save Changes?");
					if(res == DialogResult.No)
					{
						e.Cancel = true;
					}
					else
					{
						Save(false);
					}
				}
			}
		}

		private void ctlBenefitPayments_VisibleChanged(object sender, EventArgs e)
		{
			if(!ctlBenefitPayments.Requeried || !ctlBenefitPayments.Filter.EmployeeID.Equals(m_iPersonID))
			{
				ctlBenefitPayments.Requery();
			}
		}

		private void frmPerson_Load(object sender, EventArgs e)
		{
			// Fits the main window's client area, which a form scaled to a wider screen font can outgrow.
			if (Parent != null && Right > Parent.ClientSize.Width)
				Width = Parent.ClientSize.Width - Left;

			tabControl1.Visible = true;

			tabBenefitInvoices.Visible = true;

			tabControl2.Visible = true;
		}

		/// <summary>
		/// Reloads deductions when they belong to someone else or were marked stale.
		/// </summary>
		private void ctlEmployeeDeductions1_VisibleChanged(object sender, EventArgs e)
		{
			if (!ctlEmployeeDeductions1.EmployeeID.Equals(m_iPersonID))
			{
				ctlEmployeeDeductions1.Requery(m_iPersonID);
			}
		}

		private void ctlTDRPs1_VisibleChanged(object sender, EventArgs e)
		{
			if(!ctlTDRPs1.EmployeeID.Equals(m_iPersonID))
			{
				ctlTDRPs1.Requery(m_iPersonID);
			}
		}


		/// <summary>
		/// Event wrapper around MaybeFreezeAccrual.
		/// </summary>
		private void MaybeFreezeAccrual(object sender, EventArgs e)
		{
			MaybeFreezeAccrual();
		}

		/// <summary>
		/// When the seniority date moves later than the stored baseline's date, asks whether to
		/// keep past accrual. Yes saves with the accrual lock and marks leave stale so it reloads;
		/// No leaves the change unsaved.
		/// </summary>
		private void MaybeFreezeAccrual()
		{
			if(ctlSeniority1.SeniorityBegins > m_dtOldSeniorityBegins.Date)
			{
				string months = m_dtOldSeniorityBegins.ToShortDateString() + " to "
					 + ctlSeniority1.SeniorityBegins.ToShortDateString();
				bool bContinue = StandardMsgs.Confirm(this,"Freeze Accrual?", "Moving the seniority date affects accrual from "
					+ months + ". Do you want to keep past accrual? Click YES to keep it. Click NO to drop it.");
				
				if(bContinue)
				{
					Save(true);
					ctlLeaveEmployee1.EmployeeID.IsNull = true;
				}

			}
		}

		private void ctlOrganization1_SecondaryOrgListClicked(object sender, EventArgs e)
		{
			using(ApexOrgCtls.frmEmployeeUserFieldItems frm = new ApexOrgCtls.frmEmployeeUserFieldItems())
			{
				frm.ShowDialog(this, m_oGlobal, m_iPersonID);
			}
		}

		/// <summary>
		/// Holds what the termination dialog needs, read in ResumeShow, until the form is visible
		/// and timer1_Tick calls Work.
		/// </summary>
		private class MyOpenTerminationAsync
		{
			private Global m_oGlobal;
			private Form m_oMDIParent;
			private string m_tName;
			private ReadWriteEnum m_iTerminationPermission;
			private EmployeeTermination2 m_oTermination;
			private int m_iPersonID;

			public MyOpenTerminationAsync(Form mdiParent, Global global, ReadWriteEnum terminationPermission, EmployeeTermination2 termination, string name, int personID)
			{
				m_oMDIParent = mdiParent;
				m_oGlobal = global;
				m_iTerminationPermission = terminationPermission;
				m_oTermination = termination;
				m_tName = name;
				m_iPersonID = personID;
			}

			/// <summary>
			/// Shows the termination dialog modally over the MDI parent with the stored record and
			/// permission.
			/// </summary>
			public void Work()
			{
				using(frmTerminated frm = new frmTerminated())
				{
					frm.ShowDialog(m_oMDIParent,m_oGlobal,m_iTerminationPermission,
						m_oTermination.Reason,m_oTermination.Rehire,m_oTermination.TerminationReasonID,m_oTermination.Terminated,
						m_tName,m_iPersonID, m_oTermination.ExitInterview, m_oTermination.ExitInterviewByEmployeeID);
				}
			}
		}
	}
}
