/*
 * Call Init, then Requery, then Save. Requery reads the settings row into m_oSettings and copies
 * it into the check boxes, the defaults control and the result label. Save writes the controls
 * back into that same object and updates it, so Save and the "..." button both need an earlier
 * Requery.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace SolnoVio
{
	/// <summary>
	/// The company's time clock settings on tabs: whether terminals are polled and what the log
	/// records, and the default synchronisation for new employees. The last result of the
	/// terminal service shows under the tabs. Save writes the settings back.
	/// </summary>
	public class ctlTerminalSettings : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.TabControl tabControl1;
		protected System.Windows.Forms.TabPage tpGeneral;
		protected System.Windows.Forms.TabPage tpDefaults;
		protected System.Windows.Forms.Button btnLastResult;
		protected System.Windows.Forms.Label lblResult;
		private System.Windows.Forms.CheckBox chkEnable;
		private System.Windows.Forms.CheckBox chkLogPunches;
		private System.Windows.Forms.CheckBox chkLogFingerprints;
		private System.Windows.Forms.CheckBox chkLogTime;
		private SolnoVio.ctlTerminalSynchSettings ctlDefaults;
		private System.ComponentModel.Container components = null;
		protected QuaroTo.Global m_oGlobal;
		private TerminalSettingsRO m_oSettings;

		public ctlTerminalSettings()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Sets the connection source that Requery and Save use and initialises the defaults
		/// control, so it must run before either.
		/// </summary>
		public virtual void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			ctlDefaults.Init(global);
		}

		public virtual void Requery()
		{
			using (SqlConnection conn = m_oGlobal.OpenConnection())
				m_oSettings = TerminalSettingsRO.Select(conn);
			chkEnable.Checked = m_oSettings.Enable;
			// Each check box mirrors one verbosity flag. Save rebuilds Verbosity from these three
			// boxes only, so no other bit is written back.
			chkLogPunches.Checked = (m_oSettings.Verbosity & TerminalVerbosityEnum.Punches) != 0;
			chkLogFingerprints.Checked = (m_oSettings.Verbosity & TerminalVerbosityEnum.NewFingerprint) != 0;
			chkLogTime.Checked = (m_oSettings.Verbosity & TerminalVerbosityEnum.TimeUpdate) != 0;
			ctlDefaults.SetValues(m_oSettings.DefaultSyncFlags, m_oSettings.DefaultEnrolledTerminalsMask);
			// When defaults are not supported the tab is disabled, but its values are still loaded
			// here and written back by Save.
			ctlDefaults.Enabled = m_oSettings.EmployeeDefaultsSupported;
			lblResult.Text = "Last update: " + m_oSettings.LastUpdated.ToShortDateString("Never") + "  " + StringUtilities.CleanNote(m_oSettings.LastResult);
			// The label shows the result after CleanNote; the button, enabled only when a result
			// text exists, shows it in full.
			btnLastResult.Enabled = m_oSettings.LastResult.Length > 0;
		}

		public void Save()
		{
			m_oSettings.Enable = chkEnable.Checked;
			// For example, Punches and TimeUpdate checked with Fingerprints unchecked gives
			// Punches|TimeUpdate.
			m_oSettings.Verbosity = (chkLogPunches.Checked ? TerminalVerbosityEnum.Punches : 0)
				| (chkLogFingerprints.Checked ? TerminalVerbosityEnum.NewFingerprint : 0)
				| (chkLogTime.Checked ? TerminalVerbosityEnum.TimeUpdate : 0);
			// The out parameters write straight into fields of m_oSettings, so the defaults are in
			// place before Update.
			ctlDefaults.GetValues(out m_oSettings.DefaultSyncFlags, out m_oSettings.DefaultEnrolledTerminalsMask);
			using (SqlConnection conn = m_oGlobal.OpenConnection())
				m_oSettings.Update(conn);
		}

		private void btnLastResult_Click(object sender, System.EventArgs e)
		{
			StandardMsgs.Inform(this, m_oSettings.LastResult, "Last Result");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.tpDefaults = new System.Windows.Forms.TabPage();
			this.chkEnable = new System.Windows.Forms.CheckBox();
			this.chkLogPunches = new System.Windows.Forms.CheckBox();
			this.chkLogFingerprints = new System.Windows.Forms.CheckBox();
			this.chkLogTime = new System.Windows.Forms.CheckBox();
			this.ctlDefaults = new SolnoVio.ctlTerminalSynchSettings();
			this.btnLastResult = new System.Windows.Forms.Button();
			this.lblResult = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpDefaults.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {this.tpGeneral, this.tpDefaults});
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(712, 256);
			this.tabControl1.TabIndex = 0;
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.AddRange(new System.Windows.Forms.Control[] {this.chkLogTime, this.chkLogFingerprints, this.chkLogPunches, this.chkEnable});
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "Settings";
			this.chkEnable.Location = new System.Drawing.Point(8, 8);
			this.chkEnable.Size = new System.Drawing.Size(320, 16);
			this.chkEnable.Text = "Poll the time clock terminals";
			this.chkLogPunches.Location = new System.Drawing.Point(8, 40);
			this.chkLogPunches.Size = new System.Drawing.Size(320, 16);
			this.chkLogPunches.Text = "Log punches";
			this.chkLogFingerprints.Location = new System.Drawing.Point(8, 64);
			this.chkLogFingerprints.Size = new System.Drawing.Size(320, 16);
			this.chkLogFingerprints.Text = "Log new fingerprints";
			this.chkLogTime.Location = new System.Drawing.Point(8, 88);
			this.chkLogTime.Size = new System.Drawing.Size(320, 16);
			this.chkLogTime.Text = "Log clock time updates";
			// 
			// tpDefaults
			// 
			this.tpDefaults.Controls.Add(this.ctlDefaults);
			this.tpDefaults.Name = "tpDefaults";
			this.tpDefaults.TabIndex = 1;
			this.tpDefaults.Text = "New Employee Defaults";
			this.ctlDefaults.Location = new System.Drawing.Point(8, 8);
			this.ctlDefaults.Name = "ctlDefaults";
			this.ctlDefaults.Size = new System.Drawing.Size(688, 208);
			// 
			// btnLastResult
			// 
			this.btnLastResult.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLastResult.Location = new System.Drawing.Point(688, 260);
			this.btnLastResult.Name = "btnLastResult";
			this.btnLastResult.Size = new System.Drawing.Size(24, 24);
			this.btnLastResult.TabIndex = 2;
			this.btnLastResult.Text = "...";
			this.btnLastResult.Click += new System.EventHandler(this.btnLastResult_Click);
			// 
			// lblResult
			// 
			this.lblResult.Location = new System.Drawing.Point(0, 264);
			this.lblResult.Name = "lblResult";
			this.lblResult.Size = new System.Drawing.Size(680, 16);
			// 
			// ctlTerminalSettings
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnLastResult, this.lblResult, this.tabControl1});
			this.Name = "ctlTerminalSettings";
			this.Size = new System.Drawing.Size(712, 288);
			this.tabControl1.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpDefaults.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
