/*
 * Wizard page that asks which accrued leave types the company offers and also handles the company
 * fields of its base control. Init passes the closed connection, settings and location sync to the
 * base, and keeps the department and division syncs for the dialogs behind the side buttons. Save
 * needs a connection the caller has already opened, and writes the chosen leave types and the base
 * fields in one transaction.
 */
namespace NorneTo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using TorreRix;
	using WellaRia;
	using PrisaTia;
	using SelriVel;
	using ObveMex;
	using GarriTia;
	using WelleFen;
	using PelreTia;

	/// <summary>
	/// Summary description for ctlCWiz1.
	/// </summary>
	public class ctlCWiz1 : PelreTia.ctlComp
	{
		private System.Windows.Forms.Button btnCurrency;
		private System.Windows.Forms.Button btnDivisions;
		private System.Windows.Forms.Button btnDepartments;
		private RequerySync m_oDivisionSync;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label9;
		private RequerySync m_oDepartmentSync;
		private System.Windows.Forms.RadioButton radVP;
		private System.Windows.Forms.RadioButton radPTO;
		private System.Windows.Forms.RadioButton radPS;
		private System.Windows.Forms.RadioButton radVS;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Becomes true only at the end of Init, so callers can check it before using the page.
		/// </summary>
		public bool Initialized = false;
		
		public ctlCWiz1() 
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();
		}

		public void Init(SqlConnection closedConnection, CompanySettings companySettings, RequerySync locationSync, RequerySync departmentSync, RequerySync divisionSync)
		{
			base.Init(closedConnection, companySettings, locationSync);
			m_oDepartmentSync = departmentSync;
			m_oDivisionSync = divisionSync;

			Initialized = true;
		}

		public void Save(SqlConnection openConnection)
		{
			// Each option except PTO stands for two leave types, so a type's flag is true when
			// either option that includes it is checked; with the default radVS, fVP and fVS are
			// true and Vacation and Sick Leave are inserted.
			bool fPTO = radPTO.Checked;
			bool fVP = radVP.Checked | radVS.Checked;
			bool fPS = radVP.Checked | radPS.Checked;
			bool fVS = radVS.Checked | radPS.Checked;

			SqlTransaction oTransaction = openConnection.BeginTransaction();
			
			try 
			{
				// One LeaveType object is reused for every insert and only Type changes, so every
				// row is paid and accrued.
				LeaveType oLeaveType = new LeaveType();
				
				oLeaveType.Paid = true;
				oLeaveType.Accrued = true;

				if (fPTO) 
				{
					oLeaveType.Type = "PTO";
					oLeaveType.Insert(oTransaction);
				}

				if (fVP) 
				{
					oLeaveType.Type = "Vacation";
					oLeaveType.Insert(oTransaction);
				}

				if (fPS) 
				{
					oLeaveType.Type = "Personal Leave";
					oLeaveType.Insert(oTransaction);
				}

				if (fVS) 
				{
					oLeaveType.Type = "Sick Leave";
					oLeaveType.Insert(oTransaction);
				}

				// The base fields are saved in the same transaction, so a failure there also
				// undoes the leave-type rows.
				base.Save(oTransaction);

				oTransaction.Commit();
			}
			catch 
			{
				// Rollback errors are swallowed so that the rethrow below reports the original
				// exception.
				try
				{
					oTransaction.Rollback();
				}
				catch {}
				
				throw;
			}
		}


		private void btnDepartments_Click(object sender, System.EventArgs e)
		{
			frmDepartments oForm = new frmDepartments();
			oForm.ShowDialog(this, m_oConnection, m_oDepartmentSync);
		}

		private void btnDivisions_Click(object sender, System.EventArgs e)
		{
			frmDivisions oForm = new frmDivisions();
			oForm.ShowDialog(this, m_oConnection, m_oDivisionSync);
		}

		private void btnCurrency_Click(object sender, System.EventArgs e)
		{
			frmCurrency oForm = new frmCurrency();
			oForm.ShowDialog(this, m_oCompanySettings.Currency);

			if (oForm.DialogResult == DialogResult.OK) 
			{
				// The connection is opened only for this update and closed in finally; the
				// settings change only if the update did not throw.
				m_oConnection.Open();
				try
				{
					Company.UpdateCurrency(m_oConnection, oForm.Currency);
				}
				finally
				{
					m_oConnection.Close();
				}
			
				m_oCompanySettings.Currency = oForm.Currency;
			}
		}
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCurrency = new System.Windows.Forms.Button();
			this.btnDivisions = new System.Windows.Forms.Button();
			this.btnDepartments = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radVP = new System.Windows.Forms.RadioButton();
			this.radPTO = new System.Windows.Forms.RadioButton();
			this.radPS = new System.Windows.Forms.RadioButton();
			this.radVS = new System.Windows.Forms.RadioButton();
			this.label9 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnLocations
			// 
			this.btnLocations.TabIndex = 23;
			// 
			// btnCurrency
			// 
			this.btnCurrency.Location = new System.Drawing.Point(312, 64);
			this.btnCurrency.Name = "btnCurrency";
			this.btnCurrency.Size = new System.Drawing.Size(96, 24);
			this.btnCurrency.TabIndex = 22;
			this.btnCurrency.Text = "&Currency...";
			this.btnCurrency.Click += new System.EventHandler(this.btnCurrency_Click);
			// 
			// btnDivisions
			// 
			this.btnDivisions.Location = new System.Drawing.Point(312, 32);
			this.btnDivisions.Name = "btnDivisions";
			this.btnDivisions.Size = new System.Drawing.Size(96, 24);
			this.btnDivisions.TabIndex = 21;
			this.btnDivisions.Text = "&Divisions...";
			this.btnDivisions.Click += new System.EventHandler(this.btnDivisions_Click);
			// 
			// btnDepartments
			// 
			this.btnDepartments.Location = new System.Drawing.Point(312, 0);
			this.btnDepartments.Name = "btnDepartments";
			this.btnDepartments.Size = new System.Drawing.Size(96, 24);
			this.btnDepartments.TabIndex = 20;
			this.btnDepartments.Text = "De&partments...";
			this.btnDepartments.Click += new System.EventHandler(this.btnDepartments_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radVP,
																					this.radPTO,
																					this.radPS,
																					this.radVS});
			this.groupBox1.Location = new System.Drawing.Point(0, 264);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(208, 128);
			this.groupBox1.TabIndex = 24;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Types of Accrued leave";
			// 
			// radVP
			// 
			this.radVP.Location = new System.Drawing.Point(8, 96);
			this.radVP.Name = "radVP";
			this.radVP.Size = new System.Drawing.Size(192, 24);
			this.radVP.TabIndex = 3;
			this.radVP.Text = "Vacation and Personal Leave";
			// 
			// radPTO
			// 
			this.radPTO.Location = new System.Drawing.Point(8, 48);
			this.radPTO.Name = "radPTO";
			this.radPTO.Size = new System.Drawing.Size(192, 24);
			this.radPTO.TabIndex = 2;
			this.radPTO.Text = "PTO (Paid Time Off)";
			// 
			// radPS
			// 
			this.radPS.Location = new System.Drawing.Point(8, 72);
			this.radPS.Name = "radPS";
			this.radPS.Size = new System.Drawing.Size(192, 24);
			this.radPS.TabIndex = 1;
			this.radPS.Text = "Personal Leave and Sick Leave";
			// 
			// radVS
			// 
			this.radVS.Checked = true;
			this.radVS.Location = new System.Drawing.Point(8, 24);
			this.radVS.Name = "radVS";
			this.radVS.Size = new System.Drawing.Size(192, 24);
			this.radVS.TabIndex = 0;
			this.radVS.TabStop = true;
			this.radVS.Text = "Vacation and Sick Leave";
			// 
			// label9
			// 
			this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.label9.Location = new System.Drawing.Point(0, 208);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(424, 48);
			this.label9.TabIndex = 25;
			this.label9.Text = "Which types of accrued leave does your company offer? Choose the closest matching" +
				" option. If you cannot find an exact match then you will be able to modify types" +
				" during the next step.";
			// 
			// ctlCWiz1
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label9,
																		  this.groupBox1,
																		  this.btnDepartments,
																		  this.btnDivisions,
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
																		  this.label1,
																		  this.btnCurrency});
			this.Name = "ctlCWiz1";
			this.Size = new System.Drawing.Size(424, 392);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
