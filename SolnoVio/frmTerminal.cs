/*
 * Shows a modal dialog that either adds a terminal or edits an existing one. For an edit it first
 * reads the row with Terminals.Select; on save it writes back with Terminal.Insert or Update. The
 * caller uses one of the two ShowDialogFor methods, which store the Global, fill the controls,
 * hook the change handlers and then block in ShowDialog. Any edit after hooking enables btnSave, a
 * successful Save disables it again, and the Closing handler passes that state to the save-changes
 * prompt. The return value reports whether a save finished before the dialog closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using QuaroTo;
using WellaRia;
using WelleFen;

namespace SolnoVio
{
	/// <summary>
	/// Adds or edits one terminal. btnSave.Enabled doubles as the unsaved-changes flag that the
	/// Closing handler checks.
	/// </summary>
	public class frmTerminal : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private PrisaTia.ctlAxNUD ctlTerminal;
		private System.Windows.Forms.TextBox txtIP;
		private PrisaTia.ctlAxNUD ctlPort;
		private PrisaTia.ctlAxNUD ctlPassword;
		private System.Windows.Forms.Button btnLastResult;
		private System.Windows.Forms.Label lblResult;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.CheckBox chkMaster;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtSource;
		private System.Windows.Forms.CheckBox chkFP;
		private System.Windows.Forms.CheckBox chkUseV10;
		/// <summary>
		/// Set by whichever ShowDialogFor method runs; Save opens its connection through it, so
		/// Save can only work after one of those methods has set it.
		/// </summary>
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Stays true once any Save succeeds, even if later edits enable btnSave again and the user
		/// then closes without saving.
		/// </summary>
		private bool m_fSaved;
		private bool m_fUpdate;
		/// <summary>
		/// Text shown by the Last Result button; it stays null when the terminal has no LastUpdated
		/// value, and in that case the button is never enabled.
		/// </summary>
		private string m_tResult;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmTerminal()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		//
		// PUBLIC
		//

		public bool ShowDialogForInsert(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			// The designer gives the port box no value, so a new terminal starts at 4370, while
			// the IP box starts from its designer text.
			ctlPort.Value = NullableDecimal.FromInt(4370);
			// Hooked after the fields are filled, so loading values into these controls does not
			// mark the form dirty.
			HookEventHandlers();
			ShowDialog(owner);
			// True only if Save succeeded at least once while the dialog was open.
			return m_fSaved;
		}

		public bool ShowDialogForUpdate(IWin32Window owner, Global global, int terminalID)
		{
			m_oGlobal = global;
			TerminalSelect ts;
			// The connection is disposed as soon as the row is read, before the dialog opens.
			using (SqlConnection cn = global.OpenConnection())
				ts = Terminals.Select(cn, terminalID);

			// The number is locked on update because Save takes TerminalID from this box to choose
			// the row to update.
			ctlTerminal.Enabled = false;
			ctlTerminal.Value = NullableDecimal.FromInt(ts.TerminalID);
			txtIP.Text = ts.GetIPString();
			chkMaster.Checked = ts.IsMaster();
			chkFP.Checked = ts.AreFingerprintsEnabled();
			chkUseV10.Checked = ts.UseV10Algorithm();
			ctlPort.Value = NullableDecimal.FromInt(ts.Port);
			ctlPassword.Value = NullableDecimal.FromInt(ts.Password);
			txtSource.Text = ts.Source;
			// A terminal that never ran keeps the "Never Ran" label, and its Last Result button
			// stays disabled.
			if (!ts.LastUpdated.IsNull)
			{
				lblResult.Text = "Last Result: Updated " + ts.LastUpdated.ToShortDateYYString("");
				m_tResult = ts.LastResult;
				btnLastResult.Enabled = true;
			}

			// Makes Save call Update instead of Insert.
			m_fUpdate = true;
			HookEventHandlers();
			ShowDialog(owner);
			return m_fSaved;
		}

		//
		// PRIVATE
		//
		private void HookEventHandlers()
		{
			// Handlers are attached here and never removed; both ShowDialogFor methods call this
			// just before ShowDialog.
			txtSource.TextChanged += new EventHandler(HandleDirty);
			txtIP.TextChanged += new EventHandler(HandleDirty);
			chkMaster.CheckedChanged += new EventHandler(HandleDirty);
			chkFP.CheckedChanged += new EventHandler(HandleDirty);
			chkUseV10.CheckedChanged += new EventHandler(HandleDirty);
			ctlTerminal.TextChanged += new EventHandler(HandleDirty);
			ctlPort.TextChanged += new EventHandler(HandleDirty);
			ctlPassword.TextChanged += new EventHandler(HandleDirty);
		}

		/// <summary>
		/// Any change, even one typed back to the original value, marks the form dirty; only a
		/// successful Save clears the flag.
		/// </summary>
		private void HandleDirty(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		/// <summary>
		/// m_tResult is only set when this button is enabled, so the message shows the stored
		/// result text.
		/// </summary>
		private void btnLastResult_Click(object sender, EventArgs e)
		{
			using (PrisaTia.frmMessage frmX = new PrisaTia.frmMessage())
				frmX.ShowDialog(this, "Last Result", m_tResult);
		}

		/// <summary>
		/// Also runs when Cancel is pressed, because btnCancel's DialogResult closes the form, and
		/// when the window is closed from its title bar.
		/// </summary>
		private void frmTerminal_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Check for changes
			WelleFen.SaveChangesResult result = PrisaTia.StandardMsgs.SaveChanges(this, btnSave.Enabled);
			// On Yes, the form stays open if Save fails, as with an invalid IP. On Cancel it stays
			// open. Any other answer closes without saving.
			if (result == WelleFen.SaveChangesResult.Yes)
				e.Cancel = !Save();
			else if (result == WelleFen.SaveChangesResult.Cancel)
				e.Cancel = true;
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Save disables btnSave, so the Closing handler run by Close finds nothing to save and
			// does not prompt again.
			if (Save())
				Close();
		}

		/// <summary>
		/// Returns false only for an invalid IP; a failing database call throws out of here and
		/// leaves m_fSaved and btnSave unchanged, so the form stays dirty.
		/// </summary>
		private bool Save()
		{
			Terminal ti = new Terminal();
			// The IP is checked before anything is written. A bad IP returns false with no
			// database call.
			if (!ti.ParseIP(txtIP.Text))
			{
				PrisaTia.StandardMsgs.Warn(this, "Correct the IP.", "Invalid IP");
				return false;
			}

			// Flags are built only from the three checkboxes.
			ti.Flags = 0;
			if (chkMaster.Checked)
				ti.Flags |= TerminalFlagEnum.Master;
			// The checkbox is inverted: leaving fingerprints unchecked sets NoFingerprints.
			if (!chkFP.Checked)
				ti.Flags |= TerminalFlagEnum.FingerprintsDisabled;
			if (chkUseV10.Checked)
				ti.Flags |= TerminalFlagEnum.UseV10Algorithm;
			// For an edit, TerminalID comes from the locked box filled from the selected row, so
			// Update targets that same row.
			ti.Password = ctlPassword.Value.Int;
			ti.Port = ctlPort.Value.Int;
			ti.TerminalID = ctlTerminal.Value.Int;
			ti.Source = txtSource.Text;

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				if (m_fUpdate)
					ti.Update(cn);
				else
					ti.Insert(cn);
			}

			// This is reached only after the write returns. Disabling btnSave marks the form
			// clean.
			m_fSaved = true;
			btnSave.Enabled = false;
			return true;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTerminal));
			this.ctlTerminal = new PrisaTia.ctlAxNUD();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtIP = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.ctlPort = new PrisaTia.ctlAxNUD();
			this.label4 = new System.Windows.Forms.Label();
			this.ctlPassword = new PrisaTia.ctlAxNUD();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnLastResult = new System.Windows.Forms.Button();
			this.lblResult = new System.Windows.Forms.Label();
			this.chkMaster = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtSource = new System.Windows.Forms.TextBox();
			this.chkFP = new System.Windows.Forms.CheckBox();
			this.chkUseV10 = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// ctlTerminal
			// 
			this.ctlTerminal.Checked = true;
			this.ctlTerminal.DecimalPlaces = 0;
			this.ctlTerminal.FreeForm = false;
			this.ctlTerminal.Increment = new System.Decimal(new Int32[] {
																			1,
																			0,
																			0,
																			0});
			this.ctlTerminal.Location = new System.Drawing.Point(72, 8);
			this.ctlTerminal.Maximum = new System.Decimal(new Int32[] {
																		  -1,
																		  -1,
																		  -1,
																		  0});
			this.ctlTerminal.Minimum = new System.Decimal(new Int32[] {
																		  -1,
																		  -1,
																		  -1,
																		  -2147483648});
			this.ctlTerminal.Name = "ctlTerminal";
			this.ctlTerminal.ShowCheckBox = false;
			this.ctlTerminal.Size = new System.Drawing.Size(56, 20);
			this.ctlTerminal.TabEnable = true;
			this.ctlTerminal.TabIndex = 20;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 20);
			this.label1.TabIndex = 10;
			this.label1.Text = "Terminal #";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 20);
			this.label2.TabIndex = 30;
			this.label2.Text = "IP Address";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtIP
			// 
			this.txtIP.Location = new System.Drawing.Point(72, 32);
			this.txtIP.MaxLength = 15;
			this.txtIP.Name = "txtIP";
			this.txtIP.Size = new System.Drawing.Size(88, 20);
			this.txtIP.TabIndex = 40;
			this.txtIP.Text = "192.168.000.000";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 20);
			this.label3.TabIndex = 50;
			this.label3.Text = "Port";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlPort
			// 
			this.ctlPort.Checked = true;
			this.ctlPort.DecimalPlaces = 0;
			this.ctlPort.FreeForm = false;
			this.ctlPort.Increment = new System.Decimal(new Int32[] {
																		1,
																		0,
																		0,
																		0});
			this.ctlPort.Location = new System.Drawing.Point(72, 56);
			this.ctlPort.Maximum = new System.Decimal(new Int32[] {
																	  -1,
																	  -1,
																	  -1,
																	  0});
			this.ctlPort.Minimum = new System.Decimal(new Int32[] {
																	  -1,
																	  -1,
																	  -1,
																	  -2147483648});
			this.ctlPort.Name = "ctlPort";
			this.ctlPort.ShowCheckBox = false;
			this.ctlPort.Size = new System.Drawing.Size(56, 20);
			this.ctlPort.TabEnable = true;
			this.ctlPort.TabIndex = 60;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 80);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 20);
			this.label4.TabIndex = 70;
			this.label4.Text = "Password";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlPassword
			// 
			this.ctlPassword.Checked = true;
			this.ctlPassword.DecimalPlaces = 0;
			this.ctlPassword.FreeForm = false;
			this.ctlPassword.Increment = new System.Decimal(new Int32[] {
																			1,
																			0,
																			0,
																			0});
			this.ctlPassword.Location = new System.Drawing.Point(72, 80);
			this.ctlPassword.Maximum = new System.Decimal(new Int32[] {
																		  -1,
																		  -1,
																		  -1,
																		  0});
			this.ctlPassword.Minimum = new System.Decimal(new Int32[] {
																		  -1,
																		  -1,
																		  -1,
																		  -2147483648});
			this.ctlPassword.Name = "ctlPassword";
			this.ctlPassword.ShowCheckBox = false;
			this.ctlPassword.Size = new System.Drawing.Size(56, 20);
			this.ctlPassword.TabEnable = true;
			this.ctlPassword.TabIndex = 80;
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSave.Location = new System.Drawing.Point(96, 176);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 110;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCancel.Location = new System.Drawing.Point(200, 176);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 120;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnLastResult
			// 
			this.btnLastResult.Enabled = false;
			this.btnLastResult.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnLastResult.Location = new System.Drawing.Point(272, 136);
			this.btnLastResult.Name = "btnLastResult";
			this.btnLastResult.Size = new System.Drawing.Size(24, 24);
			this.btnLastResult.TabIndex = 100;
			this.btnLastResult.Text = "...";
			this.btnLastResult.Click += new System.EventHandler(this.btnLastResult_Click);
			// 
			// lblResult
			// 
			this.lblResult.AutoSize = true;
			this.lblResult.Location = new System.Drawing.Point(16, 136);
			this.lblResult.Name = "lblResult";
			this.lblResult.Size = new System.Drawing.Size(121, 13);
			this.lblResult.TabIndex = 90;
			this.lblResult.Text = "Last Result: Never Ran";
			this.lblResult.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// chkMaster
			// 
			this.chkMaster.Location = new System.Drawing.Point(176, 8);
			this.chkMaster.Name = "chkMaster";
			this.chkMaster.Size = new System.Drawing.Size(168, 20);
			this.chkMaster.TabIndex = 121;
			this.chkMaster.Text = "Master FP/PID Card# source";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 104);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 20);
			this.label5.TabIndex = 81;
			this.label5.Text = "Source";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtSource
			// 
			this.txtSource.Location = new System.Drawing.Point(72, 104);
			this.txtSource.MaxLength = 50;
			this.txtSource.Name = "txtSource";
			this.txtSource.Size = new System.Drawing.Size(224, 20);
			this.txtSource.TabIndex = 82;
			this.txtSource.Text = "";
			// 
			// chkFP
			// 
			this.chkFP.Location = new System.Drawing.Point(176, 32);
			this.chkFP.Name = "chkFP";
			this.chkFP.Size = new System.Drawing.Size(168, 20);
			this.chkFP.TabIndex = 122;
			this.chkFP.Text = "Enable fingerprints";
			// 
			// chkUseV10
			// 
			this.chkUseV10.Location = new System.Drawing.Point(176, 56);
			this.chkUseV10.Name = "chkUseV10";
			this.chkUseV10.Size = new System.Drawing.Size(168, 20);
			this.chkUseV10.TabIndex = 123;
			this.chkUseV10.Text = "Use v10 algorithm";
			// 
			// frmTerminal
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkUseV10,
																		  this.chkFP,
																		  this.label5,
																		  this.txtSource,
																		  this.chkMaster,
																		  this.btnLastResult,
																		  this.lblResult,
																		  this.btnCancel,
																		  this.btnSave,
																		  this.ctlPort,
																		  this.ctlTerminal,
																		  this.label2,
																		  this.ctlPassword,
																		  this.txtIP,
																		  this.label3,
																		  this.label4,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTerminal";
			this.ShowInTaskbar = false;
			this.Text = "Terminal";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTerminal_Closing);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
