/*
 * Lets the user place the check number, date, payee, address, amount, written amount and
 * itemization on a check template, with an ActiveReports preview. Init must run first: it keeps
 * the connection and settings, creates the CheckTemplateReport, copies each stored position into
 * both its spinner and the report, runs the report and shows its document. Each checkbox or
 * spinner handler then writes its value into that same report and re-runs it. Save copies every
 * control value back into the settings and writes them through UpdateCheckTemplate, and Print
 * prints the current document.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;


namespace ZenlaBex
{
	public class frmCheckReportViewer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.NumericUpDown nudDateX;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.Label lblLeft;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown nudDateY;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.NumericUpDown nudToY;
		private System.Windows.Forms.NumericUpDown nudToX;
		private System.Windows.Forms.CheckBox chkAddress;
		private System.Windows.Forms.NumericUpDown nudAddressY;
		private System.Windows.Forms.NumericUpDown nudAddressX;
		private System.Windows.Forms.NumericUpDown nudAmountY;
		private System.Windows.Forms.NumericUpDown nudAmountX;
		private System.Windows.Forms.NumericUpDown nudWrittenAmountY;
		private System.Windows.Forms.NumericUpDown nudWrittenAmountX;
		private System.Windows.Forms.NumericUpDown nudItemizationY;
		private System.Windows.Forms.NumericUpDown nudItemizationX;
		private System.Windows.Forms.NumericUpDown nudCheckNoX;
		private System.Windows.Forms.CheckBox chkCheckNo;
		private System.Windows.Forms.Label lblAmount;
		private System.Windows.Forms.Label lblWrittenAmount;
		private System.Windows.Forms.Label lblItemization;
		private DataDynamics.ActiveReports.Viewer.Viewer ReportViewer;

		/// <summary>
		/// Preview report shared by every handler. Init creates it, and the handlers use it without
		/// a null check.
		/// </summary>
		private CheckTemplateReport oReport;
		private System.Windows.Forms.NumericUpDown nudCheckNoY;
		private System.Windows.Forms.Label lblInch;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Settings passed to Init. Only btnSave_Click changes them, in memory first and then in
		/// the database.
		/// </summary>
		private WellaRia.CompanySettings m_oSetting;
		/// <summary>
		/// Held closed. btnSave_Click opens it only around the template update.
		/// </summary>
		private SqlConnection m_oConnection;
		
		private System.ComponentModel.Container components = null;

		public frmCheckReportViewer()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here. The report and connection are not
			// released by this form.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The decimal bit arrays give every X spinner a range of 0 to 7.5 and every Y spinner 0 to
		/// 10, both in steps of 0.05 and in inches. Each spinner's ValueChanged and Leave events
		/// share one handler. The check number and address spinners start disabled until their
		/// checkbox is ticked.
		/// </summary>
		private void InitializeComponent()
		{
			ReportViewer = new DataDynamics.ActiveReports.Viewer.Viewer();
			nudDateX = new System.Windows.Forms.NumericUpDown();
			lblDate = new System.Windows.Forms.Label();
			lblLeft = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			nudDateY = new System.Windows.Forms.NumericUpDown();
			lblTo = new System.Windows.Forms.Label();
			nudToY = new System.Windows.Forms.NumericUpDown();
			nudToX = new System.Windows.Forms.NumericUpDown();
			chkAddress = new System.Windows.Forms.CheckBox();
			nudAddressY = new System.Windows.Forms.NumericUpDown();
			nudAddressX = new System.Windows.Forms.NumericUpDown();
			nudAmountY = new System.Windows.Forms.NumericUpDown();
			nudAmountX = new System.Windows.Forms.NumericUpDown();
			nudWrittenAmountY = new System.Windows.Forms.NumericUpDown();
			nudWrittenAmountX = new System.Windows.Forms.NumericUpDown();
			nudItemizationY = new System.Windows.Forms.NumericUpDown();
			nudItemizationX = new System.Windows.Forms.NumericUpDown();
			nudCheckNoY = new System.Windows.Forms.NumericUpDown();
			nudCheckNoX = new System.Windows.Forms.NumericUpDown();
			chkCheckNo = new System.Windows.Forms.CheckBox();
			lblAmount = new System.Windows.Forms.Label();
			lblWrittenAmount = new System.Windows.Forms.Label();
			lblItemization = new System.Windows.Forms.Label();
			lblInch = new System.Windows.Forms.Label();
			btnSave = new System.Windows.Forms.Button();
			btnPrint = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudDateX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDateY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudToY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudToX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAddressY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAddressX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAmountY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAmountX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudWrittenAmountY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudWrittenAmountX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudItemizationY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudItemizationX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCheckNoY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCheckNoX)).BeginInit();
			this.SuspendLayout();
			// 
			// ReportViewer
			// 
			this.ReportViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ReportViewer.BackColor = System.Drawing.SystemColors.Control;
			this.ReportViewer.Location = new System.Drawing.Point(186, 6);
			this.ReportViewer.Name = "ReportViewer";
			this.ReportViewer.ReportViewer.CurrentPage = 0;
			this.ReportViewer.ReportViewer.MultiplePageCols = 3;
			this.ReportViewer.ReportViewer.MultiplePageRows = 2;
			this.ReportViewer.Size = new System.Drawing.Size(525, 538);
			this.ReportViewer.TabIndex = 0;
			this.ReportViewer.TableOfContents.Text = "Contents";
			this.ReportViewer.TableOfContents.Width = 141;
			this.ReportViewer.Toolbar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			// 
			// nudDateX
			// 
			this.nudDateX.DecimalPlaces = 2;
			this.nudDateX.Increment = new System.Decimal(new int[] {
																	   5,
																	   0,
																	   0,
																	   131072});
			this.nudDateX.Location = new System.Drawing.Point(96, 92);
			this.nudDateX.Maximum = new System.Decimal(new int[] {
																	 75,
																	 0,
																	 0,
																	 65536});
			this.nudDateX.Name = "nudDateX";
			this.nudDateX.Size = new System.Drawing.Size(39, 20);
			this.nudDateX.TabIndex = 1;
			this.nudDateX.ValueChanged += new System.EventHandler(this.nudDateX_ValueChanged);
			this.nudDateX.Leave += new System.EventHandler(this.nudDateX_ValueChanged);
			// 
			// lblDate
			// 
			this.lblDate.Location = new System.Drawing.Point(6, 92);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(84, 17);
			this.lblDate.TabIndex = 2;
			this.lblDate.Text = "Date";
			this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblLeft
			// 
			this.lblLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLeft.Location = new System.Drawing.Point(96, 37);
			this.lblLeft.Name = "lblLeft";
			this.lblLeft.Size = new System.Drawing.Size(39, 17);
			this.lblLeft.TabIndex = 3;
			this.lblLeft.Text = "Left";
			this.lblLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(141, 37);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(39, 17);
			this.label2.TabIndex = 5;
			this.label2.Text = "Top";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// nudDateY
			// 
			this.nudDateY.DecimalPlaces = 2;
			this.nudDateY.Increment = new System.Decimal(new int[] {
																	   5,
																	   0,
																	   0,
																	   131072});
			this.nudDateY.Location = new System.Drawing.Point(141, 92);
			this.nudDateY.Maximum = new System.Decimal(new int[] {
																	 10,
																	 0,
																	 0,
																	 0});
			this.nudDateY.Name = "nudDateY";
			this.nudDateY.Size = new System.Drawing.Size(39, 20);
			this.nudDateY.TabIndex = 4;
			this.nudDateY.ValueChanged += new System.EventHandler(this.nudDateY_ValueChanged);
			this.nudDateY.Leave += new System.EventHandler(this.nudDateY_ValueChanged);
			// 
			// lblTo
			// 
			this.lblTo.Location = new System.Drawing.Point(6, 122);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new System.Drawing.Size(84, 18);
			this.lblTo.TabIndex = 7;
			this.lblTo.Text = "To";
			this.lblTo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudToY
			// 
			this.nudToY.DecimalPlaces = 2;
			this.nudToY.Increment = new System.Decimal(new int[] {
																	 5,
																	 0,
																	 0,
																	 131072});
			this.nudToY.Location = new System.Drawing.Point(141, 122);
			this.nudToY.Maximum = new System.Decimal(new int[] {
																   10,
																   0,
																   0,
																   0});
			this.nudToY.Name = "nudToY";
			this.nudToY.Size = new System.Drawing.Size(39, 20);
			this.nudToY.TabIndex = 9;
			this.nudToY.ValueChanged += new System.EventHandler(this.nudToY_ValueChanged);
			this.nudToY.Leave += new System.EventHandler(this.nudToY_ValueChanged);
			// 
			// nudToX
			// 
			this.nudToX.DecimalPlaces = 2;
			this.nudToX.Increment = new System.Decimal(new int[] {
																	 5,
																	 0,
																	 0,
																	 131072});
			this.nudToX.Location = new System.Drawing.Point(96, 122);
			this.nudToX.Maximum = new System.Decimal(new int[] {
																   75,
																   0,
																   0,
																   65536});
			this.nudToX.Name = "nudToX";
			this.nudToX.Size = new System.Drawing.Size(39, 20);
			this.nudToX.TabIndex = 8;
			this.nudToX.ValueChanged += new System.EventHandler(this.nudToX_ValueChanged);
			this.nudToX.Leave += new System.EventHandler(this.nudToX_ValueChanged);
			// 
			// chkAddress
			// 
			this.chkAddress.Location = new System.Drawing.Point(28, 153);
			this.chkAddress.Name = "chkAddress";
			this.chkAddress.Size = new System.Drawing.Size(62, 18);
			this.chkAddress.TabIndex = 10;
			this.chkAddress.Text = "Address";
			this.chkAddress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkAddress.CheckedChanged += new System.EventHandler(this.chkAddress_CheckedChanged);
			// 
			// nudAddressY
			// 
			this.nudAddressY.DecimalPlaces = 2;
			this.nudAddressY.Enabled = false;
			this.nudAddressY.Increment = new System.Decimal(new int[] {
																		  5,
																		  0,
																		  0,
																		  131072});
			this.nudAddressY.Location = new System.Drawing.Point(141, 153);
			this.nudAddressY.Maximum = new System.Decimal(new int[] {
																		10,
																		0,
																		0,
																		0});
			this.nudAddressY.Name = "nudAddressY";
			this.nudAddressY.Size = new System.Drawing.Size(39, 20);
			this.nudAddressY.TabIndex = 12;
			this.nudAddressY.ValueChanged += new System.EventHandler(this.nudAddressY_ValueChanged);
			this.nudAddressY.Leave += new System.EventHandler(this.nudAddressY_ValueChanged);
			// 
			// nudAddressX
			// 
			this.nudAddressX.DecimalPlaces = 2;
			this.nudAddressX.Enabled = false;
			this.nudAddressX.Increment = new System.Decimal(new int[] {
																		  5,
																		  0,
																		  0,
																		  131072});
			this.nudAddressX.Location = new System.Drawing.Point(96, 153);
			this.nudAddressX.Maximum = new System.Decimal(new int[] {
																		75,
																		0,
																		0,
																		65536});
			this.nudAddressX.Name = "nudAddressX";
			this.nudAddressX.Size = new System.Drawing.Size(39, 20);
			this.nudAddressX.TabIndex = 11;
			this.nudAddressX.ValueChanged += new System.EventHandler(this.nudAddressX_ValueChanged);
			this.nudAddressX.Leave += new System.EventHandler(this.nudAddressX_ValueChanged);
			// 
			// nudAmountY
			// 
			this.nudAmountY.DecimalPlaces = 2;
			this.nudAmountY.Increment = new System.Decimal(new int[] {
																		 5,
																		 0,
																		 0,
																		 131072});
			this.nudAmountY.Location = new System.Drawing.Point(141, 183);
			this.nudAmountY.Maximum = new System.Decimal(new int[] {
																	   10,
																	   0,
																	   0,
																	   0});
			this.nudAmountY.Name = "nudAmountY";
			this.nudAmountY.Size = new System.Drawing.Size(39, 20);
			this.nudAmountY.TabIndex = 16;
			this.nudAmountY.ValueChanged += new System.EventHandler(this.nudAmountY_ValueChanged);
			this.nudAmountY.Leave += new System.EventHandler(this.nudAmountY_ValueChanged);
			// 
			// nudAmountX
			// 
			this.nudAmountX.DecimalPlaces = 2;
			this.nudAmountX.Increment = new System.Decimal(new int[] {
																		 5,
																		 0,
																		 0,
																		 131072});
			this.nudAmountX.Location = new System.Drawing.Point(96, 183);
			this.nudAmountX.Maximum = new System.Decimal(new int[] {
																	   75,
																	   0,
																	   0,
																	   65536});
			this.nudAmountX.Name = "nudAmountX";
			this.nudAmountX.Size = new System.Drawing.Size(39, 20);
			this.nudAmountX.TabIndex = 15;
			this.nudAmountX.ValueChanged += new System.EventHandler(this.nudAmountX_ValueChanged);
			this.nudAmountX.Leave += new System.EventHandler(this.nudAmountX_ValueChanged);
			// 
			// nudWrittenAmountY
			// 
			this.nudWrittenAmountY.DecimalPlaces = 2;
			this.nudWrittenAmountY.Increment = new System.Decimal(new int[] {
																				5,
																				0,
																				0,
																				131072});
			this.nudWrittenAmountY.Location = new System.Drawing.Point(141, 214);
			this.nudWrittenAmountY.Maximum = new System.Decimal(new int[] {
																			  10,
																			  0,
																			  0,
																			  0});
			this.nudWrittenAmountY.Name = "nudWrittenAmountY";
			this.nudWrittenAmountY.Size = new System.Drawing.Size(39, 20);
			this.nudWrittenAmountY.TabIndex = 18;
			this.nudWrittenAmountY.ValueChanged += new System.EventHandler(this.nudWrittenAmountY_ValueChanged);
			this.nudWrittenAmountY.Leave += new System.EventHandler(this.nudWrittenAmountY_ValueChanged);
			// 
			// nudWrittenAmountX
			// 
			this.nudWrittenAmountX.DecimalPlaces = 2;
			this.nudWrittenAmountX.Increment = new System.Decimal(new int[] {
																				5,
																				0,
																				0,
																				131072});
			this.nudWrittenAmountX.Location = new System.Drawing.Point(96, 214);
			this.nudWrittenAmountX.Maximum = new System.Decimal(new int[] {
																			  75,
																			  0,
																			  0,
																			  65536});
			this.nudWrittenAmountX.Name = "nudWrittenAmountX";
			this.nudWrittenAmountX.Size = new System.Drawing.Size(39, 20);
			this.nudWrittenAmountX.TabIndex = 17;
			this.nudWrittenAmountX.ValueChanged += new System.EventHandler(this.nudWrittenAmountX_ValueChanged);
			this.nudWrittenAmountX.Leave += new System.EventHandler(this.nudWrittenAmountX_ValueChanged);
			// 
			// nudItemizationY
			// 
			this.nudItemizationY.DecimalPlaces = 2;
			this.nudItemizationY.Increment = new System.Decimal(new int[] {
																			  5,
																			  0,
																			  0,
																			  131072});
			this.nudItemizationY.Location = new System.Drawing.Point(141, 245);
			this.nudItemizationY.Maximum = new System.Decimal(new int[] {
																			10,
																			0,
																			0,
																			0});
			this.nudItemizationY.Name = "nudItemizationY";
			this.nudItemizationY.Size = new System.Drawing.Size(39, 20);
			this.nudItemizationY.TabIndex = 20;
			this.nudItemizationY.ValueChanged += new System.EventHandler(this.nudItemizationY_ValueChanged);
			this.nudItemizationY.Leave += new System.EventHandler(this.nudItemizationY_ValueChanged);
			// 
			// nudItemizationX
			// 
			this.nudItemizationX.DecimalPlaces = 2;
			this.nudItemizationX.Increment = new System.Decimal(new int[] {
																			  5,
																			  0,
																			  0,
																			  131072});
			this.nudItemizationX.Location = new System.Drawing.Point(96, 245);
			this.nudItemizationX.Maximum = new System.Decimal(new int[] {
																			75,
																			0,
																			0,
																			65536});
			this.nudItemizationX.Name = "nudItemizationX";
			this.nudItemizationX.Size = new System.Drawing.Size(39, 20);
			this.nudItemizationX.TabIndex = 19;
			this.nudItemizationX.ValueChanged += new System.EventHandler(this.nudItemizationX_ValueChanged);
			this.nudItemizationX.Leave += new System.EventHandler(this.nudItemizationX_ValueChanged);
			// 
			// nudCheckNoY
			// 
			this.nudCheckNoY.DecimalPlaces = 2;
			this.nudCheckNoY.Enabled = false;
			this.nudCheckNoY.Increment = new System.Decimal(new int[] {
																		  5,
																		  0,
																		  0,
																		  131072});
			this.nudCheckNoY.Location = new System.Drawing.Point(141, 61);
			this.nudCheckNoY.Maximum = new System.Decimal(new int[] {
																		10,
																		0,
																		0,
																		0});
			this.nudCheckNoY.Name = "nudCheckNoY";
			this.nudCheckNoY.Size = new System.Drawing.Size(39, 20);
			this.nudCheckNoY.TabIndex = 23;
			this.nudCheckNoY.ValueChanged += new System.EventHandler(this.nudCheckNoY_ValueChanged);
			this.nudCheckNoY.Leave += new System.EventHandler(this.nudCheckNoY_ValueChanged);
			// 
			// nudCheckNoX
			// 
			this.nudCheckNoX.DecimalPlaces = 2;
			this.nudCheckNoX.Enabled = false;
			this.nudCheckNoX.Increment = new System.Decimal(new int[] {
																		  5,
																		  0,
																		  0,
																		  131072});
			this.nudCheckNoX.Location = new System.Drawing.Point(96, 61);
			this.nudCheckNoX.Maximum = new System.Decimal(new int[] {
																		75,
																		0,
																		0,
																		65536});
			this.nudCheckNoX.Name = "nudCheckNoX";
			this.nudCheckNoX.Size = new System.Drawing.Size(39, 20);
			this.nudCheckNoX.TabIndex = 22;
			this.nudCheckNoX.ValueChanged += new System.EventHandler(this.nudCheckNoX_ValueChanged);
			this.nudCheckNoX.Leave += new System.EventHandler(this.nudCheckNoX_ValueChanged);
			// 
			// chkCheckNo
			// 
			this.chkCheckNo.Location = new System.Drawing.Point(28, 61);
			this.chkCheckNo.Name = "chkCheckNo";
			this.chkCheckNo.Size = new System.Drawing.Size(62, 18);
			this.chkCheckNo.TabIndex = 21;
			this.chkCheckNo.Text = "Check #";
			this.chkCheckNo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkCheckNo.CheckedChanged += new System.EventHandler(this.chkCheckNo_CheckedChanged);
			// 
			// lblAmount
			// 
			this.lblAmount.Location = new System.Drawing.Point(6, 183);
			this.lblAmount.Name = "lblAmount";
			this.lblAmount.Size = new System.Drawing.Size(84, 18);
			this.lblAmount.TabIndex = 24;
			this.lblAmount.Text = "Amount";
			this.lblAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblWrittenAmount
			// 
			this.lblWrittenAmount.Location = new System.Drawing.Point(6, 214);
			this.lblWrittenAmount.Name = "lblWrittenAmount";
			this.lblWrittenAmount.Size = new System.Drawing.Size(84, 18);
			this.lblWrittenAmount.TabIndex = 25;
			this.lblWrittenAmount.Text = "Written Amount";
			this.lblWrittenAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblItemization
			// 
			this.lblItemization.Location = new System.Drawing.Point(6, 245);
			this.lblItemization.Name = "lblItemization";
			this.lblItemization.Size = new System.Drawing.Size(84, 17);
			this.lblItemization.TabIndex = 26;
			this.lblItemization.Text = "Itemization";
			this.lblItemization.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblInch
			// 
			this.lblInch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblInch.Location = new System.Drawing.Point(96, 18);
			this.lblInch.Name = "lblInch";
			this.lblInch.Size = new System.Drawing.Size(79, 18);
			this.lblInch.TabIndex = 27;
			this.lblInch.Text = "(inch)";
			this.lblInch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnSave
			// 
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Location = new System.Drawing.Point(51, 360);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 28;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.Location = new System.Drawing.Point(51, 330);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(96, 24);
			this.btnPrint.TabIndex = 29;
			this.btnPrint.Text = "Print";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(51, 392);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 30;
			this.btnCancel.Text = "Cancel";
			// 
			// frmCheckReportViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(714, 549);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnPrint,
																		  this.btnSave,
																		  this.lblInch,
																		  this.lblItemization,
																		  this.lblWrittenAmount,
																		  this.lblAmount,
																		  this.nudCheckNoY,
																		  this.nudCheckNoX,
																		  this.chkCheckNo,
																		  this.nudItemizationY,
																		  this.nudItemizationX,
																		  this.nudWrittenAmountY,
																		  this.nudWrittenAmountX,
																		  this.nudAmountY,
																		  this.nudAmountX,
																		  this.nudAddressY,
																		  this.nudAddressX,
																		  this.chkAddress,
																		  this.nudToY,
																		  this.nudToX,
																		  this.lblTo,
																		  this.label2,
																		  this.nudDateY,
																		  this.lblLeft,
																		  this.lblDate,
																		  this.nudDateX,
																		  this.ReportViewer});
			this.Name = "frmCheckReportViewer";
			this.ShowInTaskbar = false;
			this.Text = "Check Template Viewer";
			((System.ComponentModel.ISupportInitialize)(this.nudDateX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDateY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudToY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudToX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAddressY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAddressX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAmountY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAmountX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudWrittenAmountY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudWrittenAmountX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudItemizationY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudItemizationX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCheckNoY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCheckNoX)).EndInit();
			this.ResumeLayout(false);

		}

		
		/// <summary>
		/// Call before showing the form. The controls' handlers reach oReport, so it must exist
		/// before any control value is set.
		/// </summary>
		public void Init(SqlConnection oConnection, WellaRia.CompanySettings oSetting)
		{
			m_oConnection=oConnection;
			m_oSetting=oSetting;

			// Created before any control is assigned, because each assignment below can raise a
			// handler that runs this report.
			oReport = new CheckTemplateReport();

			// A change to Checked raises chkCheckNo_CheckedChanged. That enables or disables the
			// spinners and re-runs the report.
			chkCheckNo.Checked = oSetting.CheckNoVisible;
			// Setting Value throws if the stored setting lies outside the spinner's range, for
			// example an X of 8.0 against the 7.5 maximum. A changed value also raises
			// ValueChanged.
			nudCheckNoX.Value = oSetting.CheckNoX;
			oReport.txtCheckNoX = oSetting.CheckNoX;
			nudCheckNoY.Value = oSetting.CheckNoY;
			oReport.txtCheckNoY = oSetting.CheckNoY;

			nudDateX.Value = oSetting.DateX;
			oReport.txtDateX = oSetting.DateX;

			nudDateY.Value = oSetting.DateY;
			oReport.txtDateY = oSetting.DateY;

			nudToX.Value = oSetting.ToX;
			oReport.txtToX = oSetting.ToX;

			nudToY.Value = oSetting.ToY;
			oReport.txtToY = oSetting.ToY;

			chkAddress.Checked = oSetting.AddressVisible;

			nudAddressX.Value = oSetting.AddressX;
			oReport.txtAddressX = oSetting.AddressX;

			nudAddressY.Value = oSetting.AddressY;
			oReport.txtAddressY = oSetting.AddressY;

			nudAmountX.Value = oSetting.AmountX;
			oReport.txtAmountX = oSetting.AmountX;

			nudAmountY.Value = oSetting.AmountY;
			oReport.txtAmountY = oSetting.AmountY;

			nudWrittenAmountX.Value = oSetting.WrittenAmountX;
			oReport.txtWrittenAmountX = oSetting.WrittenAmountX;

			nudWrittenAmountY.Value = oSetting.WrittenAmountY;
			oReport.txtWrittenAmountY = oSetting.WrittenAmountY;

			nudItemizationX.Value = oSetting.ItemizationX;
			oReport.txtItemizationX = oSetting.ItemizationX;

			nudItemizationY.Value = oSetting.ItemizationY;
			oReport.txtItemizationY = oSetting.ItemizationY;

			// Generates the pages once with all positions applied. Later handler calls re-run this
			// same report object.
			oReport.Run();
			// Preview opens at 75% zoom.
			this.ReportViewer.ReportViewer.Zoom = 0.75f;
			this.ReportViewer.Document = oReport.Document;
		}

		/// <summary>
		/// Ties the spinners' enabled state and the field's visibility in the report to the
		/// checkbox.
		/// </summary>
		private void chkCheckNo_CheckedChanged(object sender, System.EventArgs e)
		{
			nudCheckNoX.Enabled=chkCheckNo.Checked;
			nudCheckNoY.Enabled=chkCheckNo.Checked;

			oReport.txtCheckNoVisible=chkCheckNo.Checked;
			oReport.Run();
		}

		/// <summary>
		/// Every spinner handler follows this pattern: copy the value into the report, then re-run
		/// it. Leave also calls these handlers, so leaving a field re-runs the report even when
		/// nothing changed.
		/// </summary>
		private void nudCheckNoX_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtCheckNoX=nudCheckNoX.Value;
			oReport.Run();
		}

		private void nudCheckNoY_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtCheckNoY=nudCheckNoY.Value;
			oReport.Run();
		}

		private void nudDateX_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtDateX=nudDateX.Value;
			oReport.Run();
		}

		private void nudDateY_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtDateY=nudDateY.Value;
			oReport.Run();
		}

		private void nudToX_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtToX=nudToX.Value;
			oReport.Run();
		}

		private void nudToY_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtToY=nudToY.Value;
			oReport.Run();
		}

		/// <summary>
		/// Same rule as the check number toggle, applied to the address spinners and the address
		/// field.
		/// </summary>
		private void chkAddress_CheckedChanged(object sender, System.EventArgs e)
		{
			nudAddressX.Enabled=chkAddress.Checked;
			nudAddressY.Enabled=chkAddress.Checked;
			oReport.txtAddressVisible=chkAddress.Checked;
			oReport.Run();
		}

		private void nudAddressX_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtAddressX=nudAddressX.Value;
			oReport.Run();
		}

		private void nudAddressY_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtAddressY=nudAddressY.Value;
			oReport.Run();
		}

		private void nudAmountX_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtAmountX=nudAmountX.Value;
			oReport.Run();
		}

		private void nudAmountY_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtAmountY=nudAmountY.Value;
			oReport.Run();
		}

		private void nudWrittenAmountX_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtWrittenAmountX=nudWrittenAmountX.Value;
			oReport.Run();
		}

		private void nudWrittenAmountY_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtWrittenAmountY=nudWrittenAmountY.Value;
			oReport.Run();
		}

		private void nudItemizationX_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtItemizationX=nudItemizationX.Value;
			oReport.Run();
		}

		private void nudItemizationY_ValueChanged(object sender, System.EventArgs e)
		{
			oReport.txtItemizationY=nudItemizationY.Value;
			oReport.Run();
		}

		/// <summary>
		/// Prints whatever the report produced on its last Run.
		/// </summary>
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			oReport.Document.Print(true, true);
		}

		/// <summary>
		/// btnSave has DialogResult OK, so a modal form closes after this handler returns. Values
		/// in disabled spinners are still saved.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			m_oSetting.CheckNoVisible=chkCheckNo.Checked;
			m_oSetting.CheckNoX=nudCheckNoX.Value;
			m_oSetting.CheckNoY=nudCheckNoY.Value;
			m_oSetting.DateX=nudDateX.Value;
			m_oSetting.DateY=nudDateY.Value;
			m_oSetting.ToX=nudToX.Value;
			m_oSetting.ToY=nudToY.Value;
			m_oSetting.AddressVisible=chkAddress.Checked;
			m_oSetting.AddressX=nudAddressX.Value;
			m_oSetting.AddressY=nudAddressY.Value;
			m_oSetting.AmountX=nudAmountX.Value;
			m_oSetting.AmountY=nudAmountY.Value;
			m_oSetting.WrittenAmountX=nudWrittenAmountX.Value;
			m_oSetting.WrittenAmountY=nudWrittenAmountY.Value;
			m_oSetting.ItemizationX=nudItemizationX.Value;
			m_oSetting.ItemizationY=nudItemizationY.Value;
			
			// Opened just for this update and closed right after it.
			m_oConnection.Open();
			WellaRia.Company.UpdateCheckTemplate(m_oConnection, m_oSetting);
			m_oConnection.Close();
		}
		
	}
}
