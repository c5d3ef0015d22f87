/*
 * Hosts the company-settings editors in one panel: company details above a tab control, with tabs
 * for the shared root folder, reminders and currency. It tracks whether any of them was edited,
 * and it saves their changes to the database in one transaction. Init must be called first, to
 * supply the closed connection and the CompanySettings object. Save and RefreshSubfolders open and
 * close that connection themselves. Change events from the child controls feed MaybeRaiseDirty,
 * and a successful Save copies the saved values back into the shared CompanySettings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using WellaRia;
using TorreRix;

namespace PelreTia
{
	public class ctlCompany : System.Windows.Forms.UserControl
	{
    /// <summary>
    /// Held closed between calls; each method that uses it opens it and closes it again in a
    /// finally block.
    /// </summary>
    private SqlConnection m_oConnection;
    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage tpCurrency;
    private System.Windows.Forms.Label label9;
		private CompanySettings m_oCompanySettings;
    private EventHandler m_oDirtyHandler;
    private ctlCurrency ctlCurrency1;
    /// <summary>
    /// Set by the first reported edit and cleared only by a successful Save.
    /// </summary>
    public bool Dirty = false;
    private ctlSharedFolder ctlRoot;
    private System.Windows.Forms.TabPage tpFolder;
    private System.Windows.Forms.TabPage tpReminder;
    private PelreTia.ctlReminders ctlReminders1;
    private PelreTia.ctlComp2 ctlComp21;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlCompany()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
      m_oDirtyHandler = new EventHandler(MaybeRaiseDirty);
		}

    /// <summary>
    /// Lets child-control events, wired up in InitializeComponent, reach the parameterless overload
    /// below.
    /// </summary>
    private void MaybeRaiseDirty(object sender, EventArgs e)
    {
      MaybeRaiseDirty();
    }

    /// <summary>
    /// Requires Init first. On any failure the transaction is rolled back and the exception
    /// rethrown, so the settings object and Dirty keep their previous values.
    /// </summary>
    public void Save()
    {
      // open connection 
      m_oConnection.Open();
      try
      {
        // open database transaction
        SqlTransaction transaction = m_oConnection.BeginTransaction();
        try
        {
          ctlComp21.Save(transaction);
          Company.UpdateCurrency(transaction, Currency);
          Company.UpdatePath(transaction, ctlRoot.Path);
          ctlRoot.SaveSubfolders(transaction);
          transaction.Commit();
        }
        catch
        {
          // A failing rollback is ignored so that the original exception is the one rethrown.
          try {transaction.Rollback();} catch {}
          throw;
        }
        // Reread after commit while the connection is still open, so the settings list matches the
        // committed rows.
        if (ctlRoot.SubfoldersChanged)
        {
          m_oCompanySettings.Subfolders = Subfolders.ListAsStringArray(m_oConnection);
        }
      }
      finally
      {
        m_oConnection.Close();
      }
      // Reached only when nothing threw, so the in-memory settings and the children's accepted
      // state change only after a successful commit.
      m_oCompanySettings.Currency = Currency;
      m_oCompanySettings.RootPath = ctlRoot.Path;
      ctlComp21.AcceptChanges();
      ctlRoot.AcceptChangedAndTryToMoveFiles();
      Dirty = false;
    }

    /// <summary>    
    /// if current user modified subfolders, then refresh the list in the users settings. 
    /// this method is used when company subfolders have changed but the parent ctlCompany has not been saved
    /// </summary>
    public void RefreshSubfolders()
    {
      // Goes to the database only when the folder control reports subfolder edits.
      if (ctlRoot.SubfoldersChanged)
      {
        // open connection 
        m_oConnection.Open();
        try
        {
          m_oCompanySettings.Subfolders = Subfolders.ListAsStringArray(m_oConnection);
        }
        finally
        {
          m_oConnection.Close();
        }
      }
    }

    public event EventHandler DirtyRaised;
    /// <summary>
    /// Raises DirtyRaised once per unsaved session: three edits after a save give one event,
    /// because Dirty stays true until the next Save.
    /// </summary>
    private void MaybeRaiseDirty()
    {
      if (!Dirty)
      {
        if (DirtyRaised != null)
        {
          DirtyRaised(this, new EventArgs());
        }
        Dirty = true;
      }
    }

    /// <summary>
    /// Stores the connection closed and hands the same instance to the children. Only the currency
    /// and reminder values select a tab; any other value keeps the designer's first tab, the
    /// folders page.
    /// </summary>
    public void Init(SqlConnection closedConnection, UserSettings userSettings, CompanySettings companySettings, RequerySync locationsSync, ApexHelp help, CompanySettingsTabEnum page)
    {
      m_oCompanySettings = companySettings;
      m_oConnection = closedConnection;
      ctlReminders1.Init(m_oConnection, help);
      ctlComp21.Init(closedConnection, companySettings, locationsSync);
      Currency = companySettings.Currency;
      ctlRoot.Init(companySettings.RootPath, m_oConnection, userSettings);
      switch(page)
      {
        case CompanySettingsTabEnum.CurrencyTab:
          tabControl1.SelectedTab = tpCurrency;
          break;
        case CompanySettingsTabEnum.ReminderTab:
          tabControl1.SelectedTab = tpReminder;
          break;
      }
    }

    /// <summary>
    /// No copy is kept here; reads and writes go straight to the currency control.
    /// </summary>
    public string Currency
    {
      get
      {
        return ctlCurrency1.Currency;
      }
      set
      {
        ctlCurrency1.Currency= value;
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tpFolder = new System.Windows.Forms.TabPage();
      this.ctlRoot = new PelreTia.ctlSharedFolder();
      this.tpReminder = new System.Windows.Forms.TabPage();
      this.ctlReminders1 = new PelreTia.ctlReminders();
      this.tpCurrency = new System.Windows.Forms.TabPage();
      this.ctlCurrency1 = new PelreTia.ctlCurrency();
      this.label9 = new System.Windows.Forms.Label();
      this.ctlComp21 = new PelreTia.ctlComp2();
      this.tabControl1.SuspendLayout();
      this.tpFolder.SuspendLayout();
      this.tpReminder.SuspendLayout();
      this.tpCurrency.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                              this.tpFolder,
                                                                              this.tpReminder,
                                                                              this.tpCurrency});
      this.tabControl1.Location = new System.Drawing.Point(0, 104);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(728, 376);
      this.tabControl1.TabIndex = 15;
      // 
      // tpFolder
      // 
      this.tpFolder.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.ctlRoot});
      this.tpFolder.Location = new System.Drawing.Point(4, 22);
      this.tpFolder.Name = "tpFolder";
      this.tpFolder.Size = new System.Drawing.Size(720, 350);
      this.tpFolder.TabIndex = 2;
      this.tpFolder.Text = "Associated File System Folders";
      // 
      // ctlRoot
      // 
      this.ctlRoot.Location = new System.Drawing.Point(8, 8);
      this.ctlRoot.Name = "ctlRoot";
      this.ctlRoot.Path = @"\\server.server.server\shared1\path2\hr3";
      this.ctlRoot.Size = new System.Drawing.Size(704, 336);
      this.ctlRoot.TabIndex = 0;
      this.ctlRoot.DirtyRaised += new System.EventHandler(this.MaybeRaiseDirty);
      // 
      // tpReminder
      // 
      this.tpReminder.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                             this.ctlReminders1});
      this.tpReminder.Location = new System.Drawing.Point(4, 22);
      this.tpReminder.Name = "tpReminder";
      this.tpReminder.Size = new System.Drawing.Size(720, 350);
      this.tpReminder.TabIndex = 3;
      this.tpReminder.Text = "Reminder Creation";
      // 
      // ctlReminders1
      // 
      this.ctlReminders1.Location = new System.Drawing.Point(8, 8);
      this.ctlReminders1.Name = "ctlReminders1";
      this.ctlReminders1.Size = new System.Drawing.Size(704, 336);
      this.ctlReminders1.TabIndex = 1;
      // 
      // tpCurrency
      // 
      this.tpCurrency.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                             this.ctlCurrency1,
                                                                             this.label9});
      this.tpCurrency.Location = new System.Drawing.Point(4, 22);
      this.tpCurrency.Name = "tpCurrency";
      this.tpCurrency.Size = new System.Drawing.Size(720, 350);
      this.tpCurrency.TabIndex = 1;
      this.tpCurrency.Text = "Currency";
      // 
      // ctlCurrency1
      // 
      this.ctlCurrency1.Currency = "RP";
      this.ctlCurrency1.Location = new System.Drawing.Point(8, 8);
      this.ctlCurrency1.Name = "ctlCurrency1";
      this.ctlCurrency1.Size = new System.Drawing.Size(176, 192);
      this.ctlCurrency1.TabIndex = 18;
      this.ctlCurrency1.CurrencyChanged += new System.EventHandler(this.MaybeRaiseDirty);
      // 
      // label9
      // 
      this.label9.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this.label9.Location = new System.Drawing.Point(8, 328);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(528, 16);
      this.label9.TabIndex = 17;
      this.label9.Text = "Currency is used as a label, and it affects all windows that show monetary values" +
        ".";
      this.label9.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // ctlComp21
      // 
      this.ctlComp21.Company = "";
      this.ctlComp21.DUNS = "";
      this.ctlComp21.EEOCompany = "";
      this.ctlComp21.EmployerID = "";
      this.ctlComp21.HeadquartersID = 0;
      this.ctlComp21.NAICS = "";
      this.ctlComp21.Name = "ctlComp21";
      this.ctlComp21.SIC = "";
      this.ctlComp21.Size = new System.Drawing.Size(704, 96);
      this.ctlComp21.TabIndex = 0;
      this.ctlComp21.DirtyRaised += new System.EventHandler(this.MaybeRaiseDirty);
      // 
      // ctlCompany
      // 
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.ctlComp21,
                                                                  this.tabControl1});
      this.Name = "ctlCompany";
      this.Size = new System.Drawing.Size(728, 480);
      this.tabControl1.ResumeLayout(false);
      this.tpFolder.ResumeLayout(false);
      this.tpReminder.ResumeLayout(false);
      this.tpCurrency.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion
	}
}
