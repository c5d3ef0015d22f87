/*
 * Loads the reminder e-mail settings into text boxes and up-down fields, tracks whether the user
 * has changed anything, and writes the settings back on request. Init reads through an open
 * connection and sets m_fLoading so that the change events it fires are not counted as edits.
 * Every edit goes through Value_Changed, which raises RaisedDirty once when the control goes from
 * clean to dirty. Save builds a new settings record and updates it inside the caller's transaction
 * but leaves the dirty flag set. Only AcceptChanges clears that flag, so the host calls it after
 * committing.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// How the automatic reminder e-mails are sent: sender, subject and the day counts (company
	/// settings' Reminder tab). The host saves it inside its transaction and then calls
	/// AcceptChanges.
	/// </summary>
	public class ctlTaskEmail : System.Windows.Forms.UserControl
	{
		private bool m_fDirty;
		/// <summary>
		/// True only while Init fills the controls, so the change events that filling fires do not
		/// mark the control dirty.
		/// </summary>
		private bool m_fLoading;
		private Label label1;
		private TextBox txtSender;
		private Label label2;
		private TextBox txtSubject;
		private Label label3;
		private NumericUpDown nudRepeat;
		private Label label4;
		private NumericUpDown nudIgnore;
		private CheckBox chkSuppress;
		private NumericUpDown nudSuppress;
		private Label lblLastResult;

		/// <summary>Raised on the first edit after loading or saving.</summary>
		public event EventHandler RaisedDirty;

		public ctlTaskEmail()
		{
			InitializeComponent();
		}

		public bool Dirty
		{
			get { return m_fDirty; }
		}

		public void Init(SqlConnection openConnection)
		{
			ReminderEmailsSelect settings = ReminderEmailsSelect.Select(openConnection);
			m_fLoading = true;
			txtSender.Text = settings.Sender;
			txtSubject.Text = settings.Subject;
			nudRepeat.Value = settings.RepeatDays;
			nudIgnore.Value = settings.IgnoreDays;
			// The check box stands for a non-null SuppressDays; when it is null, the up-down shows
			// 0 and is disabled.
			chkSuppress.Checked = !settings.SuppressDays.IsNull;
			nudSuppress.Value = settings.SuppressDays.IsNull ? 0 : settings.SuppressDays.ID;
			nudSuppress.Enabled = chkSuppress.Checked;
			lblLastResult.Text = "Last result: " + settings.LastResult;
			m_fLoading = false;
			m_fDirty = false;
		}

		public void Save(SqlTransaction transaction)
		{
			ReminderEmails settings = new ReminderEmails();
			settings.Sender = txtSender.Text;
			settings.Subject = txtSubject.Text;
			settings.RepeatDays = (int)PrisaTia.ctlAxNUD.ValueShown(nudRepeat);
			settings.IgnoreDays = (int)PrisaTia.ctlAxNUD.ValueShown(nudIgnore);
			// An unchecked box saves NullableInt.Null whatever number the up-down holds, for
			// example 30.
			settings.SuppressDays = chkSuppress.Checked ? new NullableInt((int)PrisaTia.ctlAxNUD.ValueShown(nudSuppress)) : NullableInt.Null;
			// Dirty stays true after this call, so edits still count as unsaved if the host's
			// transaction does not commit and AcceptChanges is never called.
			settings.Update(transaction);
		}

		/// <summary>Call after the host's transaction has committed.</summary>
		public void AcceptChanges()
		{
			m_fDirty = false;
		}

		private void Value_Changed(object sender, EventArgs e)
		{
			// This runs before the early return so that the up-down follows the check box during
			// Init as well.
			nudSuppress.Enabled = chkSuppress.Checked;
			// Once the control is dirty, later edits return here, so RaisedDirty fires only once
			// until Init or AcceptChanges clears the flag.
			if (m_fLoading || m_fDirty)
				return;
			m_fDirty = true;
			if (RaisedDirty != null)
				RaisedDirty(this, e);
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.txtSender = new TextBox();
			this.label2 = new Label();
			this.txtSubject = new TextBox();
			this.label3 = new Label();
			this.nudRepeat = new NumericUpDown();
			this.label4 = new Label();
			this.nudIgnore = new NumericUpDown();
			this.chkSuppress = new CheckBox();
			this.nudSuppress = new NumericUpDown();
			this.lblLastResult = new Label();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(0, 3);
			this.label1.Size = new System.Drawing.Size(120, 16);
			this.label1.Text = "Sender's e-mail:";
			this.txtSender.Location = new System.Drawing.Point(120, 0);
			this.txtSender.MaxLength = 50;
			this.txtSender.Size = new System.Drawing.Size(240, 20);
			this.txtSender.TabIndex = 0;
			this.label2.Location = new System.Drawing.Point(0, 27);
			this.label2.Size = new System.Drawing.Size(120, 16);
			this.label2.Text = "Subject:";
			this.txtSubject.Location = new System.Drawing.Point(120, 24);
			this.txtSubject.MaxLength = 50;
			this.txtSubject.Size = new System.Drawing.Size(240, 20);
			this.txtSubject.TabIndex = 1;
			this.label3.Location = new System.Drawing.Point(376, 3);
			this.label3.Size = new System.Drawing.Size(200, 16);
			this.label3.Text = "Repeat a reminder every (days):";
			this.nudRepeat.Location = new System.Drawing.Point(584, 0);
			this.nudRepeat.Maximum = 365;
			this.nudRepeat.Size = new System.Drawing.Size(56, 20);
			this.nudRepeat.TabIndex = 2;
			this.label4.Location = new System.Drawing.Point(376, 27);
			this.label4.Size = new System.Drawing.Size(200, 16);
			this.label4.Text = "Ignore items overdue by (days):";
			this.nudIgnore.Location = new System.Drawing.Point(584, 24);
			this.nudIgnore.Maximum = 3650;
			this.nudIgnore.Size = new System.Drawing.Size(56, 20);
			this.nudIgnore.TabIndex = 3;
			this.chkSuppress.Location = new System.Drawing.Point(376, 48);
			this.chkSuppress.Size = new System.Drawing.Size(200, 24);
			this.chkSuppress.TabIndex = 4;
			this.chkSuppress.Text = "Send nothing for (days):";
			this.nudSuppress.Location = new System.Drawing.Point(584, 50);
			this.nudSuppress.Maximum = 365;
			this.nudSuppress.Size = new System.Drawing.Size(56, 20);
			this.nudSuppress.TabIndex = 5;
			this.lblLastResult.Location = new System.Drawing.Point(0, 80);
			this.lblLastResult.Size = new System.Drawing.Size(696, 16);
			this.txtSender.TextChanged += new EventHandler(this.Value_Changed);
			this.txtSubject.TextChanged += new EventHandler(this.Value_Changed);
			this.nudRepeat.ValueChanged += new EventHandler(this.Value_Changed);
			this.nudRepeat.TextChanged += new EventHandler(this.Value_Changed);
			this.nudIgnore.ValueChanged += new EventHandler(this.Value_Changed);
			this.nudIgnore.TextChanged += new EventHandler(this.Value_Changed);
			this.chkSuppress.CheckedChanged += new EventHandler(this.Value_Changed);
			this.nudSuppress.ValueChanged += new EventHandler(this.Value_Changed);
			this.nudSuppress.TextChanged += new EventHandler(this.Value_Changed);
			this.Controls.AddRange(new Control[] {this.label1, this.txtSender, this.label2, this.txtSubject,
				this.label3, this.nudRepeat, this.label4, this.nudIgnore, this.chkSuppress, this.nudSuppress, this.lblLastResult});
			this.Name = "ctlTaskEmail";
			this.Size = new System.Drawing.Size(704, 104);
			this.ResumeLayout(false);
		}
	}
}
