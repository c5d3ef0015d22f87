/*
 * Edits one leave-credit entry as a user control: a leave type, a signed hour amount shown as a
 * magnitude box plus an Earned/Used combo, an effective date, an optional PPE date and an optional
 * note. Init loads the leave types over a short-lived connection, hides the PPE and note panels as
 * needed and records the height the host should allow. User edits in the child controls reach the
 * one shared handler and are raised again as ValueChanged. The property setters detach that
 * handler while they write, so values set in code are not reported as changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using QuaroTo;
using WelleFen;
using PrisaTia;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for ctlLeaveEarned.
	/// </summary>
	public class ctlLeaveEarned : System.Windows.Forms.UserControl
	{
		#region v-stuido mess
		private System.Windows.Forms.ComboBox cboEarnedUsed;
		private System.Windows.Forms.NumericUpDown nudCredit;
		private System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.TextBox txtNote;
		protected System.Windows.Forms.Label lblDeparting;
		protected SelriVel.ctlSelectLeaveType ctlTypeID;
		protected System.Windows.Forms.DateTimePicker dtpDeparting;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.DateTimePicker dtpPPE;
		private System.Windows.Forms.Panel pnlNote;
		private System.Windows.Forms.Panel pnlEffective;
		private System.Windows.Forms.Panel pnlPPE;
		private System.ComponentModel.Container components = null;
		#endregion
		#region private members
		/// <summary>
		/// Single delegate for RaiseValueChanged that the setters remove and re-add around their
		/// writes.
		/// </summary>
		EventHandler m_oHandler;

		/// <summary>
		/// Stays 0 until Init runs.
		/// </summary>
		private int m_iPreferredHeight = 0;
		#endregion

		public ctlLeaveEarned()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// handler
			m_oHandler = new EventHandler(RaiseValueChanged);

			// set min and max
			nudCredit.Maximum = WelleFen.NullableDate.MaxHours;
			// The bound is symmetric, but the sign lives in the Earned/Used combo, so the box
			// normally holds a non-negative number.
			nudCredit.Minimum = -WelleFen.NullableDate.MaxHours;
			// Starts on Earned; the Credit assignment below sets it again from the sign of 0.
			cboEarnedUsed.SelectedIndex = 0;

			// Assigned through the properties so the start-up values raise no ValueChanged.
			this.Departing = DateTime.Today;
			// Besides setting the start values, these setter calls are what first attach
			// m_oHandler to the two pickers, the credit box and the note box, since
			// InitializeComponent wires only the type and Earned/Used combos; without them, edits
			// in those controls would raise nothing.
			this.PPE = DateTime.Today;
			this.Credit = 0;
			this.Note = "";
		}

		public int PreferredHeight
		{
			get{return m_iPreferredHeight;}
		}

		public event System.EventHandler ValueChanged;

		/// <summary>
		/// The child control that changed is passed on as sender, not this control.
		/// </summary>
		private void RaiseValueChanged(object sender, System.EventArgs e)
		{
			if(ValueChanged != null)
				ValueChanged(sender, e);
		}

		/// <summary>
		/// PreferredHeight counts only the panels left visible: effective always, PPE only when the
		/// company flag is set, note only when requested.
		/// </summary>
		public void Init(QuaroTo.Global global, NullableInt typeID, bool showNote)
		{
			using(SqlConnection connection = global.OpenConnection())
			{
				// The connection is closed as soon as the type list is loaded.
				ctlTypeID.Requery(connection, typeID);
			}

			// Bit test of the company flags for the PPE option.
			bool useppe = (global.Flags & WellaRia.CompanyFlagEnum.LeavePPE) != 0;

			// With the designer heights of 72, 24 and 88, PPE on and note off gives 72 + 24 = 96,
			// and both on gives 184, the control's designed height.
			m_iPreferredHeight = pnlEffective.Height;
			
			if(useppe)
				m_iPreferredHeight += pnlPPE.Height;
			else
				pnlPPE.Visible = false;

			if(showNote)
				m_iPreferredHeight += pnlNote.Height;
			else
				pnlNote.Visible = false;
		}

		#region public properties
		[ReadOnly(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TypeID
		{
			get{return this.ctlTypeID.TypeID;}
			set{this.ctlTypeID.TypeID = value;}
		}

		[ReadOnly(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime Departing
		{
			get{return this.dtpDeparting.Value;}
			set
			{
				// Removed before the write and re-added after it, so the picker's own ValueChanged
				// from this write is not forwarded.
				this.dtpDeparting.ValueChanged -= m_oHandler;
				this.dtpDeparting.Value = value;
				this.dtpDeparting.ValueChanged += m_oHandler;
			}
		}

		[ReadOnly(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime PPE
		{
			get{return this.dtpPPE.Value;}
			set
			{
				this.dtpPPE.ValueChanged -= m_oHandler;
				this.dtpPPE.Value = value;
				this.dtpPPE.ValueChanged += m_oHandler;
			}
		}

		[ReadOnly(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public decimal Credit
		{
			get
			{
				decimal dec;
                // Index 0 is Earned and index 1 is Used; Used turns the shown amount into a
                // negative credit, for example 8.00 Used gives -8.00.
                if (cboEarnedUsed.SelectedIndex == 0)
					dec = ctlAxNUD.ValueShown(nudCredit);
				else
					dec = -ctlAxNUD.ValueShown(nudCredit);
				return dec;
			}
			set
			{
				// Both ValueChanged and TextChanged are detached, since either could fire while
				// the value and combo are being set in code.
				nudCredit.ValueChanged -= m_oHandler;
				nudCredit.TextChanged -= m_oHandler;

				decimal dec = value;
				// The sign moves into the combo and the box gets the magnitude. Out of range
				// values are clamped to the box limits, not rejected.
				if(dec < 0)
				{
					// For example, -3.25 selects Used and stores 3.25 in the box.
					cboEarnedUsed.SelectedIndex = 1;
					dec = -dec;
				}
				else
					cboEarnedUsed.SelectedIndex = 0;

				nudCredit.Value = MathUtilities.Bound(nudCredit.Minimum, dec, nudCredit.Maximum);

				nudCredit.ValueChanged += m_oHandler;
				nudCredit.TextChanged += m_oHandler;
			}
		}

		[ReadOnly(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Note
		{
			get{return this.txtNote.Text;}
			set
			{
				// Detaching the handler keeps a value set in code from reporting as a user edit.
				txtNote.TextChanged -= m_oHandler;
				txtNote.Text = value;
				txtNote.TextChanged += m_oHandler;
			}
		}
		#endregion

		#region clean up

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null and this call is
				// skipped.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Base disposal releases the child controls added to Controls.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cboEarnedUsed = new System.Windows.Forms.ComboBox();
			this.nudCredit = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.lblDeparting = new System.Windows.Forms.Label();
			this.ctlTypeID = new SelriVel.ctlSelectLeaveType();
			this.dtpDeparting = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.dtpPPE = new System.Windows.Forms.DateTimePicker();
			this.pnlEffective = new System.Windows.Forms.Panel();
			this.pnlPPE = new System.Windows.Forms.Panel();
			this.pnlNote = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.nudCredit)).BeginInit();
			this.pnlEffective.SuspendLayout();
			this.pnlPPE.SuspendLayout();
			this.pnlNote.SuspendLayout();
			this.SuspendLayout();
			// 
			// cboEarnedUsed
			// 
			this.cboEarnedUsed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboEarnedUsed.Items.AddRange(new Object[] {
															   "Earned",
															   "Used"});
			this.cboEarnedUsed.Location = new System.Drawing.Point(184, 24);
			this.cboEarnedUsed.Name = "cboEarnedUsed";
			this.cboEarnedUsed.Size = new System.Drawing.Size(76, 21);
			this.cboEarnedUsed.TabIndex = 120;
			this.cboEarnedUsed.SelectionChangeCommitted += new System.EventHandler(this.RaiseValueChanged);
			// 
			// nudCredit
			// 
			this.nudCredit.DecimalPlaces = 2;
			this.nudCredit.Location = new System.Drawing.Point(80, 24);
			this.nudCredit.Maximum = new System.Decimal(new int[] {
																	  59652323,
																	  0,
																	  0,
																	  131072});
			this.nudCredit.Minimum = new System.Decimal(new int[] {
																	  59652323,
																	  0,
																	  0,
																	  -2147352576});
			this.nudCredit.Name = "nudCredit";
			this.nudCredit.Size = new System.Drawing.Size(96, 20);
			this.nudCredit.TabIndex = 119;
			this.nudCredit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 20);
			this.label3.TabIndex = 118;
			this.label3.Text = "Credit Hours";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(264, 16);
			this.label2.TabIndex = 123;
			this.label2.Text = "Note";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtNote
			// 
			this.txtNote.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtNote.Location = new System.Drawing.Point(0, 16);
			this.txtNote.MaxLength = 4000;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(264, 72);
			this.txtNote.TabIndex = 124;
			this.txtNote.Text = "";
			// 
			// lblDeparting
			// 
			this.lblDeparting.Location = new System.Drawing.Point(8, 48);
			this.lblDeparting.Name = "lblDeparting";
			this.lblDeparting.Size = new System.Drawing.Size(72, 21);
			this.lblDeparting.TabIndex = 121;
			this.lblDeparting.Text = "Effective";
			this.lblDeparting.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.Location = new System.Drawing.Point(80, 0);
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(180, 21);
			this.ctlTypeID.TabIndex = 117;
			this.ctlTypeID.SelectionChangeCommitted += new System.EventHandler(this.RaiseValueChanged);
			// 
			// dtpDeparting
			// 
			this.dtpDeparting.CustomFormat = "M/d/yy";
			this.dtpDeparting.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDeparting.Location = new System.Drawing.Point(80, 48);
			this.dtpDeparting.Name = "dtpDeparting";
			this.dtpDeparting.Size = new System.Drawing.Size(96, 20);
			this.dtpDeparting.TabIndex = 122;
			this.dtpDeparting.Value = new System.DateTime(2003, 12, 9, 0, 0, 0, 0);
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 21);
			this.label1.TabIndex = 116;
			this.label1.Text = "Type of Leave";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 21);
			this.label4.TabIndex = 125;
			this.label4.Text = "PPE";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtpPPE
			// 
			this.dtpPPE.CustomFormat = "M/d/yy";
			this.dtpPPE.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpPPE.Location = new System.Drawing.Point(80, 0);
			this.dtpPPE.Name = "dtpPPE";
			this.dtpPPE.Size = new System.Drawing.Size(96, 20);
			this.dtpPPE.TabIndex = 126;
			this.dtpPPE.Value = new System.DateTime(2003, 12, 9, 0, 0, 0, 0);
			// 
			// pnlEffective
			// 
			this.pnlEffective.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.cboEarnedUsed,
																					   this.ctlTypeID,
																					   this.label1,
																					   this.dtpDeparting,
																					   this.lblDeparting,
																					   this.label3,
																					   this.nudCredit});
			this.pnlEffective.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlEffective.Name = "pnlEffective";
			this.pnlEffective.Size = new System.Drawing.Size(264, 72);
			this.pnlEffective.TabIndex = 10;
			// 
			// pnlPPE
			// 
			this.pnlPPE.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label4,
																				 this.dtpPPE});
			this.pnlPPE.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlPPE.Location = new System.Drawing.Point(0, 72);
			this.pnlPPE.Name = "pnlPPE";
			this.pnlPPE.Size = new System.Drawing.Size(264, 24);
			this.pnlPPE.TabIndex = 20;
			// 
			// pnlNote
			// 
			this.pnlNote.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.txtNote,
																				  this.label2});
			this.pnlNote.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlNote.Location = new System.Drawing.Point(0, 96);
			this.pnlNote.Name = "pnlNote";
			this.pnlNote.Size = new System.Drawing.Size(264, 88);
			this.pnlNote.TabIndex = 30;
			// 
			// ctlLeaveEarned
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlNote,
																		  this.pnlPPE,
																		  this.pnlEffective});
			this.Name = "ctlLeaveEarned";
			this.Size = new System.Drawing.Size(264, 184);
			((System.ComponentModel.ISupportInitialize)(this.nudCredit)).EndInit();
			this.pnlEffective.ResumeLayout(false);
			this.pnlPPE.ResumeLayout(false);
			this.pnlNote.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#endregion
	}
}
