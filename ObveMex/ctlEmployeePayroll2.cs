/*
 * Edits an employee's pay settings (salaried or hourly, an overtime basis, and an optional
 * direct-deposit account number) and reports the first user edit through DirtyRaised. Edits from
 * the radio buttons, the check box, the account text and the overtime selector all go to
 * MaybeRaiseDirty, which sets the public Dirty flag and fires the event once. The Salaried and
 * DirectDepositAccountNumber setters detach their listeners while writing, so loading values does
 * not mark the control dirty. SetPermission uses the read and write bits of a ReadWriteEnum to
 * disable inputs or swap them for placeholders.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;
using WellaRia;

namespace ObveMex
{
    /// <summary>
    /// Summary description for EmployeePayroll.
    /// </summary>
    public class ctlEmployeePayroll2 : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.GroupBox gbBasis;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox txtNoTrack;
        private System.Windows.Forms.RadioButton radTimecards;
        private System.Windows.Forms.RadioButton radSalary;
        private Global m_oGlobal = null;
        /// <summary>
        /// Callers can clear this flag; while it stays true, MaybeRaiseDirty fires no further
        /// DirtyRaised events.
        /// </summary>
        public bool Dirty =false;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox2;
        private SelriVel.ctlSelectOTBasis lnkOT;
        private System.Windows.Forms.TextBox txtDDAcount;
        private System.Windows.Forms.CheckBox chkDD;
        private System.Windows.Forms.GroupBox gbDirectDeposit;
        /// <summary>
        /// One delegate instance is kept so the account setter can remove and re-add the same
        /// handler on txtDDAcount.TextChanged.
        /// </summary>
        EventHandler m_oHandler = null;
        private ReadWriteEnum m_iPermission = ReadWriteEnum.None;
        /// <summary>
        /// This is a required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ctlEmployeePayroll2()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            m_oHandler = new EventHandler(this.MaybeRaiseDirty);
        }

        public void SetPermission(ReadWriteEnum permission)
        {
            m_iPermission = permission;
            // Only gbBasis goes through MySetPermission; the direct-deposit group is handled by
            // the Read check below.
            MySetPermission(this.gbBasis, permission);
            if((m_iPermission & ReadWriteEnum.Read) == 0)
            {
                // The account text becomes a notice, and because it is non-empty the setter also
                // checks chkDD; the group is then disabled so it cannot be edited.
                DirectDepositAccountNumber = "Permission Denied";
                gbDirectDeposit.Enabled = false;
            }
        }
        /// <summary>
        /// Enables ctl only when the Write bit is set; labels, check boxes and radio buttons keep
        /// their visibility, and only direct children are visited.
        /// </summary>
        public void MySetPermission(Control ctl, ReadWriteEnum permission)
        {
            // None means no permission at all; only then are the "?" placeholder text boxes shown
            // in place of the real inputs.
            bool bHidden = permission == ReadWriteEnum.None;
            ctl.Enabled = ((permission & ReadWriteEnum.Write) != 0);
            foreach (Control ctlChild in ctl.Controls)
            {
                if(!(ctlChild is System.Windows.Forms.Label)
                    && !(ctlChild is System.Windows.Forms.CheckBox)
                    && !(ctlChild is System.Windows.Forms.RadioButton))
                {
                    if(ctlChild is TextBox)
                        ctlChild.Visible = bHidden;
                    else
                        ctlChild.Visible = !bHidden;
                }
            }
        }
        public void InitWithClosedConnection(Global global)
        {
            this.m_oGlobal = global;
        }
        public event EventHandler DirtyRaised;

        private void MaybeRaiseDirty(object sender, System.EventArgs e)
        {
            MaybeRaiseDirty();
        }

        /// <summary>
        /// Fires only on the false-to-true change of Dirty, so repeated edits raise a single event
        /// until Dirty is cleared.
        /// </summary>
        private void MaybeRaiseDirty()
        {
            if (!Dirty)
            {
                Dirty = true;
                if(this.DirtyRaised != null)
                    this.DirtyRaised(this, new EventArgs());
            }
        }

        public bool Salaried
        {
            get { return radSalary.Checked; }
            set
            {
                // Removing a fresh delegate works because delegates compare by target and method.
                // These listeners are attached only here, so radio clicks report dirty only after
                // this setter has run once.
                EventHandler oListener = new EventHandler(this.SalariedChanged);
                radSalary.CheckedChanged -= oListener;
                radTimecards.CheckedChanged -= oListener;
                radSalary.Checked = value;
                radTimecards.Checked = ! value;
                radSalary.CheckedChanged += oListener;
                radTimecards.CheckedChanged += oListener;
            }
        }

        private void SalariedChanged(object sender, System.EventArgs e)
        {
            // The state we're in now might not be what was loaded from the database
            MaybeRaiseDirty();
        }

        public string DirectDepositAccountNumber
        {
            // An unchecked box yields an empty string whatever the text holds: text "123" with
            // chkDD unchecked returns "".
            get{ return chkDD.Checked ? txtDDAcount.Text : "";}
            set
            {
                // Text and check state are written with their listeners detached so loading raises
                // no dirty event. Both listeners are first attached by this setter.
                txtDDAcount.TextChanged -= m_oHandler;
                txtDDAcount.Text = value;
                txtDDAcount.TextChanged += m_oHandler;
                chkDD.CheckedChanged -= new EventHandler(chkDD_CheckedChanged);
                // An empty value unchecks the box, and SetEnable then disables the text box; "123"
                // checks it and enables the box.
                chkDD.Checked = (value.Length > 0);
                chkDD.CheckedChanged += new EventHandler(chkDD_CheckedChanged);
                SetEnable();
            }
        }

        private void chkDD_CheckedChanged(object sender, System.EventArgs e)
        {
            SetEnable();
            MaybeRaiseDirty();
        }

        private void SetEnable()
        {
            this.txtDDAcount.Enabled = chkDD.Checked;
        }
        
        /// <summary>
        /// Hidden from designer serialization and shown read-only, so the value is set only at run
        /// time and passes straight through to lnkOT.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            ReadOnly(true)]
        public WellaRia.OTBasisEnum OTBasis
        {
            get { return lnkOT.OTBasis; }
            set 
            {
                lnkOT.OTBasis = value;
                }
        }
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is released only on the managed disposal path; base disposal
            // always runs.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Each "?" text box sits at the location of an input it can stand in for: txtNoTrack over
        /// radSalary, textBox1 over radTimecards, and textBox2 over lnkOT.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbBasis = new System.Windows.Forms.GroupBox();
            this.radSalary = new System.Windows.Forms.RadioButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.radTimecards = new System.Windows.Forms.RadioButton();
            this.txtNoTrack = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.lnkOT = new SelriVel.ctlSelectOTBasis();
            this.gbDirectDeposit = new System.Windows.Forms.GroupBox();
            this.chkDD = new System.Windows.Forms.CheckBox();
            this.txtDDAcount = new System.Windows.Forms.TextBox();
            this.gbBasis.SuspendLayout();
            this.gbDirectDeposit.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbBasis
            // 
            this.gbBasis.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                  this.radSalary,
                                                                                  this.textBox1,
                                                                                  this.radTimecards,
                                                                                  this.txtNoTrack});
            this.gbBasis.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbBasis.Name = "gbBasis";
            this.gbBasis.Size = new System.Drawing.Size(80, 80);
            this.gbBasis.TabIndex = 1;
            this.gbBasis.TabStop = false;
            this.gbBasis.Text = "Pay";
            // 
            // radSalary
            // 
            this.radSalary.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radSalary.Location = new System.Drawing.Point(8, 24);
            this.radSalary.Name = "radSalary";
            this.radSalary.Size = new System.Drawing.Size(64, 24);
            this.radSalary.TabIndex = 0;
            this.radSalary.Text = "Salaried";
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.Enabled = false;
            this.textBox1.Location = new System.Drawing.Point(8, 48);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(16, 20);
            this.textBox1.TabIndex = 70;
            this.textBox1.Text = "?";
            this.textBox1.Visible = false;
            // 
            // radTimecards
            // 
            this.radTimecards.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radTimecards.Location = new System.Drawing.Point(8, 48);
            this.radTimecards.Name = "radTimecards";
            this.radTimecards.Size = new System.Drawing.Size(64, 24);
            this.radTimecards.TabIndex = 1;
            this.radTimecards.Text = "Hourly";
            // 
            // txtNoTrack
            // 
            this.txtNoTrack.BackColor = System.Drawing.SystemColors.Control;
            this.txtNoTrack.Enabled = false;
            this.txtNoTrack.Location = new System.Drawing.Point(8, 24);
            this.txtNoTrack.Name = "txtNoTrack";
            this.txtNoTrack.Size = new System.Drawing.Size(16, 20);
            this.txtNoTrack.TabIndex = 69;
            this.txtNoTrack.Text = "?";
            this.txtNoTrack.Visible = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(88, 64);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 21);
            this.label4.TabIndex = 81;
            this.label4.Text = "OT Basis";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox2
            // 
            this.textBox2.BackColor = System.Drawing.SystemColors.Control;
            this.textBox2.Enabled = false;
            this.textBox2.Location = new System.Drawing.Point(144, 64);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(200, 20);
            this.textBox2.TabIndex = 83;
            this.textBox2.Text = "?";
            this.textBox2.Visible = false;
            // 
            // lnkOT
            // 
            this.lnkOT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lnkOT.Location = new System.Drawing.Point(144, 64);
            this.lnkOT.Name = "lnkOT";
            this.lnkOT.Size = new System.Drawing.Size(200, 21);
            this.lnkOT.TabIndex = 82;
            this.lnkOT.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
            // 
            // gbDirectDeposit
            // 
            this.gbDirectDeposit.Controls.AddRange(new System.Windows.Forms.Control[]
                                                       {
                                                           this.chkDD,
                                                           this.txtDDAcount});
            this.gbDirectDeposit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbDirectDeposit.Location = new System.Drawing.Point(88, 0);
            this.gbDirectDeposit.Name = "gbDirectDeposit";
            this.gbDirectDeposit.Size = new System.Drawing.Size(256, 56);
            this.gbDirectDeposit.TabIndex = 84;
            this.gbDirectDeposit.TabStop = false;
            this.gbDirectDeposit.Text = "Direct Deposit";
            // 
            // chkDD
            // 
            this.chkDD.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDD.Location = new System.Drawing.Point(8, 24);
            this.chkDD.Name = "chkDD";
            this.chkDD.Size = new System.Drawing.Size(112, 24);
            this.chkDD.TabIndex = 87;
            this.chkDD.Text = "Account Number";
            // 
            // txtDDAcount
            // 
            this.txtDDAcount.Location = new System.Drawing.Point(120, 24);
            this.txtDDAcount.Name = "txtDDAcount";
            this.txtDDAcount.Size = new System.Drawing.Size(128, 20);
            this.txtDDAcount.TabIndex = 85;
            this.txtDDAcount.Text = "textBox3";
            // 
            // ctlEmployeePayroll2
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[]
                                       {
                                           this.gbDirectDeposit,
                                           this.label4,
                                           this.gbBasis,
                                           this.textBox2,
                                           this.lnkOT});
            this.Name = "ctlEmployeePayroll2";
            this.Size = new System.Drawing.Size(344, 88);
            this.gbBasis.ResumeLayout(false);
            this.gbDirectDeposit.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
