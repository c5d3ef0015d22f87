using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using WelleFen;
using PrisaTia;
using System.Data.SqlClient;
using GarriTia;

namespace ObveMex
{
	public class frmPersonEmergencyContact : System.Windows.Forms.Form
	{
		// Private Member Variables
		private QuaroTo.Global m_oGlobal;
		private int				  m_iContactID;
		private int				  m_iPersonID;
		private bool			  m_fDirtyGender;
		private bool			  m_fDirtyRelationship;
		private bool			  m_fDirtyNote;
		private ctlName ctlName1;
		private GarriTia.ctlImportantContact ctlImportantContact1;
		private GarriTia.ctlImportantPhone ctlImportantPhone1;
		private GarriTia.ctlWorkAddress ctlWorkAddress1;
		private GarriTia.ctlHomeContact ctlHomeContact1;
		private TextBox txtNote;
		private GarriTia.ctlHomeAddress ctlHomeAddress1;
		private Label label1;
		private Button btnClose;
		private Button btnSave;
		private Container components = null;
		protected Label label2;
		protected TextBox txtRelationship;
		public bool Saved = false;
		private SelriVel.ctlSelectGender ctlGender;
		private Label label3;

		// Constructor
		public frmPersonEmergencyContact()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global, int contactID, int personID)
		{
			m_oGlobal = global;
			m_iContactID = contactID;
			m_iPersonID = personID;
			Saved = false;

			PersonSelect oWork = null;
			PersonHome oHome = null;
			string sRelationship = null;
			ReadWriteEnum eHome, eWork, eRelationship;

			using(SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				EmergencyContacts.GetPermissionOnEmergencyContact(oConn, 
					m_iContactID, out eHome, out eWork, out eRelationship);

				ctlName1.SetPermission(eWork);   
				ctlWorkAddress1.SetPermission(eWork);
				ctlGender.SetPermission(eWork);
				if((eWork & ReadWriteEnum.Read) != 0)
				{
					ctlWorkAddress1.Requery(m_oGlobal);
					ctlName1.InitWithOpenConnection(m_oGlobal, oConn);
					oWork = EmergencyContacts.SelectWork(oConn, m_iContactID);
				}

				ctlHomeAddress1.SetPermission(eHome);
				if((eHome & ReadWriteEnum.Read) != 0)
				{
					ctlHomeAddress1.Requery(m_oGlobal);
					oHome = EmergencyContacts.SelectHome(oConn, m_iContactID);
				}

				if((eRelationship & ReadWriteEnum.Read) != 0)
				{
					sRelationship = EmergencyContacts.GetRelationship(oConn, m_iContactID);
				}
			}

			txtRelationship.TextChanged -= new EventHandler(HandleDirtyRelationship);
			if((eRelationship & ReadWriteEnum.Read) != 0)
			{
				txtRelationship.Text = sRelationship;
			}
			else
			{
				txtRelationship.Text = "Permission Denied";
			}
			txtRelationship.Enabled = !((eRelationship & ReadWriteEnum.Write) == 0);
			txtRelationship.TextChanged += new EventHandler(HandleDirtyRelationship);

			if((eWork & ReadWriteEnum.Read) != 0)
			{
				ctlImportantPhone1.WorkFax = oWork.WorkFax;
				ctlImportantPhone1.HomeOfficePhone = oWork.HomeOfficePhone;
				ctlImportantPhone1.Pager = oWork.Pager;
				ctlImportantPhone1.TollFreePhone = oWork.TollFreePhone;
				ctlImportantContact1.WorkEmail = oWork.WorkEmail;
				ctlImportantPhone1.MobilePhone = oWork.MobilePhone;
				ctlImportantContact1.WorkPhone = oWork.WorkPhone;
				ctlImportantContact1.Extension = oWork.Extension;
				ctlImportantContact1.WorkPhoneNote = oWork.WorkPhoneNote;
				ctlWorkAddress1.WorkAddress = oWork.WorkAddress;
				ctlWorkAddress1.WorkAddress2 = oWork.WorkAddress2;
				ctlWorkAddress1.WorkCity = oWork.WorkCity;
				ctlWorkAddress1.WorkState = oWork.WorkState;
				ctlWorkAddress1.WorkZip = oWork.WorkZip;
				ctlWorkAddress1.WorkCountry = oWork.WorkCountry;
				ctlName1.Title = oWork.Title;
				ctlName1.First = oWork.FirstName;
				ctlName1.Middle = oWork.MiddleName;
				ctlName1.Last = oWork.LastName;
				ctlName1.Suffix = oWork.Suffix;
				ctlName1.Credentials = oWork.Credentials;
				ctlGender.Male = oWork.Male;
			}

			txtNote.TextChanged -= new EventHandler(HandleDirtyNote);
			if((eWork & ReadWriteEnum.Read) != 0)
			{
				txtNote.Text = oWork.Note;
			}
			else
			{
				txtNote.Text = "Permission Denied";
			}
			txtNote.Enabled = !((eWork & ReadWriteEnum.Write) == 0);
			txtNote.TextChanged += new EventHandler(HandleDirtyNote);

			if((eHome & ReadWriteEnum.Read) != 0)
			{
				ctlHomeContact1.Email = oHome.HomeEmail;
				ctlHomeContact1.HomePhone = oHome.HomePhone;
				ctlHomeContact1.HomeFax = oHome.HomeFax;
				ctlHomeAddress1.HomeAddress = oHome.Address;
				ctlHomeAddress1.HomeAddress2 = oHome.Address2;
				ctlHomeAddress1.HomeCity = oHome.City;
				ctlHomeAddress1.HomeState = oHome.State;
				ctlHomeAddress1.HomeZip = oHome.Zip;
				ctlHomeAddress1.HomeCountry = oHome.Country;
			}

			base.ShowDialog(owner);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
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
			this.label2 = new System.Windows.Forms.Label();
			this.txtRelationship = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.ctlGender = new SelriVel.ctlSelectGender();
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
			this.ctlName1.Size = new System.Drawing.Size(264, 164);
			this.ctlName1.Suffix = "";
			this.ctlName1.TabIndex = 10;
			this.ctlName1.Title = "";
			this.ctlName1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlImportantContact1
			// 
			this.ctlImportantContact1.Extension = "";
			this.ctlImportantContact1.Location = new System.Drawing.Point(328, 152);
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
			this.ctlImportantPhone1.Location = new System.Drawing.Point(296, 32);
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
			this.ctlWorkAddress1.Location = new System.Drawing.Point(8, 168);
			this.ctlWorkAddress1.Name = "ctlWorkAddress1";
			this.ctlWorkAddress1.Size = new System.Drawing.Size(296, 180);
			this.ctlWorkAddress1.TabIndex = 20;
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
			this.ctlHomeContact1.Location = new System.Drawing.Point(312, 224);
			this.ctlHomeContact1.Name = "ctlHomeContact1";
			this.ctlHomeContact1.Size = new System.Drawing.Size(368, 72);
			this.ctlHomeContact1.TabIndex = 80;
			this.ctlHomeContact1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// txtNote
			// 
			this.txtNote.Location = new System.Drawing.Point(320, 344);
			this.txtNote.MaxLength = 4000;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(360, 152);
			this.txtNote.TabIndex = 101;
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
			this.ctlHomeAddress1.Location = new System.Drawing.Point(8, 352);
			this.ctlHomeAddress1.Name = "ctlHomeAddress1";
			this.ctlHomeAddress1.Size = new System.Drawing.Size(300, 176);
			this.ctlHomeAddress1.TabIndex = 30;
			this.ctlHomeAddress1.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(320, 328);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(108, 16);
			this.label1.TabIndex = 100;
			this.label1.Text = "Note";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(584, 504);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 114;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnSave
			// 
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(480, 504);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 112;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(312, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 20);
			this.label2.TabIndex = 50;
			this.label2.Text = "&Relationship";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtRelationship
			// 
			this.txtRelationship.Location = new System.Drawing.Point(400, 8);
			this.txtRelationship.MaxLength = 50;
			this.txtRelationship.Name = "txtRelationship";
			this.txtRelationship.Size = new System.Drawing.Size(176, 20);
			this.txtRelationship.TabIndex = 51;
			this.txtRelationship.Text = "";
			this.txtRelationship.TextChanged += new System.EventHandler(this.HandleDirtyRelationship);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(328, 296);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 21);
			this.label3.TabIndex = 90;
			this.label3.Text = "Gender";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlGender
			// 
			this.ctlGender.Location = new System.Drawing.Point(400, 296);
			this.ctlGender.Male = false;
			this.ctlGender.Name = "ctlGender";
			this.ctlGender.Size = new System.Drawing.Size(176, 21);
			this.ctlGender.TabIndex = 91;
			this.ctlGender.SelectionChangeCommitted += new System.EventHandler(this.HandleDirtyGender);
			// 
			// frmPersonEmergencyContact
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(690, 535);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlGender,
																		  this.label3,
																		  this.label2,
																		  this.txtRelationship,
																		  this.btnClose,
																		  this.btnSave,
																		  this.label1,
																		  this.ctlHomeAddress1,
																		  this.txtNote,
																		  this.ctlHomeContact1,
																		  this.ctlImportantPhone1,
																		  this.ctlWorkAddress1,
																		  this.ctlImportantContact1,
																		  this.ctlName1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPersonEmergencyContact";
			this.ShowInTaskbar = false;
			this.Text = "Emergency Contact";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPersonEmergencyContact_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		// Private Methods
		private void btnSave_Click(object sender, System.EventArgs e)
        {
			Save();
			this.Close();
		}        
		
