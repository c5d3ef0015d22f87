/*
 * Edits a company's general settings, headquarters location and payroll period, and tracks whether
 * the user changed them. Init loads the payroll period and the location list over a closed
 * connection, then copies CompanySettings into the controls through the properties, whose setters
 * detach the dirty handler so loading does not count as an edit. Text edits, a committed
 * headquarters choice or a payroll period change raise DirtyRaised once. Save writes the general
 * fields and the payroll period separately inside the caller's transaction, and AcceptChanges
 * copies the control values back into CompanySettings and clears the general flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TorreRix;
using WelleFen;
using SelriVel;
using WellaRia;
using PrisaTia;
using GarriTia;

using System.Data.SqlClient;

namespace PelreTia
{
	/// <summary>
	/// Summary description for ctlComp.
	/// </summary>
	public class ctlComp : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.Label label7;
		protected SelriVel.ctlSelectLocation ctlSelectLocation1;
		protected System.Windows.Forms.TextBox txtSIC;
		protected System.Windows.Forms.Label label8;
		protected System.Windows.Forms.TextBox txtCompany;
		protected System.Windows.Forms.Label label6;
		protected System.Windows.Forms.TextBox txtEI;
		protected System.Windows.Forms.Label label5;
		protected System.Windows.Forms.TextBox txtDUNS;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.TextBox txtNAICS;
		protected System.Windows.Forms.TextBox txtEEOCompany;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.Button btnLocations;
		protected System.Windows.Forms.Label label1;

		/// <summary>
		/// One shared delegate instance, so each setter removes and re-adds exactly the handler it
		/// attached.
		/// </summary>
		EventHandler m_oDirtyHandler;
		RequerySync m_oLocationsSync;
		/// <summary>
		/// Set by the first change and cleared by AcceptChanges; DirtyPayroll is set by a period
		/// change and nothing in this class clears it.
		/// </summary>
		bool Dirty;
		bool DirtyPayroll;
		public SqlConnection m_oConnection;
		public CompanySettings m_oCompanySettings;
		protected ctlPeriodLink ctlPayrollPeriod;
		private System.ComponentModel.Container components = null;


		public ctlComp()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_oDirtyHandler = new EventHandler(MaybeRaiseDirty);
		}

		void MaybeRaiseDirty(object sender, System.EventArgs e)
		{
			MaybeRaiseDirty();
		}

		public event System.EventHandler DirtyRaised;

		/// <summary>
		/// Fires DirtyRaised only on the step from clean to dirty, so listeners hear once until
		/// AcceptChanges resets Dirty; a payroll change also comes through here, so it sets Dirty
		/// and makes Save call UpdateGeneral too.
		/// </summary>
		void MaybeRaiseDirty()
		{
			if (!this.Dirty)
			{
				// Raise the event.
				if (DirtyRaised != null)
				{
					DirtyRaised(this,new EventArgs());
				}
				this.Dirty = true;
			}
		}

		public void Init(SqlConnection closedConnection, CompanySettings companySettings, RequerySync locationsSync)
		{
			m_oCompanySettings = companySettings;
			m_oLocationsSync = locationsSync;

			m_oConnection = closedConnection;
            ListItem oLI;
            
            // Opened once for both loads and closed before any control is filled.
            m_oConnection.Open();
			try
			{
                oLI = WellaRia.Company.SelectPayrollPeriod(m_oConnection);
				this.ctlSelectLocation1.Requery(m_oConnection);
			}
			finally
			{
				m_oConnection.Close();
			}
            // oLI is dereferenced here, so a null result from SelectPayrollPeriod would throw.
            this.ctlPayrollPeriod.Init(m_oConnection,
                                       oLI.Key, oLI.Text, true);

			// The property setters keep this loading from marking the text boxes dirty.
			this.HeadquartersID = companySettings.HeadquartersID;
			this.Company = companySettings.Company;
			this.EmployerID = companySettings.EmployerID;
			this.DUNS = companySettings.DUNS;
			this.EEOCompany = companySettings.EEOCompany;
			this.NAICS = companySettings.NAICS;
			this.SIC = companySettings.SIC;

			this.ctlSelectLocation1.Init(closedConnection, locationsSync);
		}

		/// <summary>
		/// Writes nothing when neither flag is set; it is virtual, so derived controls may override
		/// it.
		/// </summary>
		public virtual void Save(SqlTransaction transaction)
		{
			if (this.Dirty)
			{
				WellaRia.Company.UpdateGeneral(transaction, 
					this.HeadquartersID, this.Company, 
					this.EmployerID, this.DUNS, 
					this.EEOCompany, this.NAICS, 
					this.SIC);
			}
			if (this.DirtyPayroll)
			{
				WellaRia.Company.UpdatePayrollPeriod(transaction, ctlPayrollPeriod.PeriodID);
			}
		}

		public void AcceptChanges()
		{
			// Copies the values back after a successful save so the settings object matches what
			// was written.
			m_oCompanySettings.HeadquartersID = this.HeadquartersID;
			m_oCompanySettings.Company = this.Company;
			m_oCompanySettings.EmployerID = this.EmployerID;
			m_oCompanySettings.DUNS = this.DUNS;
			m_oCompanySettings.EEOCompany = this.EEOCompany;
			m_oCompanySettings.NAICS = this.NAICS;
			m_oCompanySettings.SIC = this.SIC;
			this.Dirty = false;
		}

		private void btnLocations_Click(object sender, System.EventArgs e)
		{
			frmLocations frmNewLocations 
				= new frmLocations();
			
			// Opened without an owner and given the same sync object passed to ctlSelectLocation1
			// in Init.
			frmNewLocations.ShowDialog(null,
				                            m_oConnection, 
				                            m_oLocationsSync);
		}

		/// <summary>
		/// The key of the selected location; its setter leaves the dirty handler alone, and only
		/// SelectionChangeCommitted marks this field dirty.
		/// </summary>
		public int HeadquartersID
		{
			get
			{
				return this.ctlSelectLocation1.SelectedInt;
			}
			set
			{
				this.ctlSelectLocation1.SelectedInt = value;
			}
		}

		public string Company
		{
			get
			{
				return this.txtCompany.Text;
			}
			set
			{
				// Detaching first keeps the assignment from calling MaybeRaiseDirty. The
				// constructor never attaches the handler, so the text boxes report edits only
				// after the first assignment here.
				this.txtCompany.TextChanged -= m_oDirtyHandler;
				this.txtCompany.Text = value;
				this.txtCompany.TextChanged += m_oDirtyHandler;
			}
		}

		public string EmployerID
		{
			get
			{
				return this.txtEI.Text;
			}
			set
			{
				this.txtEI.TextChanged -= m_oDirtyHandler;
				this.txtEI.Text = value;
				this.txtEI.TextChanged += m_oDirtyHandler;
			}
		}

		public string DUNS
		{
			get
			{
				return this.txtDUNS.Text;
			}
			set
			{
				this.txtDUNS.TextChanged -= m_oDirtyHandler;
				this.txtDUNS.Text = value;
				this.txtDUNS.TextChanged += m_oDirtyHandler;
			}
		}

		public string EEOCompany
		{
			get
			{
				return this.txtEEOCompany.Text;
			}
			set
			{
				this.txtEEOCompany.TextChanged -= m_oDirtyHandler;
				this.txtEEOCompany.Text = value;
				this.txtEEOCompany.TextChanged += m_oDirtyHandler;
			}
		}

		public string NAICS
		{
			get
			{
				return this.txtNAICS.Text;
			}
			set
			{
				this.txtNAICS.TextChanged -= m_oDirtyHandler;
				this.txtNAICS.Text = value;
				this.txtNAICS.TextChanged += m_oDirtyHandler;
			}
		}

		public string SIC
		{
			get
			{
				return this.txtSIC.Text;
			}
			set
			{
				this.txtSIC.TextChanged -= m_oDirtyHandler;
				this.txtSIC.Text = value;
				this.txtSIC.TextChanged += m_oDirtyHandler;
			}
		}

        public int PayrollPeriodID
        {
            get { return ctlPayrollPeriod.PeriodID; }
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

		private void ctlPayrollPeriod_Changed(object sender, System.EventArgs e)
		{
			// Marks the period for UpdatePayrollPeriod and also raises the shared dirty
			// notification.
			this.DirtyPayroll = true;
			MaybeRaiseDirty();
		}



		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label7 = new System.Windows.Forms.Label();
            this.ctlSelectLocation1 = new SelriVel.ctlSelectLocation();
            this.txtSIC = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtCompany = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtEI = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtDUNS = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtNAICS = new System.Windows.Forms.TextBox();
            this.txtEEOCompany = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnLocations = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlPayrollPeriod = new PelreTia.ctlPeriodLink();
            this.SuspendLayout();
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(24, 168);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(104, 16);
            this.label7.TabIndex = 15;
            this.label7.Text = "Payroll Period";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlSelectLocation1
            // 
            this.ctlSelectLocation1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlSelectLocation1.Location = new System.Drawing.Point(128, 96);
            this.ctlSelectLocation1.Name = "ctlSelectLocation1";
            this.ctlSelectLocation1.SelectedIndex = -1;
            this.ctlSelectLocation1.SelectedInt = 0;
            this.ctlSelectLocation1.SelectedValue = null;
            this.ctlSelectLocation1.Size = new System.Drawing.Size(178, 21);
            this.ctlSelectLocation1.TabIndex = 9;
            this.ctlSelectLocation1.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
            // 
            // txtSIC
            // 
            this.txtSIC.Location = new System.Drawing.Point(128, 72);
            this.txtSIC.MaxLength = 4;
            this.txtSIC.Name = "txtSIC";
            this.txtSIC.Size = new System.Drawing.Size(178, 20);
            this.txtSIC.TabIndex = 7;
            this.txtSIC.Text = "";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 72);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(112, 21);
            this.label8.TabIndex = 6;
            this.label8.Text = "SIC Industry Code";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCompany
            // 
            this.txtCompany.Location = new System.Drawing.Point(128, 0);
            this.txtCompany.MaxLength = 50;
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.Size = new System.Drawing.Size(178, 20);
            this.txtCompany.TabIndex = 1;
            this.txtCompany.Text = "";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(16, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(112, 21);
            this.label6.TabIndex = 0;
            this.label6.Text = "Company Name";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEI
            // 
            this.txtEI.Location = new System.Drawing.Point(128, 24);
            this.txtEI.MaxLength = 9;
            this.txtEI.Name = "txtEI";
            this.txtEI.Size = new System.Drawing.Size(178, 20);
            this.txtEI.TabIndex = 3;
            this.txtEI.Text = "";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(112, 21);
            this.label5.TabIndex = 2;
            this.label5.Text = "Employer ID / Tax ID";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDUNS
            // 
            this.txtDUNS.Location = new System.Drawing.Point(128, 120);
            this.txtDUNS.MaxLength = 11;
            this.txtDUNS.Name = "txtDUNS";
            this.txtDUNS.Size = new System.Drawing.Size(178, 20);
            this.txtDUNS.TabIndex = 12;
            this.txtDUNS.Text = "";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(128, 21);
            this.label4.TabIndex = 11;
            this.label4.Text = "DUNS Number";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNAICS
            // 
            this.txtNAICS.Location = new System.Drawing.Point(128, 48);
            this.txtNAICS.MaxLength = 6;
            this.txtNAICS.Name = "txtNAICS";
            this.txtNAICS.Size = new System.Drawing.Size(178, 20);
            this.txtNAICS.TabIndex = 5;
            this.txtNAICS.Text = "";
            // 
            // txtEEOCompany
            // 
            this.txtEEOCompany.Location = new System.Drawing.Point(128, 144);
            this.txtEEOCompany.MaxLength = 8;
            this.txtEEOCompany.Name = "txtEEOCompany";
            this.txtEEOCompany.Size = new System.Drawing.Size(178, 20);
            this.txtEEOCompany.TabIndex = 14;
            this.txtEEOCompany.Text = "";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 21);
            this.label3.TabIndex = 4;
            this.label3.Text = "NAICS Industry Code";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 144);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 21);
            this.label2.TabIndex = 13;
            this.label2.Text = "EEO Company Number";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnLocations
            // 
            this.btnLocations.Location = new System.Drawing.Point(312, 96);
            this.btnLocations.Name = "btnLocations";
            this.btnLocations.Size = new System.Drawing.Size(96, 24);
            this.btnLocations.TabIndex = 10;
            this.btnLocations.Text = "Locations...";
            this.btnLocations.Click += new System.EventHandler(this.btnLocations_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 21);
            this.label1.TabIndex = 8;
            this.label1.Text = "Headquarters";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlPayrollPeriod
            // 
            this.ctlPayrollPeriod.Location = new System.Drawing.Point(128, 168);
            this.ctlPayrollPeriod.Name = "ctlPayrollPeriod";
            this.ctlPayrollPeriod.Size = new System.Drawing.Size(280, 16);
            this.ctlPayrollPeriod.TabIndex = 17;
            this.ctlPayrollPeriod.Changed += new System.EventHandler(this.ctlPayrollPeriod_Changed);
            // 
            // ctlComp
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlPayrollPeriod,
                                                                          this.label7,
                                                                          this.ctlSelectLocation1,
                                                                          this.txtSIC,
                                                                          this.label8,
                                                                          this.txtCompany,
                                                                          this.label6,
                                                                          this.txtEI,
                                                                          this.label5,
                                                                          this.txtDUNS,
                                                                          this.label4,
                                                                          this.txtNAICS,
                                                                          this.txtEEOCompany,
                                                                          this.label3,
                                                                          this.label2,
                                                                          this.btnLocations,
                                                                          this.label1});
            this.Name = "ctlComp";
            this.Size = new System.Drawing.Size(408, 184);
            this.ResumeLayout(false);

        }
		#endregion

	}
}
