/*
 * Edits a timecard schema: its name, a column mask shown as one checkbox per flag on tpFields, and
 * its lunch and break rows in ctlBreaks. The update path loads the schema and the insert path
 * starts blank. Both hook change handlers after loading, so only user edits enable Save, whose
 * enabled state then acts as the dirty flag. Save writes the schema and its breaks in one
 * transaction and keeps the result in m_oSchema. When the modal dialog returns, a saved schema is
 * announced through the time schema sync as an update or an insert.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;
using WellaRia;
using PrisaTia;
using PrivaFen;

namespace ZaldeZo
{
	/// <summary>
	/// Summary description for frmTimeSchema.
	/// </summary>
	public class frmTimeSchema : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.CheckBox checkBox6;
		private System.Windows.Forms.CheckBox checkBox7;
		private System.Windows.Forms.CheckBox checkBox8;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtSchema;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.CheckBox chkDateHours;
		private System.Windows.Forms.CheckBox chkOdoTotal;
		private System.Windows.Forms.CheckBox chkOdoStartStop;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.CheckBox checkBox5;
		private System.Windows.Forms.CheckBox chkClass;
		private System.Windows.Forms.CheckBox chkProject;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.CheckBox checkBox9;
		private System.Windows.Forms.TabControl tabControl1;
		private ctlTimeSchemaBreaks ctlBreaks;
		private System.Windows.Forms.TabPage tpFields;
		private System.Windows.Forms.TabPage tpBreaks;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBox10;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		// member variables
		NullableInt m_oSchemaID = NullableInt.Null;
		/// <summary>
		/// Null until a Save succeeds. It then holds the last saved schema, with the ID that Insert
		/// returned.
		/// </summary>
		private TimeSchemaX m_oSchema;
		private Global m_oGlobal;

		public frmTimeSchema()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The caller creates and disposes the form here, while the insert path does both itself.
		/// </summary>
		public void ShowDialogForUpdate(IWin32Window owner, Global global, int schemaID)
		{
			m_oGlobal = global;

			// Init runs before Requery in both paths.
			ctlBreaks.Init();
			
			WriteCreateDeleteEnum permission;
			TimeSchemaX time;
			TimeSchemaBreakX[] breaks;
			int serverversion;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// get permission granted to current user on this object
				permission = Permissions.GetPermissionOnObjectForCurrentUser(cn, PermissionObjectWCDEnum.TimeSchemas); 

				time = TimeSchemas.Select(cn, schemaID);
				breaks = TimeSchemaBreaks.List(cn, schemaID);
				serverversion = Company.GetServerVersion(cn);
			}

			ctlBreaks.Requery(breaks);

			// Breaks can only be edited when the server version is 119 or higher.
			ctlBreaks.Enabled = serverversion >= 119;
			// Fields stay read-only unless the user holds the Write bit.
			panel1.Enabled = (((int)permission & (int)WriteCreateDeleteEnum.Write) > 0);
			txtSchema.Text = time.Schema;
			// SetMask runs before HookEvents, so checking boxes here does not enable Save. The
			// pairing handlers wired in the designer still run.
			SetMask(time.ColumnMask);
			
			// Handlers are hooked only after the name and mask are loaded, so filling the form
			// does not enable Save.
			HookEvents();

			// A non-null ID makes Save update this schema instead of inserting a new one.
			m_oSchemaID.ID = schemaID;

			base.ShowDialog(owner);

			// m_oSchema is set only by a successful Save, so other views are told to requery only
			// when something was written.
			if (m_oSchema != null)
			{
				// Update sends the reason ExternalUpdate; the insert path sends ExternalInsert.
				m_oGlobal.Syncs.TimeSchemaSync.Requery(null, RequeryReasonEnum.ExternalUpdate, m_oSchema);
			}
		}

		public static void ShowDialogForInsert(IWin32Window owner, Global global)
		{
			WriteCreateDeleteEnum permission;
			using (SqlConnection cn = global.OpenConnection())
			{
				// get permission granted to current user on this object
				permission = Permissions.GetPermissionOnObjectForCurrentUser(cn, PermissionObjectWCDEnum.TimeSchemas); 
			}
			// The Create bit is checked before the form is built, so a user without it never sees
			// the dialog.
			if ((permission & WriteCreateDeleteEnum.Create) == 0)
			{
				StandardMsgs.Inform(owner, "You do not have permission to create time schemas.", "Permission Denied");
				return;
			}

			using (frmTimeSchema frm = new frmTimeSchema())
			{
				frm.MyShowDialogForInsert(owner, global);
			}
		}

		/// <summary>
		/// Only ShowDialogForInsert calls this, after checking the Create bit, so no permission
		/// check is made here and the panel stays enabled.
		/// </summary>
		private void MyShowDialogForInsert(IWin32Window owner, Global global)
		{
			// sotre
			m_oGlobal = global;

			// initialize break
			ctlBreaks.Init();
			ctlBreaks.Requery(null);

			// reset UI
			txtSchema.Text = "";
			// None clears every box.
			SetMask(TimecardColumnEnum.None);
			HookEvents();

			// check server version, no breaks for old versiobns
			int serverversion;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				serverversion = Company.GetServerVersion(cn);
			}
			ctlBreaks.Enabled = serverversion >= 119;

			// show
			m_oSchemaID.IsNull = true;
			base.ShowDialog(owner);

			// sync
			if (m_oSchema != null) 
			{
				m_oGlobal.Syncs.TimeSchemaSync.Requery(null, RequeryReasonEnum.ExternalInsert, m_oSchema);
			}
		}

		private void HookEvents()
		{
			// Every control on tpFields is cast to CheckBox, so adding any other control type
			// there throws InvalidCastException here and in SetMask and GetMask.
			foreach (CheckBox check in tpFields.Controls) 
			{
				// Each entry point calls this once per form; a second call would attach every
				// handler twice.
				check.CheckedChanged += new EventHandler(HandleDirty);
			}
			txtSchema.TextChanged += new EventHandler(HandleDirty);
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		public void SetMask(TimecardColumnEnum mask)
		{
			TimecardColumnEnum enumval;
			foreach (CheckBox check in tpFields.Controls) 
			{
				// Each Tag holds the numeric flag value as text, which Enum.Parse accepts. For
				// example, "32768" gives the PPE flag. A checkbox with no Tag fails here.
				enumval = (TimecardColumnEnum)Enum.Parse(typeof(TimecardColumnEnum), check.Tag.ToString());
				// Boxes are set in tpFields.Controls order, and the pairing handlers fire as they
				// go. A mask of 384 (128 and 256) checks the total box first, then start/stop,
				// whose handler clears total, so only 128 stays checked. A mask of 8192 without 8
				// checks class, which checks projects, so GetMask then gives 8200.
				check.Checked = ((mask & enumval) != 0);
			}
		}

		/// <summary>
		/// For example, checking Date/Hours (1) and Projects (8) gives 9.
		/// </summary>
		private TimecardColumnEnum GetMask()
		{
			// set flag value
			TimecardColumnEnum mask = TimecardColumnEnum.None;
			TimecardColumnEnum enumval;

			foreach (CheckBox check in tpFields.Controls) 
			{
				enumval = (TimecardColumnEnum)Enum.Parse(typeof(TimecardColumnEnum), check.Tag.ToString());
				if (check.Checked)
				{
					// Unchecked boxes add nothing, so with every box cleared the result is None.
					mask = mask | enumval;
				}
			}

			return mask;
		}


		private void frmTimeSchema_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// btnSave.Enabled serves as the dirty flag. Save clears it, so closing after a save
			// does not prompt again.
			switch (StandardMsgs.SaveChanges(this, btnSave.Enabled))
			{
				// Reached from Cancel, the title-bar close or btnSave_Click. No closes the form
				// without saving.
				case SaveChangesResult.Save:
					Save();
					break;
				case SaveChangesResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Close raises Closing, which finds Save disabled and does not prompt again. If Save
			// throws, Close is not reached.
			Save();
			this.Close();
		}

		/// <summary>
		/// The two mileage modes are mutually exclusive.
		/// </summary>
		private void chkOdoStartStop_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking start/stop leaves total as it is, so both can be off.
			if (chkOdoStartStop.Checked)
			{
				chkOdoTotal.Checked = false;
			}
		}

		private void chkOdoTotal_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkOdoTotal.Checked)
			{
				chkOdoStartStop.Checked = false;
			}
		}

		/// <summary>
		/// Project class requires projects. Unchecking projects clears the class option, and
		/// checking class turns projects back on.
		/// </summary>
		private void chkProject_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking projects does not check class.
			if (!chkProject.Checked)
			{
				chkClass.Checked = false;
			}
		}

		private void chkClass_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkClass.Checked)
			{
				chkProject.Checked = true;
			}
		}


		private void Save()
		{
			// A new object is built on every save. On update its SchemaID comes from m_oSchemaID.
			TimeSchemaX sched = new TimeSchemaX();
			sched.Schema = txtSchema.Text;
			sched.ColumnMask = GetMask();
	
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{

				// The schema and its breaks are written in one transaction. On insert, the breaks
				// need the SchemaID that Insert returns.
				SqlTransaction trans = cn.BeginTransaction();
				try
				{
					// A null ID means the dialog was opened through the insert path.
					if (m_oSchemaID.IsNull)
					{
						sched.SchemaID = sched.Insert(trans);
					}
					else
					{
						sched.SchemaID = m_oSchemaID.ID;
						sched.Update(trans);
					}

					// Breaks are saved after the schema so that on insert they get the new ID.
					ctlBreaks.Save(trans, sched.SchemaID);

					trans.Commit();
				}
				catch
				{
					// A failure during rollback is swallowed so that the original exception is the
					// one rethrown.
					try { trans.Rollback(); } catch{}
					throw;
				}
			}

			// Pending break edits are accepted only after commit, so a failed save leaves them
			// pending.
			ctlBreaks.AcceptChanges();
			// m_oSchema and the disabled Save button are set only after commit, so a failed save
			// leaves both as they were.
			m_oSchema = sched;
			btnSave.Enabled = false;
		}

		private void frmTimeSchema_Load(object sender, System.EventArgs e)
		{
			// The tab control starts hidden in the designer and is shown only once the form loads.
			tabControl1.Visible = true;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTimeSchema));
			this.txtSchema = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBox9 = new System.Windows.Forms.CheckBox();
			this.checkBox4 = new System.Windows.Forms.CheckBox();
			this.chkClass = new System.Windows.Forms.CheckBox();
			this.checkBox5 = new System.Windows.Forms.CheckBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.chkOdoTotal = new System.Windows.Forms.CheckBox();
			this.chkOdoStartStop = new System.Windows.Forms.CheckBox();
			this.checkBox8 = new System.Windows.Forms.CheckBox();
			this.checkBox7 = new System.Windows.Forms.CheckBox();
			this.checkBox6 = new System.Windows.Forms.CheckBox();
			this.chkProject = new System.Windows.Forms.CheckBox();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.chkDateHours = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpFields = new System.Windows.Forms.TabPage();
			this.tpBreaks = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlBreaks = new ctlTimeSchemaBreaks();
			this.checkBox10 = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tpFields.SuspendLayout();
			this.tpBreaks.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtSchema
			// 
			this.txtSchema.Location = new System.Drawing.Point(88, 0);
			this.txtSchema.MaxLength = 50;
			this.txtSchema.Name = "txtSchema";
			this.txtSchema.Size = new System.Drawing.Size(178, 20);
			this.txtSchema.TabIndex = 5;
			this.txtSchema.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "Schema Name";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// checkBox9
			// 
			this.checkBox9.Location = new System.Drawing.Point(8, 56);
			this.checkBox9.Name = "checkBox9";
			this.checkBox9.Size = new System.Drawing.Size(312, 24);
			this.checkBox9.TabIndex = 4;
			this.checkBox9.Tag = "32768";
			this.checkBox9.Text = "PPE (Payroll Period Ending)";
			// 
			// checkBox4
			// 
			this.checkBox4.Location = new System.Drawing.Point(8, 344);
			this.checkBox4.Name = "checkBox4";
			this.checkBox4.Size = new System.Drawing.Size(312, 24);
			this.checkBox4.TabIndex = 90;
			this.checkBox4.Tag = "16384";
			this.checkBox4.Text = "Show Source (Terminal # or IP Address)";
			// 
			// chkClass
			// 
			this.chkClass.Location = new System.Drawing.Point(8, 152);
			this.chkClass.Name = "chkClass";
			this.chkClass.Size = new System.Drawing.Size(312, 24);
			this.chkClass.TabIndex = 16;
			this.chkClass.Tag = "8192";
			this.chkClass.Text = "Select project class and then select project";
			this.chkClass.CheckedChanged += new System.EventHandler(this.chkClass_CheckedChanged);
			// 
			// checkBox5
			// 
			this.checkBox5.Location = new System.Drawing.Point(8, 272);
			this.checkBox5.Name = "checkBox5";
			this.checkBox5.Size = new System.Drawing.Size(312, 24);
			this.checkBox5.TabIndex = 60;
			this.checkBox5.Tag = "4096";
			this.checkBox5.Text = "Add fixed pay for each entry regardless of time worked";
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(8, 224);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(312, 24);
			this.checkBox1.TabIndex = 40;
			this.checkBox1.Tag = "2048";
			this.checkBox1.Text = "Add fixed billing for each entry regardless of time worked";
			// 
			// chkOdoTotal
			// 
			this.chkOdoTotal.Location = new System.Drawing.Point(8, 320);
			this.chkOdoTotal.Name = "chkOdoTotal";
			this.chkOdoTotal.Size = new System.Drawing.Size(312, 24);
			this.chkOdoTotal.TabIndex = 80;
			this.chkOdoTotal.Tag = "256";
			this.chkOdoTotal.Text = "Record mileage (Total)";
			this.chkOdoTotal.CheckedChanged += new System.EventHandler(this.chkOdoTotal_CheckedChanged);
			// 
			// chkOdoStartStop
			// 
			this.chkOdoStartStop.Location = new System.Drawing.Point(8, 296);
			this.chkOdoStartStop.Name = "chkOdoStartStop";
			this.chkOdoStartStop.Size = new System.Drawing.Size(312, 24);
			this.chkOdoStartStop.TabIndex = 70;
			this.chkOdoStartStop.Tag = "128";
			this.chkOdoStartStop.Text = "Record mileage (Odometer Start and Odometer Stop)";
			this.chkOdoStartStop.CheckedChanged += new System.EventHandler(this.chkOdoStartStop_CheckedChanged);
			// 
			// checkBox8
			// 
			this.checkBox8.Location = new System.Drawing.Point(8, 248);
			this.checkBox8.Name = "checkBox8";
			this.checkBox8.Size = new System.Drawing.Size(312, 24);
			this.checkBox8.TabIndex = 50;
			this.checkBox8.Tag = "64";
			this.checkBox8.Text = "Record pay rate for each entry";
			// 
			// checkBox7
			// 
			this.checkBox7.Location = new System.Drawing.Point(8, 200);
			this.checkBox7.Name = "checkBox7";
			this.checkBox7.Size = new System.Drawing.Size(312, 24);
			this.checkBox7.TabIndex = 30;
			this.checkBox7.Tag = "32";
			this.checkBox7.Text = "Record billing rate for each entry";
			// 
			// checkBox6
			// 
			this.checkBox6.Location = new System.Drawing.Point(8, 176);
			this.checkBox6.Name = "checkBox6";
			this.checkBox6.Size = new System.Drawing.Size(312, 24);
			this.checkBox6.TabIndex = 20;
			this.checkBox6.Tag = "16";
			this.checkBox6.Text = "Allow time to be ineligible for OT (Record type of time)";
			// 
			// chkProject
			// 
			this.chkProject.Location = new System.Drawing.Point(8, 128);
			this.chkProject.Name = "chkProject";
			this.chkProject.Size = new System.Drawing.Size(312, 24);
			this.chkProject.TabIndex = 12;
			this.chkProject.Tag = "8";
			this.chkProject.Text = "Associate time with projects";
			this.chkProject.CheckedChanged += new System.EventHandler(this.chkProject_CheckedChanged);
			// 
			// checkBox3
			// 
			this.checkBox3.Location = new System.Drawing.Point(8, 104);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new System.Drawing.Size(312, 24);
			this.checkBox3.TabIndex = 10;
			this.checkBox3.Tag = "4";
			this.checkBox3.Text = "Allow employees to enter comments";
			// 
			// checkBox2
			// 
			this.checkBox2.Location = new System.Drawing.Point(8, 80);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size(312, 24);
			this.checkBox2.TabIndex = 8;
			this.checkBox2.Tag = "2";
			this.checkBox2.Text = "Require manager\'s approval for each time entry";
			// 
			// chkDateHours
			// 
			this.chkDateHours.Location = new System.Drawing.Point(8, 8);
			this.chkDateHours.Name = "chkDateHours";
			this.chkDateHours.Size = new System.Drawing.Size(312, 24);
			this.chkDateHours.TabIndex = 0;
			this.chkDateHours.Tag = "1";
			this.chkDateHours.Text = "Record Date/Hours instead of In Time/Out Time";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(472, 448);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 110;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(368, 448);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 100;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                            this.label1,
                                                                            this.txtSchema,
                                                                            this.tabControl1});
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(560, 432);
			this.panel1.TabIndex = 0;
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.tpFields,
                                                                                 this.tpBreaks});
			this.tabControl1.Location = new System.Drawing.Point(0, 32);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(560, 400);
			this.tabControl1.TabIndex = 111;
			this.tabControl1.Visible = false;
			// 
			// tpFields
			// 
			this.tpFields.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                              this.checkBox10,
                                                                              this.checkBox5,
                                                                              this.checkBox4,
                                                                              this.checkBox1,
                                                                              this.chkOdoTotal,
                                                                              this.chkProject,
                                                                              this.chkClass,
                                                                              this.checkBox3,
                                                                              this.checkBox6,
                                                                              this.checkBox2,
                                                                              this.chkOdoStartStop,
                                                                              this.checkBox7,
                                                                              this.chkDateHours,
                                                                              this.checkBox9,
                                                                              this.checkBox8});
			this.tpFields.Location = new System.Drawing.Point(4, 22);
			this.tpFields.Name = "tpFields";
			this.tpFields.Size = new System.Drawing.Size(552, 374);
			this.tpFields.TabIndex = 0;
			this.tpFields.Text = "Timecard Fields";
			// 
			// tpBreaks
			// 
			this.tpBreaks.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                              this.label2,
                                                                              this.ctlBreaks});
			this.tpBreaks.Location = new System.Drawing.Point(4, 22);
			this.tpBreaks.Name = "tpBreaks";
			this.tpBreaks.Size = new System.Drawing.Size(552, 350);
			this.tpBreaks.TabIndex = 1;
			this.tpBreaks.Text = "Lunch and Breaks";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 312);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(536, 32);
			this.label2.TabIndex = 1;
			this.label2.Text = "Anyone who uses this time schema, punches in on/before the \"Start\" time, and punc" +
				"hes out on/after the \"Stop\" time will automatically have a break deducted from \"B" +
				"reak Start\" to \"Break Stop\".";
			// 
			// ctlBreaks
			// 
			this.ctlBreaks.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlBreaks.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlBreaks.Caption = "";
			this.ctlBreaks.ColumnHeadersVisible = true;
			this.ctlBreaks.Location = new System.Drawing.Point(8, 8);
			this.ctlBreaks.Name = "ctlBreaks";
			this.ctlBreaks.PermissionDenied = false;
			this.ctlBreaks.ReadOnly = false;
			this.ctlBreaks.RowHeaderWidth = 35;
			this.ctlBreaks.Size = new System.Drawing.Size(536, 304);
			this.ctlBreaks.TabIndex = 0;
			this.ctlBreaks.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// checkBox10
			// 
			this.checkBox10.Location = new System.Drawing.Point(8, 32);
			this.checkBox10.Name = "checkBox10";
			this.checkBox10.Size = new System.Drawing.Size(312, 24);
			this.checkBox10.TabIndex = 2;
			this.checkBox10.Tag = "65536";
			this.checkBox10.Text = "Record time zone (GMT +/- hours)";
			// 
			// frmTimeSchema
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(578, 480);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                    this.panel1,
                                                                    this.btnSave,
                                                                    this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTimeSchema";
			this.ShowInTaskbar = false;
			this.Text = "Timecard Schema";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTimeSchema_Closing);
			this.Load += new System.EventHandler(this.frmTimeSchema_Load);
			this.panel1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tpFields.ResumeLayout(false);
			this.tpBreaks.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
