/*
 * Shows a modal editor for one dependent contact. ShowDialog fetches four permission levels (home,
 * work, relationship, personal) over one connection, loads only the sections the user may read,
 * sets each control's editability, and then opens the form. Edits are tracked in two ways: the
 * composite controls keep their own Dirty flags and raise DirtyRaised, while gender, note and
 * relationship are tracked in form fields. Every dirty handler enables the Save button. Save runs
 * from the Save button or from the closing prompt, writes each dirty group through
 * EmployeeDependents inside one transaction, and sets Saved only after the commit. m_iContactID,
 * m_iPersonID and m_fReadWork are set in ShowDialog and read by Save, so Save depends on
 * ShowDialog having run first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QuaroTo;
using PrisaTia;
using WelleFen;
using GarriTia;
using WellaRia;
using System.Data.SqlClient;

namespace TalriRex
{
	/// <summary>
	/// Dependent editor whose sections follow separate rights for home, work, relationship and
	/// personal data. Dirty sections are saved in one transaction.
	/// </summary>
	public class frmEmployeeDependent : Form
	{
		private ctlName ctlName1;
		private GarriTia.ctlImportantContact ctlImportantContact1;
		private GarriTia.ctlImportantPhone ctlImportantPhone1;
		private GarriTia.ctlWorkAddress ctlWorkAddress1;
		private GarriTia.ctlHomeContact ctlHomeContact1;
		private System.Windows.Forms.TextBox txtNote;
		private GarriTia.ctlHomeAddress ctlHomeAddress1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnDelete;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.TextBox txtRelationship;
		/// <summary>
		/// Key passed to every EmployeeDependents call: the permission lookup, each read and each
		/// write in Save.
		/// </summary>
		private int m_iContactID=0;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Read only by the fallback updates in Save, which run when an EmployeeDependents update
		/// raises SQL error 2812.
		/// </summary>
		private int m_iPersonID;
		/// <summary>
		/// Set only in HandleDirtyGender, which the designer attaches to SelectionChangeCommitted,
		/// and read by Save to decide whether the work record is rewritten.
		/// </summary>
		private bool m_fDirtyGender=false;
		private bool m_fDirtyRelationship=false;
		private bool m_fDirtyNote=false;
		/// <summary>
		/// Captured from the work rights in ShowDialog. Save writes the work group only when this
		/// is true, so work edits are written only for a user who could read that data.
		/// </summary>
		private bool m_fReadWork=false;
		private SelriVel.ctlSelectGender ctlGender;
		/// <summary>
		/// Result flag for the caller, false until a Save commits during the current showing.
		/// </summary>
		public bool Saved=false;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tbGeneral;
		private System.Windows.Forms.TabPage tbContact;
		private System.Windows.Forms.TabPage tbPersonal;
		private GarriTia.ctlPersonalInfo ctlPersonalInfo1;
		/// <summary>
		/// Set in ShowDialog. It supplies the connection for the reads and the one Save opens.
		/// </summary>
		private QuaroTo.Global m_oGlobal;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmEmployeeDependent()
		{
			InitializeComponent();
			
		}
		/// <summary>
		/// Loads every section the user may read and applies each section's rights, then shows the
		/// form modally. Saved is reset so callers see only the outcome of this showing.
		/// </summary>
		public void ShowDialog(IWin32Window owner,Global global,int contactID,int personID) {
			// These stay null or empty for any section whose read right is missing. oSelectWork,
			// oSelectHome and relationship are used later only behind the same right check.
			PersonSelect oSelectWork=null;
			PersonHome oSelectHome=null;
			PersonExtended oPersonExtended=null;
			string relationship=null;
			m_oGlobal=global;
			m_iContactID=contactID;
			m_iPersonID=personID;
			Saved=false;

			ReadWriteEnum RightsHome;
			ReadWriteEnum RightsWork;
			ReadWriteEnum RightsRelationship;
			ReadWriteEnum RightsPersonal;
			
			// All reads share one connection, which is closed before the dialog is shown.
			using(SqlConnection oConn=m_oGlobal.OpenConnection()){
				EmployeeDependents.GetPermissionOnEmployeeDependent(oConn,m_iContactID,
					out RightsHome,out  RightsWork,out RightsRelationship,out RightsPersonal);
				// A bit test, because a rights value can carry both AllowRead and AllowWrite. Any
				// value with the AllowRead bit set counts as readable.
				m_fReadWork=((RightsWork & ReadWriteEnum.AllowRead)!=0);

				// Permissions are applied before any data is loaded. Name, work address and gender
				// follow the work right, the home address follows the home right, and the personal
				// control follows the personal right.
				ctlName1.SetPermission(RightsWork);
				ctlWorkAddress1.SetPermission(RightsWork);
				ctlGender.SetPermission(RightsWork);
				ctlPersonalInfo1.SetPermission(RightsPersonal);
				ctlHomeAddress1.SetPermission(RightsHome);

				if((RightsWork & ReadWriteEnum.AllowRead)!=0){
					ctlWorkAddress1.Requery(m_oGlobal);
					ctlName1.InitWithOpenConnection (m_oGlobal,oConn );
					oSelectWork=EmployeeDependents.SelectWork(oConn,m_iContactID);
				}
				if((RightsHome & ReadWriteEnum.AllowRead)!=0){
					ctlHomeAddress1.Requery(m_oGlobal);
					oSelectHome=EmployeeDependents.SelectHome(oConn,m_iContactID);
				}
				if((RightsRelationship & ReadWriteEnum.AllowRead)!=0){
					relationship=EmployeeDependents.GetRelationship(oConn,m_iContactID);
				}
				if((RightsPersonal & ReadWriteEnum.AllowRead)!=0){
					oPersonExtended=EmployeeDependents.SelectPersonX(oConn,m_iContactID );
				}
			}
			// Init runs after the connection is disposed and before LoadFields fills the control
			// at the end of this method.
			ctlPersonalInfo1.Init(m_oGlobal);

			EventHandler handlerRelationship=new EventHandler(HandleDirtyRelationship);
			// The handler is detached while the text is loaded, so filling the box does not enable
			// Save or set m_fDirtyRelationship. Removing it and adding it back leaves exactly one
			// subscription, including the designer's, however often ShowDialog runs.
			txtRelationship.TextChanged-=handlerRelationship;
			if((RightsRelationship & ReadWriteEnum.AllowRead)!=0){
				txtRelationship.Text=relationship;
			}
			else{
				// Without read rights the box shows a fixed message instead of data. Write rights
				// alone decide whether it can be edited.
				txtRelationship.Text="Permission Denied";
			}
			txtRelationship.Enabled=((RightsRelationship & ReadWriteEnum.AllowWrite)!=0);
			txtRelationship.TextChanged+=handlerRelationship;

			


			// oSelectWork is loaded only under the same AllowRead check, so this guard must match
			// the one inside the connection block.
			if((RightsWork & ReadWriteEnum.AllowRead)!=0){
				// Phone and email values are split across two controls. Fax, home-office phone,
				// pager, toll-free and mobile go to ctlImportantPhone1, and work email, phone,
				// extension and phone note go to ctlImportantContact1. Save reads them back from
				// the same controls.
				ctlImportantPhone1.WorkFax=oSelectWork.WorkFax;
				ctlImportantPhone1.HomeOfficePhone=oSelectWork.HomeOfficePhone;
				ctlImportantPhone1.Pager=oSelectWork.Pager;
				ctlImportantPhone1.TollFreePhone=oSelectWork.TollFreePhone;
				ctlImportantContact1.WorkEmail=oSelectWork.WorkEmail;
				ctlImportantPhone1.MobilePhone =oSelectWork.MobilePhone;
				ctlImportantContact1.WorkPhone =oSelectWork.WorkPhone;
				ctlImportantContact1.Extension =oSelectWork.Extension;
				ctlImportantContact1.WorkPhoneNote=oSelectWork.WorkPhoneNote;

				ctlWorkAddress1.WorkAddress=oSelectWork.WorkAddress;
				ctlWorkAddress1.WorkAddress2=oSelectWork.WorkAddress2;
				ctlWorkAddress1.WorkCity=oSelectWork.WorkCity;
				ctlWorkAddress1.WorkState =oSelectWork.WorkState;
				ctlWorkAddress1.WorkZip =oSelectWork.WorkZip;
				ctlWorkAddress1.WorkCountry =oSelectWork.WorkCountry;

				ctlName1.Title=oSelectWork.Title;
				ctlName1.First=oSelectWork.FirstName;
				ctlName1.Middle=oSelectWork.MiddleName;
				ctlName1.Last=oSelectWork.LastName;
				ctlName1.Suffix=oSelectWork.Suffix;
				ctlName1.Credentials=oSelectWork.Credentials;
				// This assignment does not call HandleDirtyGender, so loading the gender leaves
				// m_fDirtyGender false.
				ctlGender.Male=oSelectWork.Male;

			}

			EventHandler handlerNote=new EventHandler(HandleDirtyNote);
			// The designer never subscribes this handler, so the first removal does nothing.
			// Reattaching afterwards keeps loaded text from counting as an edit.
			txtNote.TextChanged-=handlerNote;
			// Both branches replace the designer's placeholder text, so the note box never shows
			// it.
			if((RightsWork & ReadWriteEnum.AllowRead)!=0){
				txtNote.Text=oSelectWork.Note;
			}
			else{
				txtNote.Text="Permission Denied";
			}
			// The note follows the work rights, like name and gender, because Save writes it as
			// part of the work record.
			txtNote.Enabled=((RightsWork & ReadWriteEnum.AllowWrite)!=0);
			txtNote.TextChanged+=handlerNote;

			// There is no else branch here. Without read rights the home controls keep the empty
			// values the designer gave them.
			if((RightsHome & ReadWriteEnum.AllowRead)!=0){
				ctlHomeContact1.Email =oSelectHome.HomeEmail;
				ctlHomeContact1.HomePhone  =oSelectHome.HomePhone;
				ctlHomeContact1.HomeFax =oSelectHome.HomeFax;

				ctlHomeAddress1.HomeAddress=oSelectHome.Address;
				ctlHomeAddress1.HomeAddress2=oSelectHome.Address2;
				ctlHomeAddress1.HomeCity =oSelectHome.City;
				ctlHomeAddress1.HomeState =oSelectHome.State;
				ctlHomeAddress1.HomeZip =oSelectHome.Zip;
				ctlHomeAddress1.HomeCountry =oSelectHome.Country;
			}


			ctlPersonalInfo1.SetPermission(RightsPersonal);
			if(RightsPersonal!=ReadWriteEnum.DenyAllAccess) {
				ctlPersonalInfo1.LoadFields(oPersonExtended); 
			}
			
			// Calls the base Form.ShowDialog(IWin32Window) overload, which blocks until the form
			// closes. The caller can read Saved once this returns.
			this.ShowDialog(owner);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlName1 = new GarriTia.ctlName();
			this.ctlImportantContact1 = new GarriTia.ctlImportantContact();
			this.ctlImportantPhone1 = new GarriTia.ctlImportantPhone();
			this.ctlWorkAddress1 = new GarriTia.ctlWorkAddress();
			this.ctlHomeContact1 = new GarriTia.ctlHomeContact();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.ctlHomeAddress1 = new GarriTia.ctlHomeAddress();
			this.label1 = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.txtRelationship = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.ctlGender = new SelriVel.ctlSelectGender();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tbGeneral = new System.Windows.Forms.TabPage();
			this.tbPersonal = new System.Windows.Forms.TabPage();
			this.tbContact = new System.Windows.Forms.TabPage();
			this.ctlPersonalInfo1 = new GarriTia.ctlPersonalInfo();
			this.tabControl1.SuspendLayout();
			this.tbGeneral.SuspendLayout();
			this.tbPersonal.SuspendLayout();
			this.tbContact.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlName1
			// 
			this.ctlName1.Credentials = "";
			this.ctlName1.First = "";
			this.ctlName1.Last = "";
			this.ctlName1.Location = new System.Drawing.Point(8, 8);
			this.ctlName1.Middle = "";
			this.ctlName1.Name = "ctlName1";
			this.ctlName1.Size = new System.Drawing.Size(264, 152);
			this.ctlName1.Suffix = "";
			this.ctlName1.TabIndex = 1;
			this.ctlName1.Title = "";
			this.ctlName1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlImportantContact1
			// 
			this.ctlImportantContact1.Extension = "";
			this.ctlImportantContact1.Location = new System.Drawing.Point(336, 152);
			this.ctlImportantContact1.Name = "ctlImportantContact1";
			this.ctlImportantContact1.Size = new System.Drawing.Size(352, 72);
			this.ctlImportantContact1.TabIndex = 70;
			this.ctlImportantContact1.WorkEmail = "";
			this.ctlImportantContact1.WorkPhone = "";
			this.ctlImportantContact1.WorkPhoneNote = "";
			this.ctlImportantContact1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlImportantPhone1
			// 
			this.ctlImportantPhone1.HomeOfficePhone = "";
			this.ctlImportantPhone1.Location = new System.Drawing.Point(304, 32);
			this.ctlImportantPhone1.MobilePhone = "";
			this.ctlImportantPhone1.Name = "ctlImportantPhone1";
			this.ctlImportantPhone1.Pager = "";
			this.ctlImportantPhone1.Size = new System.Drawing.Size(280, 120);
			this.ctlImportantPhone1.TabIndex = 60;
			this.ctlImportantPhone1.TollFreePhone = "";
			this.ctlImportantPhone1.WorkFax = "";
			this.ctlImportantPhone1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlWorkAddress1
			// 
			this.ctlWorkAddress1.Dirty = false;
			this.ctlWorkAddress1.Location = new System.Drawing.Point(8, 8);
			this.ctlWorkAddress1.Name = "ctlWorkAddress1";
			this.ctlWorkAddress1.Size = new System.Drawing.Size(296, 180);
			this.ctlWorkAddress1.TabIndex = 100;
			this.ctlWorkAddress1.WorkAddress = "";
			this.ctlWorkAddress1.WorkAddress2 = "";
			this.ctlWorkAddress1.WorkCity = "";
			this.ctlWorkAddress1.WorkCountry = "";
			this.ctlWorkAddress1.WorkState = "";
			this.ctlWorkAddress1.WorkZip = "";
			this.ctlWorkAddress1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlHomeContact1
			// 
			this.ctlHomeContact1.Email = "";
			this.ctlHomeContact1.HomeFax = "";
			this.ctlHomeContact1.HomePhone = "";
			this.ctlHomeContact1.Location = new System.Drawing.Point(320, 224);
			this.ctlHomeContact1.Name = "ctlHomeContact1";
			this.ctlHomeContact1.Size = new System.Drawing.Size(368, 72);
			this.ctlHomeContact1.TabIndex = 80;
			this.ctlHomeContact1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// txtNote
			// 
			this.txtNote.Location = new System.Drawing.Point(8, 192);
			this.txtNote.MaxLength = 4000;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(680, 176);
			this.txtNote.TabIndex = 130;
			this.txtNote.Text = "txtNote";
			// 
			// ctlHomeAddress1
			// 
			this.ctlHomeAddress1.Dirty = false;
			this.ctlHomeAddress1.HomeAddress = "";
			this.ctlHomeAddress1.HomeAddress2 = "";
			this.ctlHomeAddress1.HomeCity = "";
			this.ctlHomeAddress1.HomeCountry = "";
			this.ctlHomeAddress1.HomeState = "";
			this.ctlHomeAddress1.HomeZip = "";
			this.ctlHomeAddress1.Location = new System.Drawing.Point(8, 192);
			this.ctlHomeAddress1.Name = "ctlHomeAddress1";
			this.ctlHomeAddress1.Size = new System.Drawing.Size(296, 176);
			this.ctlHomeAddress1.TabIndex = 110;
			this.ctlHomeAddress1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 176);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(108, 16);
			this.label1.TabIndex = 120;
			this.label1.Text = "Note";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(616, 416);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 160;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnSave
			// 
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(512, 416);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 150;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDelete.Location = new System.Drawing.Point(408, 416);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 140;
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(280, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 20);
			this.label2.TabIndex = 50;
			this.label2.Text = "&Relationship";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtRelationship
			// 
			this.txtRelationship.Location = new System.Drawing.Point(352, 16);
			this.txtRelationship.MaxLength = 50;
			this.txtRelationship.Name = "txtRelationship";
			this.txtRelationship.Size = new System.Drawing.Size(176, 20);
			this.txtRelationship.TabIndex = 51;
			this.txtRelationship.Text = "";
			this.txtRelationship.TextChanged+=new EventHandler(this.HandleDirtyRelationship);

			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(280, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 21);
			this.label3.TabIndex = 90;
			this.label3.Text = "Gender";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlGender
			// 
			this.ctlGender.Location = new System.Drawing.Point(352, 40);
			this.ctlGender.Male = false;
			this.ctlGender.Name = "ctlGender";
			this.ctlGender.Size = new System.Drawing.Size(176, 21);
			this.ctlGender.TabIndex = 91;
			this.ctlGender.SelectionChangeCommitted += new System.EventHandler(this.HandleDirtyGender);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tbGeneral,
																					  this.tbPersonal,
																					  this.tbContact});
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(704, 400);
			this.tabControl1.TabIndex = 161;
			this.tabControl1.Visible = false;
			// 
			// tbGeneral
			// 
			this.tbGeneral.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlGender,
																					this.label3,
																					this.label2,
																					this.txtRelationship,
																					this.ctlName1,
																					this.label1,
																					this.txtNote});
			this.tbGeneral.Location = new System.Drawing.Point(4, 22);
			this.tbGeneral.Name = "tbGeneral";
			this.tbGeneral.Size = new System.Drawing.Size(696, 374);
			this.tbGeneral.TabIndex = 0;
			this.tbGeneral.Text = "General";
			// 
			// tbPersonal
			// 
			this.tbPersonal.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.ctlHomeAddress1,
																					 this.ctlWorkAddress1,
																					 this.ctlHomeContact1,
																					 this.ctlImportantPhone1,
																					 this.ctlImportantContact1});
			this.tbPersonal.Location = new System.Drawing.Point(4, 22);
			this.tbPersonal.Name = "tbPersonal";
			this.tbPersonal.Size = new System.Drawing.Size(696, 374);
			this.tbPersonal.TabIndex = 2;
			this.tbPersonal.Text = "Contact";
			// 
			// tbContact
			// 
			this.tbContact.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlPersonalInfo1});
			this.tbContact.Location = new System.Drawing.Point(4, 22);
			this.tbContact.Name = "tbContact";
			this.tbContact.Size = new System.Drawing.Size(696, 374);
			this.tbContact.TabIndex = 1;
			this.tbContact.Text = "Personal";
			// 
			// ctlPersonalInfo1
			// 
			this.ctlPersonalInfo1.Dirty = false;
			this.ctlPersonalInfo1.Location = new System.Drawing.Point(8, 8);
			this.ctlPersonalInfo1.Name = "ctlPersonalInfo1";
			this.ctlPersonalInfo1.Size = new System.Drawing.Size(616, 360);
			this.ctlPersonalInfo1.TabIndex = 0;
			this.ctlPersonalInfo1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// frmEmployeeDependent
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(722, 448);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControl1,
																		  this.btnDelete,
																		  this.btnClose,
																		  this.btnSave});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmployeeDependent";
			this.ShowInTaskbar = false;
			this.Text = "Dependent";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEmployeeDependent_Closing);
			this.Load += new System.EventHandler(this.frmEmployeeDependent_Load);
			this.tabControl1.ResumeLayout(false);
			this.tbGeneral.ResumeLayout(false);
			this.tbPersonal.ResumeLayout(false);
			this.tbContact.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Save runs before Close, so by the time Closing fires the Save button is already disabled
		/// and the prompt sees no pending changes. If Save throws, Close is not reached.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
			this.Close();
		}
		/// <summary>
		/// Dirty groups are written in a fixed order on one transaction: work, home, personal,
		/// relationship. If a later write fails, the earlier ones are rolled back too. For example,
		/// a home update failing with an error other than 2812 also undoes the work update already
		/// sent.
		/// </summary>
		private void Save() {
			using(SqlConnection oConn=m_oGlobal.OpenConnection()){
				SqlTransaction oTran=oConn.BeginTransaction ();
				try{
					// When the work data was readable, any change in the name, gender, note, phone
					// or work-address controls rewrites the whole work record from the current
					// control values. Relationship is saved separately further down.
					if(m_fReadWork && (ctlImportantContact1.Dirty || ctlName1.Dirty || m_fDirtyGender ||
						m_fDirtyNote || ctlImportantPhone1.Dirty || ctlWorkAddress1.Dirty)){
						
						Person oPerson=new Person();
						oPerson.Extension =ctlImportantContact1.Extension;
						oPerson.FirstName =ctlName1.First;
						oPerson.HomeOfficePhone=ctlImportantPhone1.HomeOfficePhone;
						oPerson.LastName=ctlName1.Last;
						oPerson.Credentials=ctlName1.Credentials;
						oPerson.Male=ctlGender.Male;
						oPerson.MiddleName =ctlName1.Middle;
						oPerson.MobilePhone =ctlImportantPhone1.MobilePhone;
						oPerson.Note =txtNote.Text;
						oPerson.Pager =ctlImportantPhone1.Pager;
						oPerson.Suffix=ctlName1.Suffix;
						oPerson.Title=ctlName1.Title;
						oPerson.TollFreePhone =ctlImportantPhone1.TollFreePhone;
						oPerson.WorkAddress=ctlWorkAddress1.WorkAddress;
						oPerson.WorkAddress2=ctlWorkAddress1.WorkAddress2;
						oPerson.WorkCity =ctlWorkAddress1.WorkCity;
						oPerson.WorkCountry =ctlWorkAddress1.WorkCountry;
						oPerson.WorkEmail=ctlImportantContact1.WorkEmail;
						oPerson.WorkFax =ctlImportantPhone1.WorkFax;
						oPerson.WorkPhone =ctlImportantContact1.WorkPhone;
						oPerson.WorkPhoneNote =ctlImportantContact1.WorkPhoneNote;
						oPerson.WorkState  =ctlWorkAddress1.WorkState;
						oPerson.WorkZip =ctlWorkAddress1.WorkZip;

						try{
							EmployeeDependents.Update(oTran,m_iContactID,oPerson);
						}
						catch(SqlException oS){
							// Only SQL error number 2812 falls back to updating the person row by
							// m_iPersonID inside the same transaction. Any other SQL error is
							// rethrown, and the outer catch rolls back every group written so far.
							if(oS.Number==2812){
								oPerson.Update(oTran,m_iPersonID);
							}
							else{
								throw;
							}
						}

					}

					// The two home controls' Dirty flags alone select this group. Address and
					// contact details are always sent together as one PersonHome.
					if(ctlHomeAddress1.Dirty || ctlHomeContact1.Dirty){
						PersonHome oPerson=new PersonHome();
						oPerson.Address=ctlHomeAddress1.HomeAddress ;
						oPerson.Address2 =ctlHomeAddress1.HomeAddress2;
						oPerson.City  =ctlHomeAddress1.HomeCity;
						oPerson.Country  =ctlHomeAddress1.HomeCountry;
						oPerson.State  =ctlHomeAddress1.HomeState;
						oPerson.Zip  =ctlHomeAddress1.HomeZip;
						oPerson.HomeEmail  =ctlHomeContact1.Email;
						oPerson.HomeFax  =ctlHomeContact1.HomeFax;
						oPerson.HomePhone  =ctlHomeContact1.HomePhone;
						try{
							EmployeeDependents.Update(oTran,m_iContactID,oPerson);
						}
						catch(SqlException oS){
							// Same rule as the work group: error 2812 switches to the PersonHome
							// update keyed by m_iPersonID, and any other SQL error is rethrown.
							if(oS.Number==2812){
								oPerson.Update(oTran,m_iPersonID);
							}
							else{
								throw;
							}
						}
					}
					// Personal info has no 2812 fallback, so any SQL error here rolls back the
					// whole save.
					if(ctlPersonalInfo1.Dirty){
						PersonExtended oPersonExtended=ctlPersonalInfo1.GetPersonExtended();
						EmployeeDependents.Update(oTran,m_iContactID,oPersonExtended);
					}
					// Only user edits can set this flag, because ShowDialog loads the text while
					// the handler is detached. The saved value is whatever the box holds now.
					if(m_fDirtyRelationship){
						EmployeeDependents.UpdateRelationship(oTran,m_iContactID,txtRelationship.Text);
					}


					oTran.Commit();
				}
				catch{
					// A failed rollback is ignored so that the original exception is the one
					// rethrown.
					try{oTran.Rollback();}catch{}
					throw;
				}
			}
			// This is reached only after a successful commit, so Saved is true only when every
			// dirty group was written.
			this.btnSave.Enabled=false;
			Saved=true;
		}

		/// <summary>
		/// The composite controls keep their own Dirty flags, which Save reads, so this handler
		/// only has to enable the Save button.
		/// </summary>
		private void HandleDirty(object sender, System.EventArgs e) {
			this.btnSave.Enabled=true;
		}
		private void HandleDirtyGender(object sender, System.EventArgs e) {
			this.btnSave.Enabled=true;
			m_fDirtyGender=true;
		}

		private void HandleDirtyNote(object sender, System.EventArgs e) {
			this.btnSave.Enabled=true;
			m_fDirtyNote=true;
		}
		private void HandleDirtyRelationship(object sender, System.EventArgs e) {
			this.btnSave.Enabled=true;
			m_fDirtyRelationship=true;
		}


		/// <summary>
		/// Close raises frmEmployeeDependent_Closing, so unsaved edits go through the same prompt
		/// as closing from the title bar.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		private void frmEmployeeDependent_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The Save button's Enabled state is the form's only "has changes" flag. The prompt is
			// driven by it, so Save disables it to avoid asking again on close.
			SaveChangesResult RetVal =StandardMsgs.SaveChanges(this,this.btnSave.Enabled) ; 
			// Any result other than Save or Cancel lets the form close without writing anything.
			if(RetVal==SaveChangesResult.Save){
				Save ();
			}
			else if(RetVal==SaveChangesResult.Cancel ){
				// Cancel keeps the dialog open with its edits intact.
				e.Cancel=true;
			}
		}
		
		private void btnDelete_Click(object sender, System.EventArgs e) {
			StandardMsgs.Warn("Not Implemented");
		}

		private void frmEmployeeDependent_Load(object sender, System.EventArgs e)
		{
			// The designer leaves the tab control hidden, and it is shown only once the form
			// loads.
			tabControl1.Visible =true;
		}

	}
}
