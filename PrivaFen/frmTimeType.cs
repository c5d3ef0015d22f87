/*
 * A modal dialog that creates or edits one time type: its name, abbreviation, seven flags, pay and
 * billing rates with offsets and multipliers, fixed amounts and comp leave type. The static insert
 * entry checks Create permission and runs a new instance, while the update entry loads the record
 * and checks Write permission. Both entries fill the controls from a record, show the form modally
 * and, once it closes after a save, pass the record to the time type sync's Requery. Save copies
 * the controls back into that record and inserts or updates it. btnSave.Enabled is shared state:
 * edits set it, Save clears it, and the Closing handler reads it to decide whether to prompt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using QuaroTo;
using WellaRia;
using System.Data.SqlClient;
using PrisaTia;
using SelriVel;
using WelleFen;

namespace PrivaFen
{
    /// <summary>
    /// Dialog for creating or editing one type of time; call ShowDialogForInsert or
    /// ShowDialogForUpdate rather than Show.
    /// </summary>
    public class frmTimeType : Form
    {
        private Label label1;
        private Label label2;
        private ctlAxNUD ctlBillingRate;
        private ctlAxNUD ctlPayRate;
        private Button btnSave;
        private Button btnCancel;
        private Panel panel1;
        private Label label6;
        private ctlAxNUD ctlFixedPay;
        private Label label7;
        private ctlAxNUD ctlFixedBilling;
        private Label label8;
        private TextBox txtType;
        private Label lblType;
        private TextBox txtAbbreviation;
        private Label label4;
        private Label label5;
        private Label label9;
        private Label label10;
        private Label label11;
        /// <summary>
        /// Filled and preselected in MyInitControls; Save stores its SelectedID as CompLeaveTypeID.
        /// </summary>
        private ctlSelectLeaveType ctlLeaveTypeID;
        private NumericUpDown nudBillingRateB;
        private NumericUpDown nudBillingRateM;
        private NumericUpDown nudPayRateB;
        private NumericUpDown nudPayRateM;
        private CheckBox chkOTEligible;
        private CheckBox chkRegular;
        private CheckBox chkOT;
        /// <summary>
        /// Bound to the OTDisable flag both on load and in Save.
        /// </summary>
        private CheckBox chkAg;
        private CheckBox chkHoliday;
        private CheckBox chkDisableNonExemptLeaveCredit;
        private CheckBox chkPaid;

        /// <summary>
        /// True until the first successful save, so a later save on the same dialog runs Update,
        /// not another Insert.
        /// </summary>
        private bool m_fInsert;

        /// <summary>
        /// Supplies every database connection and the Syncs notified after a save, so it must be
        /// assigned before MyInitControls or Save runs.
        /// </summary>
        private Global m_oGlobal;
        /// <summary>
        /// The record being edited: Save writes the controls into it, and the same object is handed
        /// to Requery after the dialog closes.
        /// </summary>
        private TimeTypeX m_oTimeType = null;

        /// <summary>
        /// Read only after ShowDialog returns; it stays false when the user closes without saving.
        /// </summary>
        private bool m_fSaved;

        private System.ComponentModel.Container components = null;

        public frmTimeType()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns early with a message when the user lacks Create; otherwise shows the dialog and
        /// disposes it.
        /// </summary>
        public static void ShowDialogForInsert(IWin32Window owner, Global global)
        {
            WriteCreateDeleteEnum nPerm;

            using (SqlConnection cn = global.OpenConnection())
            {
                // The connection is disposed as soon as the permission is read, so none is held
                // open while the dialog is shown.
                nPerm = Permissions.GetPermissionOnObjectForCurrentUser(cn, PermissionObjectWCDEnum.TimeTypes);
            }

            // Permissions are bit flags, so Create is tested by masking; a value holding only
            // Write masks to None and the user is refused.
            if ((nPerm & WriteCreateDeleteEnum.Create) == WriteCreateDeleteEnum.None)
            {
                StandardMsgs.Inform(owner, "You do not have permission to create types of time.", "Permission Denied");
                return;
            }

            // A form shown with ShowDialog is not disposed by closing, so the using block disposes
            // it once the dialog returns.
            using (frmTimeType dlg = new frmTimeType())
            {
                dlg.MyShowDialogForInsert(owner, global);
            }

            return;
        }

        private void MyShowDialogForInsert(IWin32Window owner, Global global)
        {
            m_fInsert = true;
            m_oTimeType = new TimeTypeX();

            // Must be set before MyInitControls, which opens a connection through it.
            m_oGlobal = global;
            // A fresh TimeType supplies the defaults shown for a new record.
            MyInitControls(new TimeType());
            this.ShowDialog(owner);

            if (m_fSaved)
            {
                // Runs once after the dialog closes, even if Save ran several times while it was
                // open.
                m_oGlobal.Syncs.TimeTypeSync.Requery(null, RequeryReasonEnum.Insert, m_oTimeType);
            }
            return;
        }

        /// <summary>
        /// Without Write permission the panel is disabled, so nothing can mark the form dirty and
        /// Save stays disabled.
        /// </summary>
        public void ShowDialogForUpdate(IWin32Window owner, Global global, int TimeTypeID)
        {
            WriteCreateDeleteEnum nPerm;

            m_oGlobal = global;

            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                nPerm = Permissions.GetPermissionOnObjectForCurrentUser(cn, PermissionObjectWCDEnum.TimeTypes);
                // The record is read on the same connection as the permission, before any control
                // is filled.
                m_oTimeType = TimeTypes.Select(cn, TimeTypeID);
            }

            // Write is tested the same way as Create: a value that includes Write enables editing.
            bool fEditEnabled = ((nPerm & WriteCreateDeleteEnum.Write) != WriteCreateDeleteEnum.None);

            panel1.Enabled = fEditEnabled;

            MyInitControls(m_oTimeType);
            this.ShowDialog(owner);

            if (m_fSaved)
            {
                m_oGlobal.Syncs.TimeTypeSync.Requery(null, RequeryReasonEnum.Update, m_oTimeType);
            }
            return;
        }

        private void MyInitControls(TimeType type)
        {
            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                // Fills the comp leave list and selects the stored ID; this connection is closed
                // before the other controls are set.
                ctlLeaveTypeID.Requery(cn, type.CompLeaveTypeID, SelectLeaveTypeOptionEnum.Comp);
            }

            ctlBillingRate.Value = type.BillingRate;
            nudBillingRateB.Value = type.BillingRateB;
            nudBillingRateM.Value = type.BillingRateM;

            ctlFixedBilling.Value = type.FixedBilling;

            ctlPayRate.Value = type.PayRate;
            // Setting a NumericUpDown outside its Minimum..Maximum throws, so stored values are
            // clamped first.
            nudPayRateB.Value = MathUtilities.Bound(nudPayRateB.Minimum, type.PayRateB, nudPayRateB.Maximum);
            nudPayRateM.Value = MathUtilities.Bound(nudPayRateM.Minimum, type.PayRateM, nudPayRateM.Maximum);

            ctlFixedPay.Value = type.FixedPay;

            chkOT.Checked = type.OT;
            chkHoliday.Checked = type.Holiday;
            chkOTEligible.Checked = type.OTEligible;
            chkRegular.Checked = type.Regular;
            chkAg.Checked = type.OTDisable;

            chkDisableNonExemptLeaveCredit.Checked = type.DisableNonExemptLeaveCredit;
            chkPaid.Checked = type.Paid;

            txtType.Text = type.Type;
            txtAbbreviation.Text = type.Abbreviation;

            // Wired only after the values are loaded, so loading them does not enable Save.
            EventHandler eventHandler = new EventHandler(HandleDirty);

            // One handler serves every control. NumericUpDowns raise both TextChanged for typed
            // text and ValueChanged for committed values, and repeated calls only set Enabled
            // again.
            txtType.TextChanged += eventHandler;
            txtAbbreviation.TextChanged += eventHandler;

            chkOT.CheckedChanged += eventHandler;
            chkPaid.CheckedChanged += eventHandler;
            chkHoliday.CheckedChanged += eventHandler;
            chkOTEligible.CheckedChanged += eventHandler;
            chkDisableNonExemptLeaveCredit.CheckedChanged += eventHandler;
            chkRegular.CheckedChanged += eventHandler;
            chkAg.CheckedChanged += eventHandler;

            nudBillingRateB.ValueChanged += eventHandler;
            nudBillingRateB.TextChanged += eventHandler;
            nudBillingRateM.ValueChanged += eventHandler;
            nudBillingRateM.TextChanged += eventHandler;
            nudPayRateB.ValueChanged += eventHandler;
            nudPayRateB.TextChanged += eventHandler;
            nudPayRateM.ValueChanged += eventHandler;
            nudPayRateM.TextChanged += eventHandler;
        }

        /// <summary>
        /// btnSave.Enabled doubles as the dirty flag that the Closing handler checks.
        /// </summary>
        private void HandleDirty(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Save();
            // Save has already cleared btnSave.Enabled, so closing here does not prompt again.
            this.Close();
        }

        /// <summary>
        /// Runs on every close, including Save and Cancel; choosing Cancel in the prompt keeps the
        /// dialog open.
        /// </summary>
        private void frmTimeType_Closing(object sender, CancelEventArgs e)
        {
            // Cancel and the form's close box both reach this handler. SaveChanges receives the
            // dirty state; a Yes saves before closing, Cancel stops the close, and any other
            // result closes without saving.
            SaveChangesResult nSaveChangesResult = StandardMsgs.SaveChanges(this, btnSave.Enabled);

            if (nSaveChangesResult == SaveChangesResult.Yes)
            {
                Save();
            }
            else if (nSaveChangesResult == SaveChangesResult.Cancel)
            {
                e.Cancel = true;
            }
            return;
        }

        /// <summary>
        /// The checkboxes replace only the flags the dialog owns; other bits in Flags are kept.
        /// </summary>
        private void Save()
        {
            // Clears the seven dialog-owned flags; the "& int.MaxValue" also clears the top bit.
            m_oTimeType.Flags = (TimeTypeFlagEnum)((int)m_oTimeType.Flags & (int)(~(TimeTypeFlagEnum.OTEligible | TimeTypeFlagEnum.Holiday | TimeTypeFlagEnum.OT | TimeTypeFlagEnum.Regular | TimeTypeFlagEnum.OTDisable | TimeTypeFlagEnum.DisableNonExemptLeaveCredit | TimeTypeFlagEnum.Unpaid)) & int.MaxValue);

            // Each checked box ORs its bit back in. With only Holiday and Paid checked, Holiday is
            // the only one of the seven bits left set.
            if (chkOTEligible.Checked) m_oTimeType.Flags |= TimeTypeFlagEnum.OTEligible;
            if (chkHoliday.Checked) m_oTimeType.Flags |= TimeTypeFlagEnum.Holiday;
            if (chkOT.Checked) m_oTimeType.Flags |= TimeTypeFlagEnum.OT;
            if (chkRegular.Checked) m_oTimeType.Flags |= TimeTypeFlagEnum.Regular;
            if (chkAg.Checked) m_oTimeType.Flags |= TimeTypeFlagEnum.OTDisable;
            if (chkDisableNonExemptLeaveCredit.Checked) m_oTimeType.Flags |= TimeTypeFlagEnum.DisableNonExemptLeaveCredit;
            // Paid is stored inverted: an unchecked box sets NotPaid.
            if (!chkPaid.Checked) m_oTimeType.Flags |= TimeTypeFlagEnum.Unpaid;

            m_oTimeType.BillingRate = ctlBillingRate.Value;
            m_oTimeType.BillingRateB = ctlAxNUD.ValueShown(nudBillingRateB);
            m_oTimeType.BillingRateM = ctlAxNUD.ValueShown(nudBillingRateM);

            m_oTimeType.FixedBilling = ctlFixedBilling.Value;

            m_oTimeType.PayRate = ctlPayRate.Value;
            m_oTimeType.PayRateB = ctlAxNUD.ValueShown(nudPayRateB);
            m_oTimeType.PayRateM = ctlAxNUD.ValueShown(nudPayRateM);

            m_oTimeType.FixedPay = ctlFixedPay.Value;

            // The selector's current ID is written directly, whether or not the user changed it.
            m_oTimeType.CompLeaveTypeID = ctlLeaveTypeID.SelectedID;

            m_oTimeType.Type = txtType.Text;
            m_oTimeType.Abbreviation = txtAbbreviation.Text;

            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                // m_fInsert picks Insert for a new record and Update for an existing one; the
                // connection is disposed after either call.
                if (m_fInsert)
                {
                    // Keeps the new ID so the record passed to Requery can be identified.
                    m_oTimeType.TypeID = m_oTimeType.Insert(cn);
                }
                else
                {
                    m_oTimeType.Update(cn);
                }
            }

            // Later saves from the same dialog update the row whose TypeID was just stored.
            m_fInsert = false;
            // Tells the caller to requery the TimeType sync once the dialog closes.
            m_fSaved = true;

            // Clearing Enabled marks the form clean, so the Closing handler that follows sees
            // nothing to save.
            btnSave.Enabled = false;

            return;
        }

        /// <summary>
        /// components is never assigned in InitializeComponent, so the disposal work happens in
        /// base.Dispose, which also disposes the child controls.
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

        /// <summary>
        /// Builds and lays out the controls and runs from the constructor, so they exist before
        /// either entry sets values. Save starts disabled, and OT Eligible and Regular start
        /// checked until MyInitControls overwrites them. The four rate controls and the leave
        /// selector get HandleDirty here, not in MyInitControls. The int arrays use the
        /// decimal(int[]) layout: { 1, 0, 0, 0 } is an increment of 1, and the all-ones mantissa
        /// without and with the sign bit gives decimal.MaxValue and decimal.MinValue.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtType = new TextBox();
            this.lblType = new Label();
            this.ctlBillingRate = new ctlAxNUD();
            this.label1 = new Label();
            this.label2 = new Label();
            this.ctlPayRate = new ctlAxNUD();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.panel1 = new Panel();
            this.chkDisableNonExemptLeaveCredit = new CheckBox();
            this.chkHoliday = new CheckBox();
            this.chkAg = new CheckBox();
            this.chkOT = new CheckBox();
            this.ctlLeaveTypeID = new ctlSelectLeaveType();
            this.label11 = new Label();
            this.chkOTEligible = new CheckBox();
            this.label9 = new Label();
            this.nudBillingRateB = new NumericUpDown();
            this.label10 = new Label();
            this.nudBillingRateM = new NumericUpDown();
            this.label5 = new Label();
            this.nudPayRateB = new NumericUpDown();
            this.label4 = new Label();
            this.nudPayRateM = new NumericUpDown();
            this.label8 = new Label();
            this.txtAbbreviation = new TextBox();
            this.ctlFixedBilling = new ctlAxNUD();
            this.label7 = new Label();
            this.ctlFixedPay = new ctlAxNUD();
            this.label6 = new Label();
            this.chkRegular = new CheckBox();
            this.chkPaid = new CheckBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBillingRateB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBillingRateM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPayRateB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPayRateM)).BeginInit();
            base.SuspendLayout();
            this.txtType.Location = new System.Drawing.Point(0x68, 0);
            this.txtType.MaxLength = 50;
            this.txtType.Name = "txtType";
            this.txtType.Size = new Size(0xa8, 20);
            this.txtType.TabIndex = 2;
            this.txtType.Text = "";
            this.lblType.Location = new System.Drawing.Point(0x10, 0);
            this.lblType.Name = "lblType";
            this.lblType.Size = new Size(0x58, 20);
            this.lblType.TabIndex = 1;
            this.lblType.Text = "TimeType";
            this.lblType.TextAlign = ContentAlignment.MiddleRight;
            this.ctlBillingRate.Checked = false;
            this.ctlBillingRate.DecimalPlaces = 4;
            this.ctlBillingRate.FreeForm = false;
            ctlAxNUD ctlAxNUD1 = this.ctlBillingRate;
            int[] bits = new int[4];
            bits[0] = 1;
            ctlAxNUD1.Increment = new decimal(bits);
            this.ctlBillingRate.Location = new System.Drawing.Point(360, 0x80);
            this.ctlBillingRate.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.ctlBillingRate.Minimum = new decimal(new int[] { -1, -1, -1, -2147483648 });
            this.ctlBillingRate.Name = "ctlBillingRate";
            this.ctlBillingRate.ShowCheckBox = true;
            this.ctlBillingRate.Size = new Size(120, 20);
            this.ctlBillingRate.TabEnable = true;
            this.ctlBillingRate.TabIndex = 0x29;
            this.ctlBillingRate.TextChanged += new EventHandler(this.HandleDirty);
            this.label1.Location = new System.Drawing.Point(0x100, 0x80);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x68, 20);
            this.label1.TabIndex = 40;
            this.label1.Text = "Hourly Billing Rate";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            this.label2.Location = new System.Drawing.Point(8, 0x80);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x60, 20);
            this.label2.TabIndex = 0x1e;
            this.label2.Text = "Hourly Pay Rate";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            this.ctlPayRate.Checked = false;
            this.ctlPayRate.DecimalPlaces = 4;
            this.ctlPayRate.FreeForm = false;
            ctlAxNUD ctlAxNUD2 = this.ctlPayRate;
            bits = new int[4];
            bits[0] = 1;
            ctlAxNUD2.Increment = new decimal(bits);
            this.ctlPayRate.Location = new System.Drawing.Point(0x68, 0x80);
            this.ctlPayRate.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.ctlPayRate.Minimum = new decimal(new int[] { -1, -1, -1, -2147483648 });
            this.ctlPayRate.Name = "ctlPayRate";
            this.ctlPayRate.ShowCheckBox = true;
            this.ctlPayRate.Size = new Size(120, 20);
            this.ctlPayRate.TabEnable = true;
            this.ctlPayRate.TabIndex = 0x1f;
            this.ctlPayRate.TextChanged += new EventHandler(this.HandleDirty);
            this.btnSave.Enabled = false;
            this.btnSave.FlatStyle = FlatStyle.System;
            this.btnSave.Location = new System.Drawing.Point(0x120, 240);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(0x60, 0x18);
            this.btnSave.TabIndex = 100;
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(0x188, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x60, 0x18);
            this.btnCancel.TabIndex = 110;
            this.btnCancel.Text = "&Cancel";
            this.panel1.Controls.AddRange(new Control[] { this.chkPaid, this.chkDisableNonExemptLeaveCredit, this.chkHoliday, this.chkAg, this.chkOT, this.ctlLeaveTypeID, this.label11, this.chkOTEligible, this.label9, this.nudBillingRateB, this.label10, this.nudBillingRateM, this.label5, this.nudPayRateB, this.label4, this.nudPayRateM, this.label8, this.txtAbbreviation, this.ctlFixedBilling, this.label7, this.ctlFixedPay, this.label6, this.label1, this.ctlPayRate, this.lblType, this.label2, this.txtType, this.chkRegular, this.ctlBillingRate });
            this.panel1.Location = new System.Drawing.Point(8, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(480, 0xe0);
            this.panel1.TabIndex = 0;
            this.chkDisableNonExemptLeaveCredit.FlatStyle = FlatStyle.System;
            this.chkDisableNonExemptLeaveCredit.Location = new System.Drawing.Point(280, 0x60);
            this.chkDisableNonExemptLeaveCredit.Name = "chkDisableNonExemptLeaveCredit";
            this.chkDisableNonExemptLeaveCredit.Size = new Size(200, 20);
            this.chkDisableNonExemptLeaveCredit.TabIndex = 13;
            this.chkDisableNonExemptLeaveCredit.Text = "Disable Non-Exempt Leave Credit";
            this.chkHoliday.FlatStyle = FlatStyle.System;
            this.chkHoliday.Location = new System.Drawing.Point(360, 0x18);
            this.chkHoliday.Name = "chkHoliday";
            this.chkHoliday.Size = new Size(80, 20);
            this.chkHoliday.TabIndex = 8;
            this.chkHoliday.Text = "Holiday";
            this.chkAg.FlatStyle = FlatStyle.System;
            this.chkAg.Location = new System.Drawing.Point(280, 0x48);
            this.chkAg.Name = "chkAg";
            this.chkAg.Size = new Size(0xb8, 20);
            this.chkAg.TabIndex = 12;
            this.chkAg.Text = "OT Disable / Agricultural Time";
            this.chkOT.FlatStyle = FlatStyle.System;
            this.chkOT.Location = new System.Drawing.Point(280, 0);
            this.chkOT.Name = "chkOT";
            this.chkOT.Size = new Size(80, 20);
            this.chkOT.TabIndex = 3;
            this.chkOT.Text = "OT";
            this.ctlLeaveTypeID.Location = new System.Drawing.Point(0x68, 0x30);
            this.ctlLeaveTypeID.Name = "ctlLeaveTypeID";
            this.ctlLeaveTypeID.Size = new Size(0xa8, 0x15);
            this.ctlLeaveTypeID.TabIndex = 11;
            this.ctlLeaveTypeID.SelectionChangeCommitted += new EventHandler(this.HandleDirty);
            this.label11.Location = new System.Drawing.Point(8, 0x30);
            this.label11.Name = "label11";
            this.label11.Size = new Size(0x60, 20);
            this.label11.TabIndex = 10;
            this.label11.Text = "Comp Leave Type";
            this.label11.TextAlign = ContentAlignment.MiddleRight;
            this.chkOTEligible.Checked = true;
            this.chkOTEligible.CheckState = CheckState.Checked;
            this.chkOTEligible.FlatStyle = FlatStyle.System;
            this.chkOTEligible.Location = new System.Drawing.Point(280, 0x18);
            this.chkOTEligible.Name = "chkOTEligible";
            this.chkOTEligible.Size = new Size(80, 20);
            this.chkOTEligible.TabIndex = 7;
            this.chkOTEligible.Text = "OT Eligible";
            this.label9.Location = new System.Drawing.Point(0x100, 200);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x68, 20);
            this.label9.TabIndex = 100;
            this.label9.Text = "Billing Offset (B)";
            this.label9.TextAlign = ContentAlignment.MiddleRight;
            this.nudBillingRateB.DecimalPlaces = 2;
            this.nudBillingRateB.Location = new System.Drawing.Point(360, 200);
            this.nudBillingRateB.Name = "nudBillingRateB";
            this.nudBillingRateB.Size = new Size(0x7a, 20);
            this.nudBillingRateB.TabIndex = 0x65;
            this.nudBillingRateB.TextAlign = HorizontalAlignment.Right;
            this.label10.Location = new System.Drawing.Point(0x100, 0xb0);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x68, 20);
            this.label10.TabIndex = 80;
            this.label10.Text = "Billing Multiplier (M)";
            this.label10.TextAlign = ContentAlignment.MiddleRight;
            this.nudBillingRateM.DecimalPlaces = 2;
            this.nudBillingRateM.Location = new System.Drawing.Point(360, 0xb0);
            this.nudBillingRateM.Name = "nudBillingRateM";
            this.nudBillingRateM.Size = new Size(0x7a, 20);
            this.nudBillingRateM.TabIndex = 0x51;
            this.nudBillingRateM.TextAlign = HorizontalAlignment.Right;
            this.label5.Location = new System.Drawing.Point(8, 200);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x60, 20);
            this.label5.TabIndex = 90;
            this.label5.Text = "Pay Offset (B)";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            this.nudPayRateB.DecimalPlaces = 2;
            this.nudPayRateB.Location = new System.Drawing.Point(0x68, 200);
            this.nudPayRateB.Name = "nudPayRateB";
            this.nudPayRateB.Size = new Size(0x7a, 20);
            this.nudPayRateB.TabIndex = 0x5b;
            this.nudPayRateB.TextAlign = HorizontalAlignment.Right;
            this.label4.Location = new System.Drawing.Point(8, 0xb0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x60, 20);
            this.label4.TabIndex = 70;
            this.label4.Text = "Pay Multiplier (M)";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            this.nudPayRateM.DecimalPlaces = 2;
            this.nudPayRateM.Location = new System.Drawing.Point(0x68, 0xb0);
            this.nudPayRateM.Name = "nudPayRateM";
            this.nudPayRateM.Size = new Size(0x7a, 20);
            this.nudPayRateM.TabIndex = 0x47;
            this.nudPayRateM.TextAlign = HorizontalAlignment.Right;
            this.label8.Location = new System.Drawing.Point(0x20, 0x18);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x48, 20);
            this.label8.TabIndex = 5;
            this.label8.Text = "Abbreviation";
            this.label8.TextAlign = ContentAlignment.MiddleRight;
            this.txtAbbreviation.Location = new System.Drawing.Point(0x68, 0x18);
            this.txtAbbreviation.MaxLength = 4;
            this.txtAbbreviation.Name = "txtAbbreviation";
            this.txtAbbreviation.Size = new Size(0xa8, 20);
            this.txtAbbreviation.TabIndex = 6;
            this.txtAbbreviation.Text = "";
            this.ctlFixedBilling.Checked = false;
            this.ctlFixedBilling.DecimalPlaces = 4;
            this.ctlFixedBilling.FreeForm = false;
            ctlAxNUD ctlAxNUD3 = this.ctlFixedBilling;
            bits = new int[4];
            bits[0] = 1;
            ctlAxNUD3.Increment = new decimal(bits);
            this.ctlFixedBilling.Location = new System.Drawing.Point(360, 0x98);
            this.ctlFixedBilling.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.ctlFixedBilling.Minimum = new decimal(new int[] { -1, -1, -1, -2147483648 });
            this.ctlFixedBilling.Name = "ctlFixedBilling";
            this.ctlFixedBilling.ShowCheckBox = true;
            this.ctlFixedBilling.Size = new Size(120, 20);
            this.ctlFixedBilling.TabEnable = true;
            this.ctlFixedBilling.TabIndex = 0x3d;
            this.ctlFixedBilling.TextChanged += new EventHandler(this.HandleDirty);
            this.label7.Location = new System.Drawing.Point(0x100, 0x98);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x68, 20);
            this.label7.TabIndex = 0x3c;
            this.label7.Text = "Fixed Billing";
            this.label7.TextAlign = ContentAlignment.MiddleRight;
            this.ctlFixedPay.Checked = false;
            this.ctlFixedPay.DecimalPlaces = 4;
            this.ctlFixedPay.FreeForm = false;
            ctlAxNUD ctlAxNUD4 = this.ctlFixedPay;
            bits = new int[4];
            bits[0] = 1;
            ctlAxNUD4.Increment = new decimal(bits);
            this.ctlFixedPay.Location = new System.Drawing.Point(0x68, 0x98);
            this.ctlFixedPay.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.ctlFixedPay.Minimum = new decimal(new int[] { -1, -1, -1, -2147483648 });
            this.ctlFixedPay.Name = "ctlFixedPay";
            this.ctlFixedPay.ShowCheckBox = true;
            this.ctlFixedPay.Size = new Size(120, 20);
            this.ctlFixedPay.TabEnable = true;
            this.ctlFixedPay.TabIndex = 0x33;
            this.ctlFixedPay.TextChanged += new EventHandler(this.HandleDirty);
            this.label6.Location = new System.Drawing.Point(8, 0x98);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x60, 20);
            this.label6.TabIndex = 50;
            this.label6.Text = "Fixed Pay";
            this.label6.TextAlign = ContentAlignment.MiddleRight;
            this.chkRegular.Checked = true;
            this.chkRegular.CheckState = CheckState.Checked;
            this.chkRegular.FlatStyle = FlatStyle.System;
            this.chkRegular.Location = new System.Drawing.Point(360, 0);
            this.chkRegular.Name = "chkRegular";
            this.chkRegular.Size = new Size(80, 20);
            this.chkRegular.TabIndex = 4;
            this.chkRegular.Text = "Regular";
            this.chkPaid.FlatStyle = FlatStyle.System;
            this.chkPaid.Location = new System.Drawing.Point(280, 0x30);
            this.chkPaid.Name = "chkPaid";
            this.chkPaid.Size = new Size(80, 20);
            this.chkPaid.TabIndex = 10;
            this.chkPaid.Text = "Paid";
            base.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(0x1f2, 0x110);
            base.Controls.AddRange(new Control[] { this.panel1, this.btnCancel, this.btnSave });
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmTimeType";
            base.ShowInTaskbar = false;
            this.Text = "Type of Time";
            base.Closing += new CancelEventHandler(this.frmTimeType_Closing);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudBillingRateB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBillingRateM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPayRateB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPayRateM)).EndInit();
            base.ResumeLayout(false);
        }
    }
}
