/*
 * Edits one expense entry in a Windows Forms user control: amount with a debit or credit type,
 * effective and reimbursed dates, expense account, project, employee and manager comments, and
 * approval status. An Init overload funnels into MyInit, which fills the lookup lists, loads the
 * item or defaults, and turns the signed stored amount into a positive display value plus a type.
 * ShowHideCtls then shows or hides panels according to the selected account and recomputes
 * PreferredHeight. GetValues writes the fields back, restoring the sign. MyInit subscribes the
 * control to the expense sync and Dispose unsubscribes it, so Requery can re-run the layout when
 * accounts change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using WellaRia;
using QuaroTo;

namespace ApexExpenseCtls
{
    /// <summary>
    /// Implements IRequeryExpense so the expense sync can call Requery on this control once MyInit
    /// has subscribed it.
    /// </summary>
    public class ctlExpense :  UserControl, IRequeryExpense
    {
        #region Windows Form Designer generated code

        public ctlExpense()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        private SelriVel.ctlSelectProject ctlSelectProject1;
        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.Panel pnlEmployeeComment;
        private System.Windows.Forms.Panel pnlProject;
        private System.Windows.Forms.Panel pnlProjectNote;
        private SelriVel.ctlSelectExpenseStatus ctlSelectExpenseStatus1;
        private System.Windows.Forms.Panel pnlReimbursed;
        private PrisaTia.ctlAxDateTimePicker dtpReimbursed;
        private System.Windows.Forms.Panel pnlType;
        private System.Windows.Forms.Label lblReimbursed;
        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label label6;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblAmount;
        private PrisaTia.ctlAxNUD nudAmount;
        private System.Windows.Forms.Label label1;
        private PrisaTia.ctlAxDateTimePicker dtpEffective;
        private System.Windows.Forms.Label label4;
        private SelriVel.ctlSelectExpenseAccount ctlSelectExpenseAccount1;
        private System.Windows.Forms.Button btnAccounts;
        private TextBox txtEmployeeComment;
        private TextBox txtManagerComment;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The null check on m_oGlobal covers a control disposed without Init ever being called, in
        /// which case it was never subscribed.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                if (m_oGlobal != null)
                {
                    m_oGlobal.Syncs.ExpenseSync.Unsubscribe(this);
                }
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
        private void InitializeComponent() {
			this.lblAmount = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.dtpEffective = new PrisaTia.ctlAxDateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.pnlProject = new System.Windows.Forms.Panel();
			this.ctlSelectProject1 = new SelriVel.ctlSelectProject();
			this.lblProject = new System.Windows.Forms.Label();
			this.ctlSelectExpenseAccount1 = new SelriVel.ctlSelectExpenseAccount();
			this.btnAccounts = new System.Windows.Forms.Button();
			this.pnlEmployeeComment = new System.Windows.Forms.Panel();
			this.txtEmployeeComment = new System.Windows.Forms.TextBox();
			this.pnlProjectNote = new System.Windows.Forms.Panel();
			this.pnlStatus = new System.Windows.Forms.Panel();
			this.label6 = new System.Windows.Forms.Label();
			this.ctlSelectExpenseStatus1 = new SelriVel.ctlSelectExpenseStatus();
			this.txtManagerComment = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlReimbursed = new System.Windows.Forms.Panel();
			this.dtpReimbursed = new PrisaTia.ctlAxDateTimePicker();
			this.lblReimbursed = new System.Windows.Forms.Label();
			this.pnlType = new System.Windows.Forms.Panel();
			this.nudAmount = new PrisaTia.ctlAxNUD();
			this.pnlProject.SuspendLayout();
			this.pnlEmployeeComment.SuspendLayout();
			this.pnlProjectNote.SuspendLayout();
			this.pnlStatus.SuspendLayout();
			this.pnlReimbursed.SuspendLayout();
			this.pnlType.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblAmount
			// 
			this.lblAmount.Location = new System.Drawing.Point(32, 32);
			this.lblAmount.Name = "lblAmount";
			this.lblAmount.Size = new System.Drawing.Size(80, 20);
			this.lblAmount.TabIndex = 30;
			this.lblAmount.Text = "&Amount (ZZZ)";
			this.lblAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 20);
			this.label3.TabIndex = 122;
			this.label3.Text = "&Employee Comment";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtpEffective
			// 
			this.dtpEffective.Checked = true;
			this.dtpEffective.Date = new System.DateTime(2007, 5, 1, 9, 21, 26, 837);
			this.dtpEffective.Location = new System.Drawing.Point(112, 56);
			this.dtpEffective.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpEffective.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpEffective.Name = "dtpEffective";
			this.dtpEffective.ShowCheckbox = false;
			this.dtpEffective.Size = new System.Drawing.Size(96, 20);
			this.dtpEffective.TabIndex = 62;
			this.dtpEffective.ValueChanged += new System.EventHandler(this.RaiseChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(40, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 20);
			this.label1.TabIndex = 60;
			this.label1.Text = "&Effective";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(32, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 21);
			this.label4.TabIndex = 5;
			this.label4.Text = "A&ccount";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pnlProject
			// 
			this.pnlProject.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.ctlSelectProject1,
																					 this.lblProject});
			this.pnlProject.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlProject.Name = "pnlProject";
			this.pnlProject.Size = new System.Drawing.Size(376, 24);
			this.pnlProject.TabIndex = 110;
			// 
			// ctlSelectProject1
			// 
			this.ctlSelectProject1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectProject1.Location = new System.Drawing.Point(112, 0);
			this.ctlSelectProject1.MaxDropDownItems = 8;
			this.ctlSelectProject1.Name = "ctlSelectProject1";
			this.ctlSelectProject1.Size = new System.Drawing.Size(178, 21);
			this.ctlSelectProject1.TabIndex = 114;
			// 
			// lblProject
			// 
			this.lblProject.Location = new System.Drawing.Point(32, 0);
			this.lblProject.Name = "lblProject";
			this.lblProject.Size = new System.Drawing.Size(80, 21);
			this.lblProject.TabIndex = 112;
			this.lblProject.Text = "Project";
			this.lblProject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlSelectExpenseAccount1
			// 
			this.ctlSelectExpenseAccount1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectExpenseAccount1.Location = new System.Drawing.Point(112, 0);
			this.ctlSelectExpenseAccount1.MaxDropDownItems = 8;
			this.ctlSelectExpenseAccount1.Name = "ctlSelectExpenseAccount1";
			this.ctlSelectExpenseAccount1.Size = new System.Drawing.Size(178, 21);
			this.ctlSelectExpenseAccount1.TabIndex = 6;
			this.ctlSelectExpenseAccount1.SelectionChangeCommitted += new System.EventHandler(this.ShowHideCtls);
			// 
			// btnAccounts
			// 
			this.btnAccounts.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAccounts.Location = new System.Drawing.Point(296, 0);
			this.btnAccounts.Name = "btnAccounts";
			this.btnAccounts.Size = new System.Drawing.Size(24, 24);
			this.btnAccounts.TabIndex = 7;
			this.btnAccounts.Text = "...";
			this.btnAccounts.Click += new System.EventHandler(this.btnAccounts_Click);
			// 
			// pnlEmployeeComment
			// 
			this.pnlEmployeeComment.Controls.AddRange(new System.Windows.Forms.Control[] {
																							  this.txtEmployeeComment,
																							  this.label3});
			this.pnlEmployeeComment.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlEmployeeComment.Location = new System.Drawing.Point(0, 24);
			this.pnlEmployeeComment.Name = "pnlEmployeeComment";
			this.pnlEmployeeComment.Size = new System.Drawing.Size(376, 24);
			this.pnlEmployeeComment.TabIndex = 120;
			// 
			// txtEmployeeComment
			// 
			this.txtEmployeeComment.Location = new System.Drawing.Point(112, 0);
			this.txtEmployeeComment.MaxLength = 50;
			this.txtEmployeeComment.Name = "txtEmployeeComment";
			this.txtEmployeeComment.Size = new System.Drawing.Size(208, 20);
			this.txtEmployeeComment.TabIndex = 124;
			this.txtEmployeeComment.Text = "";
			// 
			// pnlProjectNote
			// 
			this.pnlProjectNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlProjectNote.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.pnlStatus,
																						 this.pnlEmployeeComment,
																						 this.pnlProject});
			this.pnlProjectNote.Location = new System.Drawing.Point(0, 88);
			this.pnlProjectNote.Name = "pnlProjectNote";
			this.pnlProjectNote.Size = new System.Drawing.Size(376, 96);
			this.pnlProjectNote.TabIndex = 212;
			// 
			// pnlStatus
			// 
			this.pnlStatus.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label6,
																					this.ctlSelectExpenseStatus1,
																					this.txtManagerComment,
																					this.label5});
			this.pnlStatus.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlStatus.Location = new System.Drawing.Point(0, 48);
			this.pnlStatus.Name = "pnlStatus";
			this.pnlStatus.Size = new System.Drawing.Size(376, 48);
			this.pnlStatus.TabIndex = 200;
			// 
			// label6
			// 
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(112, 20);
			this.label6.TabIndex = 205;
			this.label6.Text = "&Status";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlSelectExpenseStatus1
			// 
			this.ctlSelectExpenseStatus1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectExpenseStatus1.Location = new System.Drawing.Point(112, 0);
			this.ctlSelectExpenseStatus1.MaxDropDownItems = 8;
			this.ctlSelectExpenseStatus1.Name = "ctlSelectExpenseStatus1";
			this.ctlSelectExpenseStatus1.Size = new System.Drawing.Size(178, 21);
			this.ctlSelectExpenseStatus1.TabIndex = 210;
			this.ctlSelectExpenseStatus1.SelectionChangeCommitted += new System.EventHandler(this.ShowHideCtls);
			// 
			// txtManagerComment
			// 
			this.txtManagerComment.Location = new System.Drawing.Point(112, 24);
			this.txtManagerComment.MaxLength = 50;
			this.txtManagerComment.Name = "txtManagerComment";
			this.txtManagerComment.Size = new System.Drawing.Size(208, 20);
			this.txtManagerComment.TabIndex = 220;
			this.txtManagerComment.Text = "";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(0, 24);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(112, 20);
			this.label5.TabIndex = 215;
			this.label5.Text = "&Manager Comment";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboType
			// 
			this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboType.Items.AddRange(new object[] {
														 "Debit (-)",
														 "Credit (+)"});
			this.cboType.Location = new System.Drawing.Point(40, 0);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(96, 21);
			this.cboType.TabIndex = 54;
			this.cboType.SelectionChangeCommitted += new System.EventHandler(this.cboType_SelectionChangeCommitted);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 20);
			this.label2.TabIndex = 52;
			this.label2.Text = "&Type";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pnlReimbursed
			// 
			this.pnlReimbursed.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.dtpReimbursed,
																						this.lblReimbursed});
			this.pnlReimbursed.Location = new System.Drawing.Point(208, 56);
			this.pnlReimbursed.Name = "pnlReimbursed";
			this.pnlReimbursed.Size = new System.Drawing.Size(168, 24);
			this.pnlReimbursed.TabIndex = 70;
			// 
			// dtpReimbursed
			// 
			this.dtpReimbursed.Checked = true;
			this.dtpReimbursed.Date = new System.DateTime(2007, 6, 22, 0, 0, 0, 0);
			this.dtpReimbursed.Location = new System.Drawing.Point(72, 0);
			this.dtpReimbursed.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpReimbursed.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpReimbursed.Name = "dtpReimbursed";
			this.dtpReimbursed.ShowCheckbox = true;
			this.dtpReimbursed.Size = new System.Drawing.Size(96, 20);
			this.dtpReimbursed.TabIndex = 74;
			this.dtpReimbursed.ValueChanged += new System.EventHandler(this.RaiseChanged);
			// 
			// lblReimbursed
			// 
			this.lblReimbursed.Name = "lblReimbursed";
			this.lblReimbursed.Size = new System.Drawing.Size(72, 20);
			this.lblReimbursed.TabIndex = 72;
			this.lblReimbursed.Text = "&Reimbursed";
			this.lblReimbursed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pnlType
			// 
			this.pnlType.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.cboType,
																				  this.label2});
			this.pnlType.Location = new System.Drawing.Point(240, 32);
			this.pnlType.Name = "pnlType";
			this.pnlType.Size = new System.Drawing.Size(136, 24);
			this.pnlType.TabIndex = 50;
			// 
			// nudAmount
			// 
			this.nudAmount.Checked = true;
			this.nudAmount.DecimalPlaces = 2;
			this.nudAmount.FreeForm = false;
			this.nudAmount.Increment = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.nudAmount.Location = new System.Drawing.Point(112, 32);
			this.nudAmount.Maximum = new System.Decimal(new int[] {
																	  -1,
																	  -1,
																	  -1,
																	  0});
			this.nudAmount.Minimum = new System.Decimal(new int[] {
																	  -1,
																	  -1,
																	  -1,
																	  -2147483648});
			this.nudAmount.Name = "nudAmount";
			this.nudAmount.ShowCheckBox = false;
			this.nudAmount.Size = new System.Drawing.Size(96, 20);
			this.nudAmount.TabEnable = true;
			this.nudAmount.TabIndex = 32;
			this.nudAmount.TextChanged += new System.EventHandler(this.RaiseChanged);
			// 
			// ctlExpense
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.nudAmount,
																		  this.pnlType,
																		  this.pnlReimbursed,
																		  this.pnlProjectNote,
																		  this.btnAccounts,
																		  this.ctlSelectExpenseAccount1,
																		  this.label4,
																		  this.lblAmount,
																		  this.dtpEffective,
																		  this.label1});
			this.Name = "ctlExpense";
			this.Size = new System.Drawing.Size(376, 184);
			this.pnlProject.ResumeLayout(false);
			this.pnlEmployeeComment.ResumeLayout(false);
			this.pnlProjectNote.ResumeLayout(false);
			this.pnlStatus.ResumeLayout(false);
			this.pnlReimbursed.ResumeLayout(false);
			this.pnlType.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion

        #endregion

        /// <summary>
        /// Raised by ShowHideCtls only when PreferredHeight ends up different from its value before
        /// the recalculation.
        /// </summary>
        public event EventHandler PreferredHeightChanged;

        /// <summary>
        /// Assigned in MyInit and stays null until an Init overload runs.
        /// </summary>
        private Global m_oGlobal;

        private void ShowHideCtls(object sender, EventArgs e)
        {
            ShowHideCtls();
        }

        /// <summary>
        /// Height in pixels needed to show the visible panels. With the designer sizes, 88
        /// (pnlProjectNote.Top) + 24 project + 24 employee comment + 48 status = 184, the control's
        /// full designed height. With project and status both hidden it is 88 + 24 = 112.
        /// </summary>
        public int PreferredHeight;

        #region IRequeryExpense Members

        /// <summary>
        /// Only ExpenseAccountChanged triggers work here; the account's flags may have changed, so
        /// the layout is recomputed. Other reasons are ignored.
        /// </summary>
        void IRequeryExpense.Requery(RequeryExpenseReasonEnum reason)
        {
            if (reason == RequeryExpenseReasonEnum.ExpenseAccountChanged)
            {
                ShowHideCtls();
            }
        }

        #endregion

        /// <summary>
        /// Returns early when no account is selected, leaving panel visibility and PreferredHeight
        /// unchanged.
        /// </summary>
        private void ShowHideCtls()
        {
            int iOrigHeight = PreferredHeight;
            ExpenseAccountX oAccount = ctlSelectExpenseAccount1.SelectedAccount;
            
            if (oAccount == null)
            {
                return;
            }

            PreferredHeight = pnlProjectNote.Top;

            // Only accumulated accounts offer a debit/credit choice; for other accounts the picker
            // is hidden and the entry is forced to a debit.
            pnlType.Visible = oAccount.Accumulated;
            if (!oAccount.Accumulated)
            {
                IsExpense = true;
            }
            
            // The reimbursed date applies only to debits on reimbursable accounts, so a credit
            // hides it.
            pnlReimbursed.Visible = oAccount.Reimbursable && IsExpense;

            bool bProjectTracking = oAccount.ProjectTracking;
            pnlProject.Visible = bProjectTracking;
            if (bProjectTracking)
            {
                PreferredHeight += pnlProject.Height;
            }

            PreferredHeight += pnlEmployeeComment.Height;

            // Status is shown when the account requires approval, or when the current status lacks
            // the Approved flag, so an unapproved entry keeps its status visible even on an
            // account that needs no approval.
            bool bNeedStatus = (oAccount.RequiresApproval || ((ctlSelectExpenseStatus1.SelectedStatus & EmployeeTimeStatusEnum.Approved) == 0));
            pnlStatus.Visible = bNeedStatus;
            if (bNeedStatus)
            {
                PreferredHeight += pnlStatus.Height;
            }

            // Hidden docked panels take no space, so shrinking the container to the summed heights
            // closes any gaps.
            pnlProjectNote.Height = PreferredHeight - pnlProjectNote.Top;

            if ((iOrigHeight != PreferredHeight) && (PreferredHeightChanged != null))
            {
                PreferredHeightChanged(this, new EventArgs());
            }
        }
        
        /// <summary>
        /// Psuedo Property
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        private bool IsCredit
        {
            get
            {
                // Index 1 is "Credit (+)". With no selection (index -1), IsCredit and IsExpense
                // both read false.
                return cboType.SelectedIndex == 1;
            }
            set
            {
                cboType.SelectedIndex = (value ? 1 : 0);
            }
        }

        /// <summary>
        /// Psuedo Property
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        private bool IsExpense
        {
            get
            {
                // Index 0 is "Debit (-)".
                return cboType.SelectedIndex == 0;
            }
            set
            {
                cboType.SelectedIndex = (value ? 0 : 1);
            }
        }

        /// <summary>
        /// The layout is updated first because the type decides whether the reimbursed panel shows.
        /// </summary>
        private void cboType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ShowHideCtls();
            RaiseChanged();
        }

        public void Init(Global global, NullableInt accountID)
        {
            MyInit(null, global, accountID);
        }

        public void Init(Global global, ExpensePartial item, NullableInt accountID)
        {
            MyInit(item, global, accountID);
        }

        /// <summary>
        /// The account comes from the item itself rather than from a caller-supplied ID.
        /// </summary>
        public void Init(Global global, Expense item)
        {
            MyInit(item, global, NullableInt.Int(item.AccountID));
        }

        /// <summary>
        /// Project and account lists are requeried before any ID is selected, so the selections can
        /// match list items. A FriendlyException stops the load when no expense account exists.
        /// </summary>
        private void MyInit(ExpensePartial item, Global global, NullableInt accountID)
        {
            m_oGlobal = global;
            m_oGlobal.Syncs.ExpenseSync.Subscribe(false,this);

            this.lblAmount.Text = "Amount (" + global.CompanySettings.Currency + ")";
            this.lblProject.Text = "&" + global.CompanySettings.ProjectLabel;

            ctlSelectProject1.Init(global);
            ctlSelectProject1.Requery("<None>");
                    
            ctlSelectExpenseAccount1.Init(global);
            ctlSelectExpenseAccount1.Requery();
            if (ctlSelectExpenseAccount1.Items.Count == 0)
            {
                throw new FriendlyException("At least one expense account must be created before you can record an expense.");
            }

            decimal amount;
            ExpenseAccountX oAccount;
            if (item == null)
            {
                amount = 0;
                ctlSelectExpenseAccount1.SelectedID = accountID;

                #region Initialize Status

                //Auto-Approve expenses if they don't need to be approved

                oAccount = ctlSelectExpenseAccount1.SelectedAccount;
                // For a new entry, the status is preset to Approved when the account does not
                // require approval.
                if (oAccount.RequiresApproval == false)
                {
                    this.ctlSelectExpenseStatus1.SelectedStatus = EmployeeTimeStatusEnum.Approved;
                }

                #endregion

                dtpEffective.Date = DateTime.Today;

                dtpReimbursed.Value = NullableDate.Null;

                IsExpense = true;
            }
            else
            {
                amount = item.Amount;
                ctlSelectProject1.SelectedID = item.ProjectID;
                ctlSelectExpenseAccount1.SelectedInt = item.AccountID;
                oAccount = ctlSelectExpenseAccount1.SelectedAccount;
                dtpEffective.Date = item.Date;
                dtpReimbursed.Value = item.Reimbursed;
                this.txtEmployeeComment.Text = item.EmployeeComment;
                this.txtManagerComment.Text = item.ManagerComment;
                this.ctlSelectExpenseStatus1.SelectedStatus = item.StatusID;
            }
            // Stored amounts are signed, but the box shows a magnitude. On an accumulated account,
            // -12.50 shows as Debit 12.50, +12.50 shows as Credit 12.50, and zero becomes Debit 0.
            // On other accounts, the entry is always a debit and the amount is negated: -30 shows
            // as 30.
            if (oAccount.Accumulated)
            {
                if (amount <= 0)
                {
                    IsExpense = true;
                    amount = 0 - amount;
                }
                else
                {
                    IsCredit = true;
                }
            }
            else
            {
                IsExpense = true;
                amount = 0 - amount;
            }

            this.nudAmount.Value = NullableDecimal.FromDecimal(amount);

            // Runs after the values and type are set, so panel visibility reflects the loaded
            // account and type.
            ShowHideCtls();

            // The comment boxes are hooked up only now, so filling them above raises no Changed.
            AttachHandlers();
        }

        /// <summary>
        /// The inverse of the sign handling in MyInit. A credit stores the shown value unchanged,
        /// and anything else is negated: Debit 12.50 becomes -12.50.
        /// </summary>
        public void GetValues(ExpensePartial item)
        {
            if (IsCredit)
            {
                item.Amount = this.nudAmount.Value.Decimal;
            }
            else
            {
                item.Amount = 0 - this.nudAmount.Value.Decimal;
            }
            
            item.ProjectID = ctlSelectProject1.SelectedID;
            item.Date = dtpEffective.Date;
            item.Reimbursed = dtpReimbursed.Value;
            item.AccountID = ctlSelectExpenseAccount1.SelectedInt;

            item.EmployeeComment = this.txtEmployeeComment.Text;
            item.ManagerComment = this.txtManagerComment.Text;

            item.StatusID = ctlSelectExpenseStatus1.SelectedStatus;
        }

        /// <summary>
        /// Raised when an amount, date, type or comment edit occurs.
        /// </summary>
        public event EventHandler Changed;

        private void RaiseChanged(object sender, EventArgs e)
        {
            RaiseChanged();
        }

        private void RaiseChanged()
        {
            if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }

        private void btnAccounts_Click(object sender, System.EventArgs e)
        {
            using (frmExpenseAccounts frm = new frmExpenseAccounts())
            {
                // The account dialog may change accounts. The control learns of this through the
                // expense sync's ExpenseAccountChanged requery.
                frm.ShowDialog(this, this.m_oGlobal);
            }
        }

        /// <summary>
        /// Each call adds another handler to both text boxes.
        /// </summary>
        private void AttachHandlers()
        {
            EventHandler handler = new EventHandler(this.RaiseChanged);
            this.txtManagerComment.TextChanged += handler;
            this.txtEmployeeComment.TextChanged += handler;
        }

        private void radCredit_CheckedChanged(object sender, EventArgs e)
        {
            ShowHideCtls();
        }
    }
}
