/*
 * A modal dialog that creates or edits one project record. The static ShowDialogForInsert checks
 * Create permission and builds a form itself, while ShowDialogForUpdate is called on a form the
 * caller creates; it loads the stored project and opens read-only without Write permission. Both
 * paths set m_oGlobal, initialise the four selector controls and fill their lists, then hook the
 * dirty handlers and call ShowDialog. While the dialog is open, any edit enables Save, and Save
 * writes a full ProjectSelect and keeps it in m_oProject. After ShowDialog returns, that kept
 * record, if any, is passed to ProjectSync with an Insert or Update reason.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;
using System.Data.SqlClient;
using ApexOrgCtls;

namespace ApexProjectCtls
{
	/// <summary>
	/// Dialog to create or edit one project. Open it only through ShowDialogForInsert or
	/// ShowDialogForUpdate, which set the global context and load the lists before showing it.
	/// </summary>
	public class frmProject : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProject;
		private System.Windows.Forms.CheckBox chkActive;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblPM;
        private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.TextBox txtProject;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Assigned first by both entry paths; the selector Init calls, Save,
        /// HookEventsAndSetLabels and the add buttons all read it, so none may run before an entry
        /// path has set it.
        /// </summary>
        private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds the record last written, with its display names filled in, and is handed to the
        /// project sync once ShowDialog returns.
        /// </summary>
        private ProjectSelect m_oProject = null;
        private NullableInt m_oProjectID = NullableInt.Null;
        private ctlSelectLocation ctlLocationID;
        private ctlSelectPerson ctlManagerID;
        private System.Windows.Forms.Panel panel1;
        private ctlAxNUD ctlBillingRate;
        private ctlAxNUD ctlPayRate;
        private ctlSelectProjectClass ctlClassID;
        private Label label5;
        private Button btnAddClass;
        private Button btnAddLocation;
        private Label label6;
        private ctlAxNUD ctlFixedPay;
        private Label label7;
        private ctlAxNUD ctlFixedBilling;
        private TextBox txtNumber;
        private Label label8;
        private ctlSelectTimeType ctlTTypeID;
        private Label label9;
        /// <summary>
        /// The designer range of 0 to 32767 keeps the committed value within Int16, which Save
        /// converts to.
        /// </summary>
        private NumericUpDown nudWC;
        private Label label10;

		public frmProject()
		{
			// Builds the controls only; m_oGlobal and the selector lists stay empty until an entry
			// path runs.
			InitializeComponent();
		}

        /// <summary>
        /// Create permission is checked before the form is built, so a denied user never sees the
        /// dialog.
        /// </summary>
        public static void ShowDialogForInsert(IWin32Window owner, Global global)
        {
            WriteCreateDeleteEnum permission;
            // This connection serves only the permission lookup and is closed before any form is
            // built.
            using (SqlConnection oConnection = global.OpenConnection())
            {
                permission = Permissions.GetPermissionOnObjectForCurrentUser(oConnection, PermissionObjectWCDEnum.Projects);
            }

            // Permissions are bit flags. Only the Create bit matters here.
            if ((permission & WriteCreateDeleteEnum.Create) == 0)
            {
                StandardMsgs.Inform(owner, "You do not have permission to create projects.", "Permission Denied");
                return;
            }

            // The using block disposes the form after the modal call returns, because a form shown
            // with ShowDialog is not disposed when it closes.
            using (frmProject frm = new frmProject())
                frm.MyShowDialogForInsert(owner, global);
        }

        private void MyShowDialogForInsert(IWin32Window owner, Global global)
        {
            m_oGlobal = global;

            this.ctlManagerID.Init(m_oGlobal);
            this.ctlLocationID.Init(m_oGlobal);
            this.ctlClassID.Init(m_oGlobal);
            this.ctlTTypeID.Init(m_oGlobal);

            using (SqlConnection oConnection = m_oGlobal.OpenConnection())
            {
                // Passes Null as the current manager, whereas the update path passes the stored
                // manager ID.
                ctlManagerID.Requery(NullableInt.Null, SelectPersonOptionEnum.Employees);
                ctlLocationID.Requery();
                ctlClassID.Requery();
                this.ctlTTypeID.Requery("<Unspecified>");
            }

            // Events are hooked only after the lists are filled, so loading them does not enable
            // Save.
            this.HookEventsAndSetLabels();
            // Blocks until the form closes; Save may run zero or more times in between, through
            // the Save button or the Closing prompt.
            this.ShowDialog(owner);
            // m_oProject is set only by Save, so closing without saving does not notify the
            // project sync.
            if (m_oProject != null)
                m_oGlobal.Syncs.ProjectSync.Requery(null, RequeryReasonEnum.Insert, m_oProject);
        }
        
        /// <summary>
        /// Unlike the insert path, this checks Write rather than Create and still opens the dialog
        /// when Write is denied; the caller owns and disposes the form.
        /// </summary>
        public void ShowDialogForUpdate(IWin32Window owner, Global global, int projectID)
        {
            m_oGlobal = global;
            m_oProjectID.ID = projectID;

            this.ctlManagerID.Init(m_oGlobal);
            this.ctlLocationID.Init(m_oGlobal);
            this.ctlClassID.Init(m_oGlobal);
            this.ctlTTypeID.Init(m_oGlobal);

            Project oProject;
            WriteCreateDeleteEnum permission;

            using (SqlConnection oConnection = m_oGlobal.OpenConnection())
            {
                permission = Permissions.GetPermissionOnObjectForCurrentUser(oConnection, PermissionObjectWCDEnum.Projects);
                // The one loaded record supplies both the selector preselections below and every
                // field value after the block.
                oProject = Projects.Select(oConnection, projectID);

                ctlLocationID.Requery(NullableInt.Int(oProject.LocationID), "");
                this.ctlManagerID.Requery(oProject.ProjectManagerID, SelectPersonOptionEnum.Employees);
                this.ctlClassID.Requery();
                this.ctlTTypeID.Requery("<Unspecified>");
            }

            // Without Write permission the dialog opens read-only. The note box sits outside the
            // panel, so it is locked on its own.
            panel1.Enabled = (permission & WriteCreateDeleteEnum.Write) != 0;
            txtNote.ReadOnly = !panel1.Enabled;
            // Selections are applied only after the Requery calls above, so each list already
            // holds its items when a stored ID is matched.
            this.ctlTTypeID.SelectedID = oProject.DefaultTimeTypeID;
            ctlClassID.SelectedInt = oProject.ClassID;
            txtProject.Text = oProject.ProjectText;
            chkActive.Checked = oProject.Active;
            ctlPayRate.Value = oProject.PayRate;
            ctlFixedPay.Value = oProject.FixedPay;
            ctlBillingRate.Value = oProject.BillingRate;
            ctlFixedBilling.Value = oProject.FixedBilling;
            ctlManagerID.SelectedID = oProject.ProjectManagerID;
            txtNote.Text = oProject.Note;
            txtNumber.Text = oProject.Number;
            // NumericUpDown throws ArgumentOutOfRangeException if the stored code lies outside its
            // 0 to 32767 range.
            nudWC.Value = oProject.TerminalWorkCode;

            // Events are hooked only after the fields are loaded, so filling them does not enable
            // Save and a dialog closed without edits does not ask to save.
            this.HookEventsAndSetLabels();
            this.ShowDialog(owner);
            if (m_oProject != null)
                m_oGlobal.Syncs.ProjectSync.Requery(null, RequeryReasonEnum.Update, m_oProject);
        }

        /// <summary>
        /// Runs once on each entry path, just before ShowDialog; the selector controls are hooked
        /// in InitializeComponent through their SelectionChangeCommitted events.
        /// </summary>
        private void HookEventsAndSetLabels()
        {
            EventHandler oHandler = new System.EventHandler(HandleDirty);
            this.txtProject.TextChanged += oHandler;
            this.chkActive.CheckedChanged += oHandler;
            this.txtNote.TextChanged += oHandler;
            this.ctlPayRate.TextChanged += oHandler;
            this.ctlBillingRate.TextChanged += oHandler;
            this.ctlFixedPay.TextChanged += oHandler;
            this.ctlFixedBilling.TextChanged += oHandler;
            this.txtNumber.TextChanged += oHandler;
            // Both events are hooked because typing changes the text before the value is
            // committed.
            this.nudWC.ValueChanged += oHandler;
            this.nudWC.TextChanged += oHandler;

            // The company setting replaces the designer text "Project" in both the window caption
            // and the name label.
            string label = m_oGlobal.CompanySettings.ProjectLabel;
            this.Text = label;
            this.lblProject.Text = label;
        }

        /// <summary>
        /// Shared by every field event. It only ever enables Save; Save is the only method that
        /// disables it again.
        /// </summary>
        private void HandleDirty(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

		private void btnSave_Click(object sender, System.EventArgs e)
        {
            // If Save throws, Close is never reached and the dialog stays open with Save still
            // enabled, so the edits are not lost.
            Save();
            this.Close();
		}

        /// <summary>
        /// The Cancel button carries DialogResult.Cancel, so closing by Cancel, by the title bar or
        /// after a save all pass through this handler.
        /// </summary>
        private void frmProject_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The Save button's enabled state is the dirty flag: it is set by any edit and cleared
            // by Save, so a save followed by Close does not ask again.
            switch (StandardMsgs.SaveChanges(this, btnSave.Enabled))
            {
                case SaveChangesResult.Yes:
                    // Saves and lets the close continue; a later ShowDialog return then notifies
                    // the sync with this record.
                    Save();
                    break;
                case SaveChangesResult.Cancel:
                    // Keeps the dialog open; any other result, such as No, falls through and the
                    // form closes unsaved.
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// Builds a fresh record from every field, so each save writes the whole project rather
        /// than only the edited fields.
        /// </summary>
        private void Save()
        {
            ProjectSelect oProject = new ProjectSelect();
            oProject.Active = chkActive.Checked;
            oProject.BillingRate = this.ctlBillingRate.Value;
            oProject.FixedBilling = this.ctlFixedBilling.Value;
            oProject.PayRate = this.ctlPayRate.Value;
            oProject.FixedPay = this.ctlFixedPay.Value;
            oProject.Note = txtNote.Text;
            oProject.ProjectManagerID = this.ctlManagerID.SelectedID;
            oProject.ProjectText = txtProject.Text;
            oProject.LocationID = ctlLocationID.SelectedInt;
            oProject.ClassID = this.ctlClassID.SelectedInt;
            oProject.Number = this.txtNumber.Text;
            // Decimal.ToInt16 throws OverflowException outside -32768 to 32767, which the
            // control's 0 to 32767 range avoids.
            oProject.TerminalWorkCode = Decimal.ToInt16(ctlAxNUD.ValueShown(this.nudWC));
            oProject.DefaultTimeTypeID = this.ctlTTypeID.SelectedID;

            using (SqlConnection oConnection = m_oGlobal.OpenConnection())
            {
                // m_oProjectID stays Null on the insert path and is set only by
                // ShowDialogForUpdate, so it decides between insert and update.
                if (m_oProjectID.IsNull)
                    oProject.ProjectID = oProject.Insert(oConnection);
                else
                {
                    // The new object carries no key of its own, so the stored key is copied onto
                    // it so Update targets the loaded row.
                    oProject.ProjectID = m_oProjectID.ID;
                    oProject.Update(oConnection);
                }
            }

            // Display names are filled in after the database write for the sync listeners. Manager
            // stays unset when none is chosen.
            if (!ctlManagerID.IsUnspecified)
                oProject.Manager = this.ctlManagerID.SelectedText;
            // Location and class names are copied whatever the selection, unlike the manager name
            // above.
            oProject.Location = this.ctlLocationID.SelectedText;
            oProject.Class = this.ctlClassID.SelectedText;

            // Each save replaces the kept copy, so the sync gets the last saved state.
            m_oProject = oProject;
            // Clearing the flag here lets the Closing handler skip the prompt after an explicit
            // save.
            btnSave.Enabled = false;
        }

        /// <summary>
        /// The location selector keeps its current items after this dialog closes; only the class
        /// button reloads its list.
        /// </summary>
        private void btnAddLocation_Click(object sender, EventArgs e)
        {
            using (frmLocations frm = new frmLocations())
                frm.ShowDialog(this.ParentForm, m_oGlobal);
        }

        private void btnAddClass_Click(object sender, EventArgs e)
        {
            using (frmProjectClasses frm = new frmProjectClasses())
            {
                if (frm.ShowDialog(this, m_oGlobal))
                {
                    // The class list is reloaded only when the class dialog reports a change.
                    this.ctlClassID.Requery();
                }
            }
        }

		/// <summary>
		/// Releases the designer container; the base Form disposal handles the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmProject));
            this.txtProject = new System.Windows.Forms.TextBox();
            this.lblProject = new System.Windows.Forms.Label();
            this.chkActive = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblPM = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.ctlLocationID = new SelriVel.ctlSelectLocation();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.ctlTTypeID = new SelriVel.ctlSelectTimeType();
            this.label8 = new System.Windows.Forms.Label();
            this.txtNumber = new System.Windows.Forms.TextBox();
            this.ctlFixedBilling = new PrisaTia.ctlAxNUD();
            this.label7 = new System.Windows.Forms.Label();
            this.ctlFixedPay = new PrisaTia.ctlAxNUD();
            this.label6 = new System.Windows.Forms.Label();
            this.btnAddLocation = new System.Windows.Forms.Button();
            this.btnAddClass = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.ctlClassID = new SelriVel.ctlSelectProjectClass();
            this.nudWC = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.ctlManagerID = new SelriVel.ctlSelectPerson();
            this.ctlPayRate = new PrisaTia.ctlAxNUD();
            this.ctlBillingRate = new PrisaTia.ctlAxNUD();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWC)).BeginInit();
            this.SuspendLayout();
            // 
            // txtProject
            // 
            this.txtProject.Location = new System.Drawing.Point(112, 0);
            this.txtProject.Name = "txtProject";
            this.txtProject.Size = new System.Drawing.Size(176, 20);
            this.txtProject.TabIndex = 2;
            this.txtProject.Text = "";
            // 
            // lblProject
            // 
            this.lblProject.Location = new System.Drawing.Point(24, 0);
            this.lblProject.Name = "lblProject";
            this.lblProject.Size = new System.Drawing.Size(88, 20);
            this.lblProject.TabIndex = 1;
            this.lblProject.Text = "Project";
            this.lblProject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkActive
            // 
            this.chkActive.Checked = true;
            this.chkActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkActive.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkActive.Location = new System.Drawing.Point(296, 0);
            this.chkActive.Name = "chkActive";
            this.chkActive.Size = new System.Drawing.Size(56, 20);
            this.chkActive.TabIndex = 3;
            this.chkActive.Text = "Active";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(352, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 20);
            this.label1.TabIndex = 70;
            this.label1.Text = "Hourly Billing Rate";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(352, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 20);
            this.label2.TabIndex = 50;
            this.label2.Text = "Hourly Pay Rate";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPM
            // 
            this.lblPM.Location = new System.Drawing.Point(24, 120);
            this.lblPM.Name = "lblPM";
            this.lblPM.Size = new System.Drawing.Size(88, 20);
            this.lblPM.TabIndex = 40;
            this.lblPM.Text = "Manager";
            this.lblPM.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSave.Location = new System.Drawing.Point(384, 336);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 100;
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(488, 336);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 102;
            this.btnCancel.Text = "&Cancel";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 184);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 16);
            this.label3.TabIndex = 40;
            this.label3.Text = "Note";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNote
            // 
            this.txtNote.Location = new System.Drawing.Point(8, 208);
            this.txtNote.MaxLength = 4000;
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNote.Size = new System.Drawing.Size(576, 120);
            this.txtNote.TabIndex = 41;
            this.txtNote.Text = "";
            // 
            // ctlLocationID
            // 
            this.ctlLocationID.Location = new System.Drawing.Point(112, 96);
            this.ctlLocationID.Name = "ctlLocationID";
            this.ctlLocationID.Size = new System.Drawing.Size(176, 21);
            this.ctlLocationID.TabIndex = 32;
            this.ctlLocationID.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(24, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 20);
            this.label4.TabIndex = 30;
            this.label4.Text = "Location";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.nudWC);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.ctlTTypeID);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.txtNumber);
            this.panel1.Controls.Add(this.ctlFixedBilling);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.ctlFixedPay);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.btnAddLocation);
            this.panel1.Controls.Add(this.btnAddClass);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.ctlClassID);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.ctlPayRate);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.ctlManagerID);
            this.panel1.Controls.Add(this.lblProject);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.txtProject);
            this.panel1.Controls.Add(this.chkActive);
            this.panel1.Controls.Add(this.ctlBillingRate);
            this.panel1.Controls.Add(this.ctlLocationID);
            this.panel1.Controls.Add(this.lblPM);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new System.Drawing.Point(8, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(576, 200);
            this.panel1.TabIndex = 0;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 144);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(104, 20);
            this.label9.TabIndex = 45;
            this.label9.Text = "Default Time Type";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlTTypeID
            // 
            this.ctlTTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTTypeID.Location = new System.Drawing.Point(112, 144);
            this.ctlTTypeID.MaxDropDownItems = 8;
            this.ctlTTypeID.Name = "ctlTTypeID";
            this.ctlTTypeID.Size = new System.Drawing.Size(176, 21);
            this.ctlTTypeID.TabIndex = 46;
            this.ctlTTypeID.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(40, 24);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(72, 20);
            this.label8.TabIndex = 4;
            this.label8.Text = "Number";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNumber
            // 
            this.txtNumber.Location = new System.Drawing.Point(112, 24);
            this.txtNumber.MaxLength = 50;
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Size = new System.Drawing.Size(176, 20);
            this.txtNumber.TabIndex = 5;
            this.txtNumber.Text = "";
            // 
            // ctlFixedBilling
            // 
            this.ctlFixedBilling.Checked = false;
            this.ctlFixedBilling.DecimalPlaces = 4;
            this.ctlFixedBilling.FreeForm = false;
            this.ctlFixedBilling.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ctlFixedBilling.Location = new System.Drawing.Point(456, 88);
            this.ctlFixedBilling.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.ctlFixedBilling.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.ctlFixedBilling.Name = "ctlFixedBilling";
            this.ctlFixedBilling.ShowCheckBox = true;
            this.ctlFixedBilling.Size = new System.Drawing.Size(120, 20);
            this.ctlFixedBilling.TabEnable = true;
            this.ctlFixedBilling.TabIndex = 81;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(352, 88);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(104, 20);
            this.label7.TabIndex = 80;
            this.label7.Text = "Fixed Billing";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlFixedPay
            // 
            this.ctlFixedPay.Checked = false;
            this.ctlFixedPay.DecimalPlaces = 4;
            this.ctlFixedPay.FreeForm = false;
            this.ctlFixedPay.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ctlFixedPay.Location = new System.Drawing.Point(456, 24);
            this.ctlFixedPay.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.ctlFixedPay.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.ctlFixedPay.Name = "ctlFixedPay";
            this.ctlFixedPay.ShowCheckBox = true;
            this.ctlFixedPay.Size = new System.Drawing.Size(120, 20);
            this.ctlFixedPay.TabEnable = true;
            this.ctlFixedPay.TabIndex = 61;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(352, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(104, 20);
            this.label6.TabIndex = 60;
            this.label6.Text = "Fixed Pay";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAddLocation
            // 
            this.btnAddLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAddLocation.Location = new System.Drawing.Point(296, 96);
            this.btnAddLocation.Name = "btnAddLocation";
            this.btnAddLocation.Size = new System.Drawing.Size(24, 23);
            this.btnAddLocation.TabIndex = 34;
            this.btnAddLocation.Text = "...";
            this.btnAddLocation.Click += new System.EventHandler(this.btnAddLocation_Click);
            // 
            // btnAddClass
            // 
            this.btnAddClass.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAddClass.Location = new System.Drawing.Point(296, 72);
            this.btnAddClass.Name = "btnAddClass";
            this.btnAddClass.Size = new System.Drawing.Size(24, 23);
            this.btnAddClass.TabIndex = 24;
            this.btnAddClass.Text = "...";
            this.btnAddClass.Click += new System.EventHandler(this.btnAddClass_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(24, 72);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(88, 20);
            this.label5.TabIndex = 20;
            this.label5.Text = "Class";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlClassID
            // 
            this.ctlClassID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlClassID.Location = new System.Drawing.Point(112, 72);
            this.ctlClassID.MaxDropDownItems = 8;
            this.ctlClassID.Name = "ctlClassID";
            this.ctlClassID.Size = new System.Drawing.Size(176, 21);
            this.ctlClassID.TabIndex = 22;
            this.ctlClassID.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
            // 
            // nudWC
            // 
            this.nudWC.Location = new System.Drawing.Point(112, 48);
            this.nudWC.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.nudWC.Name = "nudWC";
            this.nudWC.Size = new System.Drawing.Size(88, 20);
            this.nudWC.TabIndex = 12;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(0, 48);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(112, 20);
            this.label10.TabIndex = 10;
            this.label10.Text = "Terminal Work Code";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlManagerID
            // 
            this.ctlManagerID.Location = new System.Drawing.Point(112, 120);
            this.ctlManagerID.Name = "ctlManagerID";
            this.ctlManagerID.Size = new System.Drawing.Size(204, 24);
            this.ctlManagerID.TabIndex = 42;
            this.ctlManagerID.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
            // 
            // ctlPayRate
            // 
            this.ctlPayRate.Checked = false;
            this.ctlPayRate.DecimalPlaces = 4;
            this.ctlPayRate.FreeForm = false;
            this.ctlPayRate.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ctlPayRate.Location = new System.Drawing.Point(456, 0);
            this.ctlPayRate.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.ctlPayRate.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.ctlPayRate.Name = "ctlPayRate";
            this.ctlPayRate.ShowCheckBox = true;
            this.ctlPayRate.Size = new System.Drawing.Size(120, 20);
            this.ctlPayRate.TabEnable = true;
            this.ctlPayRate.TabIndex = 51;
            // 
            // ctlBillingRate
            // 
            this.ctlBillingRate.Checked = false;
            this.ctlBillingRate.DecimalPlaces = 4;
            this.ctlBillingRate.FreeForm = false;
            this.ctlBillingRate.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ctlBillingRate.Location = new System.Drawing.Point(456, 64);
            this.ctlBillingRate.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.ctlBillingRate.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.ctlBillingRate.Name = "ctlBillingRate";
            this.ctlBillingRate.ShowCheckBox = true;
            this.ctlBillingRate.Size = new System.Drawing.Size(120, 20);
            this.ctlBillingRate.TabEnable = true;
            this.ctlBillingRate.TabIndex = 71;
            // 
            // frmProject
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(594, 368);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtNote);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProject";
            this.ShowInTaskbar = false;
            this.Text = "Project";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmProject_Closing);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudWC)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
