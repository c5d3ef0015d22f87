namespace ObteMex {
    using WelleFen;
    using PrisaTia;
    using WellaRia;
    using QuaroTo;
    using ZenlaBex;
    using System;
    using System.Windows.Forms;
    using System.Data.SqlClient;

	public partial class frmInvoice : FormDPI
	{
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpPayments;
		private ctlPayments ctlPayments1;
		private System.Windows.Forms.Timer tmrNoInvoice;
		private System.Windows.Forms.Label lblCreatedL;
		private ctlInvoiceDue ctlInvoiceDue1;
		private System.Windows.Forms.LinkLabel lnkInvoicePremiums;
		private System.Windows.Forms.Label label7;
		private SelriVel.ctlSelectPerson ctlEmployeeID;
		private System.Windows.Forms.Label lblCreated;
		private ctlInvoiceDetail2 ctlDetail;
		private System.Windows.Forms.Label lblUpdated;
		private System.Windows.Forms.Label lblUpdatedL;
		private System.Windows.Forms.TabPage tpInvoice;
		private System.Windows.Forms.Button btnStatement;
		private System.Windows.Forms.Label label1;
		private SelriVel.ctlSelectInvoiceTemplate ctlTemplateID;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Global m_oGlobal;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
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
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmInvoice));
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpInvoice = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlTemplateID = new SelriVel.ctlSelectInvoiceTemplate();
            this.lblCreatedL = new System.Windows.Forms.Label();
            this.ctlInvoiceDue1 = new ObteMex.ctlInvoiceDue();
            this.lnkInvoicePremiums = new System.Windows.Forms.LinkLabel();
            this.label7 = new System.Windows.Forms.Label();
            this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
            this.lblCreated = new System.Windows.Forms.Label();
            this.ctlDetail = new ObteMex.ctlInvoiceDetail2();
            this.lblUpdated = new System.Windows.Forms.Label();
            this.lblUpdatedL = new System.Windows.Forms.Label();
            this.tpPayments = new System.Windows.Forms.TabPage();
            this.ctlPayments1 = new ObteMex.ctlPayments();
            this.tmrNoInvoice = new System.Windows.Forms.Timer(this.components);
            this.btnStatement = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tpInvoice.SuspendLayout();
            this.tpPayments.SuspendLayout();
            this.SuspendLayout();

            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPrint.Location = new System.Drawing.Point(8, 440);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(96, 24);
            this.btnPrint.TabIndex = 10;
            this.btnPrint.Text = "&Print Invoice";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnSave.Enabled = false;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSave.Location = new System.Drawing.Point(568, 440);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 14;
            this.btnSave.Text = "&Apply";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(672, 440);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "&Close";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom)));
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                       this.tpInvoice,
                                                                                       this.tpPayments});
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(760, 424);
            this.tabControl1.TabIndex = 39;
            this.tabControl1.Visible = false;
            // 
            // tpInvoice
            // 
            this.tpInvoice.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.label1,
                                                                                    this.ctlTemplateID,
                                                                                    this.lblCreatedL,
                                                                                    this.ctlInvoiceDue1,
                                                                                    this.lnkInvoicePremiums,
                                                                                    this.label7,
                                                                                    this.ctlEmployeeID,
                                                                                    this.lblCreated,
                                                                                    this.ctlDetail,
                                                                                    this.lblUpdated,
                                                                                    this.lblUpdatedL});
            this.tpInvoice.Location = new System.Drawing.Point(4, 22);
            this.tpInvoice.Name = "tpInvoice";
            this.tpInvoice.Size = new System.Drawing.Size(752, 398);
            this.tpInvoice.TabIndex = 0;
            this.tpInvoice.Text = "Invoice";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(328, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 24);
            this.label1.TabIndex = 20;
            this.label1.Text = "Template";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlTemplateID
            // 
            this.ctlTemplateID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTemplateID.Location = new System.Drawing.Point(392, 8);
            this.ctlTemplateID.MaxDropDownItems = 8;
            this.ctlTemplateID.Name = "ctlTemplateID";
            this.ctlTemplateID.Size = new System.Drawing.Size(178, 21);
            this.ctlTemplateID.TabIndex = 25;
            this.ctlTemplateID.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
            // 
            // lblCreatedL
            // 
            this.lblCreatedL.Location = new System.Drawing.Point(344, 32);
            this.lblCreatedL.Name = "lblCreatedL";
            this.lblCreatedL.Size = new System.Drawing.Size(48, 24);
            this.lblCreatedL.TabIndex = 22;
            this.lblCreatedL.Text = "Created:";
            this.lblCreatedL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlInvoiceDue1
            // 
            this.ctlInvoiceDue1.Due = new System.DateTime(2006, 10, 19, 10, 54, 4, 625);
            this.ctlInvoiceDue1.Location = new System.Drawing.Point(24, 32);
            this.ctlInvoiceDue1.Name = "ctlInvoiceDue1";
            this.ctlInvoiceDue1.Size = new System.Drawing.Size(296, 40);
            this.ctlInvoiceDue1.TabIndex = 15;
            this.ctlInvoiceDue1.Changed += new System.EventHandler(this.HandleDirty);
            // 
            // lnkInvoicePremiums
            // 
            this.lnkInvoicePremiums.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
            this.lnkInvoicePremiums.Location = new System.Drawing.Point(128, 80);
            this.lnkInvoicePremiums.Name = "lnkInvoicePremiums";
            this.lnkInvoicePremiums.Size = new System.Drawing.Size(224, 24);
            this.lnkInvoicePremiums.TabIndex = 38;
            this.lnkInvoicePremiums.TabStop = true;
            this.lnkInvoicePremiums.Text = "Click here to invoice current premiums.";
            this.lnkInvoicePremiums.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkInvoicePremiums.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkInvoicePremiums_LinkClicked);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 8);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(56, 20);
            this.label7.TabIndex = 10;
            this.label7.Text = "Employee";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlEmployeeID
            // 
            this.ctlEmployeeID.Location = new System.Drawing.Point(64, 8);
            this.ctlEmployeeID.Name = "ctlEmployeeID";
            this.ctlEmployeeID.Size = new System.Drawing.Size(208, 24);
            this.ctlEmployeeID.TabIndex = 12;
            this.ctlEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
            // 
            // lblCreated
            // 
            this.lblCreated.Location = new System.Drawing.Point(392, 32);
            this.lblCreated.Name = "lblCreated";
            this.lblCreated.Size = new System.Drawing.Size(208, 24);
            this.lblCreated.TabIndex = 25;
            this.lblCreated.Text = "10/18/2006 by ooooooookkkkkkkk";
            this.lblCreated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlDetail
            // 
            this.ctlDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right) 
                | System.Windows.Forms.AnchorStyles.Bottom)));
            this.ctlDetail.Location = new System.Drawing.Point(8, 88);
            this.ctlDetail.Name = "ctlDetail";
            this.ctlDetail.Size = new System.Drawing.Size(736, 304);
            this.ctlDetail.TabIndex = 30;
            this.ctlDetail.DirtyRaised += new System.EventHandler(this.HandleDirty);
            // 
            // lblUpdated
            // 
            this.lblUpdated.Location = new System.Drawing.Point(392, 56);
            this.lblUpdated.Name = "lblUpdated";
            this.lblUpdated.Size = new System.Drawing.Size(208, 24);
            this.lblUpdated.TabIndex = 24;
            this.lblUpdated.Text = "10/18/2006 by ooooooookkkkkkkk";
            this.lblUpdated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUpdatedL
            // 
            this.lblUpdatedL.Location = new System.Drawing.Point(336, 56);
            this.lblUpdatedL.Name = "lblUpdatedL";
            this.lblUpdatedL.Size = new System.Drawing.Size(56, 24);
            this.lblUpdatedL.TabIndex = 23;
            this.lblUpdatedL.Text = "Updated:";
            this.lblUpdatedL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tpPayments
            // 
            this.tpPayments.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                     this.ctlPayments1});
            this.tpPayments.Location = new System.Drawing.Point(4, 22);
            this.tpPayments.Name = "tpPayments";
            this.tpPayments.Size = new System.Drawing.Size(752, 366);
            this.tpPayments.TabIndex = 1;
            this.tpPayments.Text = "Payments";
            // 
            // ctlPayments1
            // 
            this.ctlPayments1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right) 
                | System.Windows.Forms.AnchorStyles.Bottom)));
            this.ctlPayments1.Location = new System.Drawing.Point(8, 8);
            this.ctlPayments1.Name = "ctlPayments1";
            this.ctlPayments1.SelectedIndex = -1;
            this.ctlPayments1.Size = new System.Drawing.Size(736, 352);
            this.ctlPayments1.TabIndex = 0;
            this.ctlPayments1.VisibleChanged += new System.EventHandler(this.ctlPayments1_VisibleChanged);
            // 
            // tmrNoInvoice
            // 
            this.tmrNoInvoice.Tick += new System.EventHandler(this.tmrNoInvoice_Tick);
            // 
            // btnStatement
            // 
            this.btnStatement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnStatement.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStatement.Location = new System.Drawing.Point(112, 440);
            this.btnStatement.Name = "btnStatement";
            this.btnStatement.Size = new System.Drawing.Size(96, 24);
            this.btnStatement.TabIndex = 11;
            this.btnStatement.Text = "&Statement...";
            this.btnStatement.Click += new System.EventHandler(this.btnStatement_Click);
            // 
            // frmInvoice
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(776, 470);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnStatement,
                                                                          this.tabControl1,
                                                                          this.btnCancel,
                                                                          this.btnSave,
                                                                          this.btnPrint});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(632, 344);
            this.Name = "frmInvoice";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Invoice";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmInvoice_Closing);
            this.Load += new System.EventHandler(this.frmInvoice_Load);
            this.tabControl1.ResumeLayout(false);
            this.tpInvoice.ResumeLayout(false);
            this.tpPayments.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