		private void Save()
		{
			using(SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				SqlTransaction oTrans = oConn.BeginTransaction();
				try
				{
					if(ctlImportantContact1.Dirty ||
						ctlName1.Dirty ||       
						m_fDirtyGender ||
						m_fDirtyNote ||
						ctlImportantPhone1.Dirty||
                        ctlWorkAddress1.Dirty)
					{
						// Construct a new Person
						Person p = new Person();
						p.Extension = ctlImportantContact1.Extension;
						p.FirstName = ctlName1.First;
						p.HomeOfficePhone = ctlImportantPhone1.HomeOfficePhone;
						p.LastName = ctlName1.Last;
						p.Credentials = ctlName1.Credentials;
						p.Male = ctlGender.Male;
						p.MiddleName = ctlName1.Middle;
						p.MobilePhone = ctlImportantPhone1.MobilePhone;
						p.Note = txtNote.Text;
						p.Pager = ctlImportantPhone1.Pager;
						p.Suffix = ctlName1.Suffix;
						p.Title = ctlName1.Title;
						p.TollFreePhone = ctlImportantPhone1.TollFreePhone;
						p.WorkAddress = ctlWorkAddress1.WorkAddress;
						p.WorkAddress2 = ctlWorkAddress1.WorkAddress2;
						p.WorkCity = ctlWorkAddress1.WorkCity;
						p.WorkCountry = ctlWorkAddress1.WorkCountry;
						p.WorkEmail = ctlImportantContact1.WorkEmail;
						p.WorkFax = ctlImportantPhone1.WorkFax;
						p.WorkPhone = ctlImportantContact1.WorkPhone;
						p.WorkPhoneNote = ctlImportantContact1.WorkPhoneNote;
						p.WorkState = ctlWorkAddress1.WorkState;
						p.WorkZip = ctlWorkAddress1.WorkZip;

						// Update the contact.  If this fails with a 2812,
						// update the person instead
						try
						{
							EmergencyContacts.Update(oTrans, m_iContactID, p);
						}
						catch(SqlException ex)
						{
							if(ex.Number == 2812)
							{
								p.Update(oTrans, m_iPersonID);
							}
							else
							{
								throw;
							}
						}

					}

					if(ctlHomeAddress1.Dirty ||
					   ctlHomeContact1.Dirty)
					{
						PersonHome ph = new PersonHome();
						ph.Address = ctlHomeAddress1.HomeAddress;
						ph.Address2 = ctlHomeAddress1.HomeAddress2;
						ph.City = ctlHomeAddress1.HomeCity;
						ph.Country = ctlHomeAddress1.HomeCountry;
						ph.State = ctlHomeAddress1.HomeState;
						ph.Zip = ctlHomeAddress1.HomeZip;
						ph.HomeEmail = ctlHomeContact1.Email;
						ph.HomeFax = ctlHomeContact1.HomeFax;
						ph.HomePhone = ctlHomeContact1.HomePhone;

						try
						{
							EmergencyContacts.Update(oTrans, m_iContactID, ph);
						}
						catch(SqlException ex)
						{
							if(ex.Number == 2812)
							{
								ph.Update(oTrans, m_iPersonID);
							}
							else
							{
								throw;
							}
						}
					}
					
					// Save the relationship if necessary
					if(m_fDirtyRelationship)
					{
						EmergencyContacts.UpdateRelationship(oTrans, m_iContactID, txtRelationship.Text);
					}

					oTrans.Commit();
				}
				catch
				{
					try
					{
						oTrans.Rollback();
					}
					catch{}
					throw;
				}
			}

			btnSave.Enabled = false;
			Saved = true;
		}

		private void HandleDirty(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void HandleDirtyGender(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
			m_fDirtyGender = true;
		}

		private void HandleDirtyNote(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
			m_fDirtyNote = true;
		}

		private void HandleDirtyRelationship(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
			m_fDirtyRelationship = true;
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void frmPersonEmergencyContact_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			switch(StandardMsgs.SaveChanges(this, btnSave.Enabled))
			{
				case SaveChangesResult.Cancel:
					e.Cancel = true;
					break;

				case SaveChangesResult.Save:
					Save();
					break;
			}

		}
	}
}
