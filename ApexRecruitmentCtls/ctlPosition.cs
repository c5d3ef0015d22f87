/*
 * Edits one job position record in a Windows Forms panel: title, status, category, pay grade, FTE,
 * active flag, note and an optional pay range with its period, and shows that range annualized.
 * The host calls InitWithOpenConnection to fill the three selection boxes, then loads values
 * through the properties, whose setters keep code assignments from counting as edits. User edits
 * reach MaybeRaiseDirty, which sets the shared Dirty flag and raises DirtyRaised once. Pay-range
 * edits also go through UpdateAnnualize to refresh the annualized text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ApexRecruitmentCtls 
{
	/// <summary>
	/// Summary description for ctlPosition.
	/// </summary>
	public class ctlPosition : System.Windows.Forms.UserControl
	{
		#region Dirty handling.

		/// <summary>
		/// The handler runs at most once per clean period. MaybeRaiseDirty clears nothing, so the
		/// host must set Dirty back to false after saving or loading to hear the next change.
		/// </summary>
		private System.EventHandler m_oDirtyRaisedHandler;
		/// <summary>
		/// Subscribers are kept in m_oDirtyRaisedHandler, which MaybeRaiseDirty invokes directly
		/// rather than through the event.
		/// </summary>
		public event System.EventHandler DirtyRaised 
		{
			add 
			{
				m_oDirtyRaisedHandler += value;
				}
			remove 
			{
				m_oDirtyRaisedHandler -= value;
			}
		}
		/// <summary>
		/// Built once in the constructor, so each setter can remove and re-add the same delegate.
		/// The annualize variant serves the two pay bounds, which also feed the annualized text.
		/// </summary>
		private EventHandler m_oDirtyHandler;
		private EventHandler m_oDirtyAnnualizeHandler;
		/// <summary>
		/// MaybeRaiseDirty sets this to true and InitWithOpenConnection clears it. It is a public
		/// field, so the host reads and resets it directly, with no event on reset.
		/// </summary>
		public bool Dirty = false;
		
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		private SelriVel.ctlSelectCategory ctlCategoryID;
		private SelriVel.ctlSelectPositionStatus ctlStatusID;
		private System.Windows.Forms.Label lblStatusID;
		protected System.Windows.Forms.Label lblNote;
		protected System.Windows.Forms.TextBox txtPayGrade;
		protected System.Windows.Forms.Label lblPayGrade;
		private System.Windows.Forms.NumericUpDown nudFTE;
		protected System.Windows.Forms.Label lblFTE;
		private System.Windows.Forms.TextBox txtNote;
		protected System.Windows.Forms.Label lblTitle;
		protected System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.NumericUpDown nudPayRangeMinimum;
		protected System.Windows.Forms.Label lblPayRangeMinimum;
		protected System.Windows.Forms.NumericUpDown nudPayRangeMaximum;
		private System.Windows.Forms.Label lblPayRangePeriodID;
		private SelriVel.ctlSelectPeriod ctlPayRangePeriodID;
		protected System.Windows.Forms.Label label1;

		/// <summary>
		/// Outside the designer, only UpdateAnnualize writes this label, with either a "min to max"
		/// annualized range or "Not Specified".
		/// </summary>
		private System.Windows.Forms.Label lblAnnualized;
		private System.Windows.Forms.CheckBox chkSpecifyPayRange;
		private System.Windows.Forms.Button btnPaySteps;
		private System.Windows.Forms.CheckBox chActive;
		protected System.Windows.Forms.TextBox txtJobTitle;
		private System.Windows.Forms.Label lblAnnual;

		public ctlPosition()
		{
			InitializeComponent();

			// A setter's -= with these also removes an equal handler that the designer attached,
			// for example MaybeRaiseDirty on nudFTE.TextChanged.
			m_oDirtyHandler = new EventHandler(MaybeRaiseDirty);
			m_oDirtyAnnualizeHandler = new EventHandler(HandleDirtyAndAnnualize);
			
		}

		/// <summary>
		/// Expects an already open connection, which is passed to each selection box's Requery.
		/// </summary>
		public void InitWithOpenConnection(System.Data.SqlClient.SqlConnection openConnection, string currencyFormat)
		{
			ctlStatusID.Requery(openConnection);
			ctlPayRangePeriodID.Requery(openConnection);
			ctlCategoryID.Requery(openConnection);

			// Requerying the selection boxes may change their contents, so the panel starts clean
			// only after all three have loaded.
			this.Dirty=false;

			// The "$" placeholder in the label text is replaced in place. A second call finds no
			// "$" and leaves the first currency text unchanged.
			this.lblPayRangeMinimum.Text = this.lblPayRangeMinimum.Text.Replace("$",  currencyFormat);
			this.lblAnnual.Text = this.lblAnnual.Text.Replace("$", currencyFormat);
		}
			
		#region Exposed Properties

		public string JobTitle 
		{
			get {return txtJobTitle.Text;}
			// The handler is detached so that loading a value from code does not mark the panel
			// dirty. Title edits raise Dirty only after this setter has run once, because the
			// designer never attaches a handler to txtJobTitle.
			set 
			{
				txtJobTitle.TextChanged-=m_oDirtyHandler;
				txtJobTitle.Text = value;
				txtJobTitle.TextChanged+=m_oDirtyHandler;
			}
		}
		
		public int PayRangePeriodID
		{
			get {return ctlPayRangePeriodID.SelectedInt;}
			// No handler is detached here. The boxes signal changes through
			// SelectionChangeCommitted, and Windows Forms raises that only for user picks, not for
			// assignments from code.
			set {ctlPayRangePeriodID.SelectedInt = value;}
		}
		public int CategoryID
		{
			get {return ctlCategoryID.SelectedInt;}
			set {ctlCategoryID.SelectedInt = value;}
		}
		public int StatusID
		{
			get {return ctlStatusID.SelectedInt;}
			set {ctlStatusID.SelectedInt = value;}
		}
		public decimal PayRangeMaximum
		{
			get {return PrisaTia.ctlAxNUD.ValueShown(nudPayRangeMaximum);}
			// Both events are detached. The setter re-attaches ValueChanged as well as the
			// designer's TextChanged, so after the first set one edit may call the handler twice.
			// MaybeRaiseDirty still raises only once.
			set 
			{			
				nudPayRangeMaximum.TextChanged-=m_oDirtyAnnualizeHandler;
				nudPayRangeMaximum.ValueChanged-=m_oDirtyAnnualizeHandler;
				// NumericUpDown throws ArgumentOutOfRangeException when the value lies outside
				// Minimum and Maximum. Minimum is left at its default of zero, so a negative bound
				// throws at this assignment and the lines after it do not run.
				nudPayRangeMaximum.Value = value;
				// With the handler off during the assignment, lblAnnualized keeps its old text
				// until UpdateAnnualize next runs.
				nudPayRangeMaximum.TextChanged+=m_oDirtyAnnualizeHandler;
				nudPayRangeMaximum.ValueChanged+=m_oDirtyAnnualizeHandler;
			}
		}
		public decimal PayRangeMinimum
		{
			get {return PrisaTia.ctlAxNUD.ValueShown(nudPayRangeMinimum);}
			set 
			{
				nudPayRangeMinimum.TextChanged-=m_oDirtyAnnualizeHandler;
				nudPayRangeMinimum.ValueChanged-=m_oDirtyAnnualizeHandler;
				nudPayRangeMinimum.Value = value;
				nudPayRangeMinimum.TextChanged+=m_oDirtyAnnualizeHandler;
				nudPayRangeMinimum.ValueChanged+=m_oDirtyAnnualizeHandler;
			}
		}
		public decimal FTE
		{
			get {return PrisaTia.ctlAxNUD.ValueShown(nudFTE);}
			set 
			{
				nudFTE.TextChanged-=m_oDirtyHandler;
				nudFTE.ValueChanged-=m_oDirtyHandler;
				// FTE uses the plain dirty handler because it does not feed the annualized range.
				// The same ArgumentOutOfRangeException applies to values outside the control's
				// Minimum and Maximum.
				nudFTE.Value = value;
				nudFTE.TextChanged+=m_oDirtyHandler;
				nudFTE.ValueChanged+=m_oDirtyHandler;				
			}
		}
		public string PayGrade
		{
			get {return txtPayGrade.Text;}
			set 
			{
				// As with JobTitle, the designer attaches nothing to txtPayGrade, so grade edits
				// mark the panel dirty only after this setter has run once.
				txtPayGrade.TextChanged-=m_oDirtyHandler;
				txtPayGrade.Text = value;
				txtPayGrade.TextChanged+=m_oDirtyHandler;
			}
		}
		public bool PayRange
		{
			get {return chkSpecifyPayRange.Checked;}
			set 
			{
				// A new delegate instance still unsubscribes the designer's handler, because
				// delegates compare by target and method. The controls are enabled or disabled
				// directly, since the handler is off during the assignment.
				chkSpecifyPayRange.CheckedChanged-=new EventHandler(chkSpecifyPayRange_CheckChanged);
				// Unlike a user click, this assignment neither marks the panel dirty nor refreshes
				// the annualized text.
				chkSpecifyPayRange.Checked = value;
				chkSpecifyPayRange.CheckedChanged+=new EventHandler(chkSpecifyPayRange_CheckChanged);
				EnableOrDisablePayRangeControls();
			}
		}

		public bool Active
		{
			get {return chActive.Checked;}
			set 
			{
				// The designer attaches MaybeRaiseDirty to CheckedChanged, so without the detach,
				// loading a record would mark the panel dirty.
				chActive.CheckedChanged-=m_oDirtyHandler;
				chActive.Checked = value;
				chActive.CheckedChanged+=m_oDirtyHandler;
			}
		}
		public string Note
		{
			get {return txtNote.Text;}
			set 
			{
				// txtNote also has no designer handler, so note edits count only after the first
				// set.
				txtNote.TextChanged-=m_oDirtyHandler;				
				txtNote.Text = value;
				txtNote.TextChanged+=m_oDirtyHandler;				
			}
		}
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Helper Methods
		/// <summary>
		/// The designer starts these three inputs disabled with the box unchecked, and this method
		/// keeps them in step with the checkbox after that.
		/// </summary>
		private void EnableOrDisablePayRangeControls()
		{
			nudPayRangeMinimum.Enabled = chkSpecifyPayRange.Checked;
			nudPayRangeMaximum.Enabled = chkSpecifyPayRange.Checked;
			ctlPayRangePeriodID.Enabled = chkSpecifyPayRange.Checked;
		}

		/// <summary>
		/// Runs for text changes on either bound and for committed period picks. Dirty is handled
		/// first, then the label is recomputed from the current bound and period values.
		/// </summary>
		private void HandleDirtyAndAnnualize(Object sender, System.EventArgs e)
		{
			
			// Dirty chain.
			MaybeRaiseDirty(sender,  e);

			// Update annualization.
			this.UpdateAnnualize();
		}
		#endregion

		/// <summary>
		/// Unchecking only disables the inputs. The minimum, maximum and period keep their values,
		/// and the annualized text changes to "Not Specified".
		/// </summary>
		private void chkSpecifyPayRange_CheckChanged(object sender, System.EventArgs e)
		{
			// Runs only for user clicks, since the PayRange setter detaches it. UpdateAnnualize
			// reads Checked itself, so the annualized text follows the new state.
			EnableOrDisablePayRangeControls();

			// Dirty chain.
			MaybeRaiseDirty(sender,  e);

			// Update annualization.
			this.UpdateAnnualize();
		}

		/// <summary>
		/// Raises DirtyRaised only on the clean-to-dirty transition, with this control as sender
		/// whatever the original sender was.
		/// </summary>
		private void MaybeRaiseDirty(Object sender, System.EventArgs e)
		{
			if (!Dirty)
			{
				// Dirty is set before the subscribers run, so an edit made inside a subscriber
				// finds the panel dirty and does not raise again.
				Dirty=true;
				if (m_oDirtyRaisedHandler!=null) m_oDirtyRaisedHandler.Invoke(this, new EventArgs());				
			}
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// The designer wires MaybeRaiseDirty to the status and category boxes, the FTE text and
		/// the Active box. It wires HandleDirtyAndAnnualize to both bounds and the period box, and
		/// attaches no handler to the title, grade or note.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlCategoryID = new SelriVel.ctlSelectCategory();
			this.ctlStatusID = new SelriVel.ctlSelectPositionStatus();
			this.lblStatusID = new System.Windows.Forms.Label();
			this.lblNote = new System.Windows.Forms.Label();
			this.txtPayGrade = new System.Windows.Forms.TextBox();
			this.lblPayGrade = new System.Windows.Forms.Label();
			this.nudFTE = new System.Windows.Forms.NumericUpDown();
			this.lblFTE = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblCategory = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkSpecifyPayRange = new System.Windows.Forms.CheckBox();
			this.lblAnnualized = new System.Windows.Forms.Label();
			this.lblAnnual = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblPayRangePeriodID = new System.Windows.Forms.Label();
			this.ctlPayRangePeriodID = new SelriVel.ctlSelectPeriod();
			this.nudPayRangeMinimum = new System.Windows.Forms.NumericUpDown();
			this.lblPayRangeMinimum = new System.Windows.Forms.Label();
			this.nudPayRangeMaximum = new System.Windows.Forms.NumericUpDown();
			this.btnPaySteps = new System.Windows.Forms.Button();
			this.chActive = new System.Windows.Forms.CheckBox();
			this.txtJobTitle = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.nudFTE)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPayRangeMinimum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPayRangeMaximum)).BeginInit();
			this.SuspendLayout();
			// 
			// ctlCategoryID
			// 
			this.ctlCategoryID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlCategoryID.Location = new System.Drawing.Point(112, 48);
			this.ctlCategoryID.Name = "ctlCategoryID";
			this.ctlCategoryID.SelectedIndex = -1;
			this.ctlCategoryID.SelectedInt = 0;
			this.ctlCategoryID.SelectedValue = null;
			this.ctlCategoryID.Size = new System.Drawing.Size(178, 21);
			this.ctlCategoryID.TabIndex = 6;
			this.ctlCategoryID.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// ctlStatusID
			// 
			this.ctlStatusID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlStatusID.Location = new System.Drawing.Point(112, 24);
			this.ctlStatusID.Name = "ctlStatusID";
			this.ctlStatusID.SelectedIndex = -1;
			this.ctlStatusID.SelectedInt = 0;
			this.ctlStatusID.SelectedValue = null;
			this.ctlStatusID.Size = new System.Drawing.Size(178, 21);
			this.ctlStatusID.TabIndex = 4;
			this.ctlStatusID.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// lblStatusID
			// 
			this.lblStatusID.Location = new System.Drawing.Point(0, 24);
			this.lblStatusID.Name = "lblStatusID";
			this.lblStatusID.Size = new System.Drawing.Size(112, 21);
			this.lblStatusID.TabIndex = 3;
			this.lblStatusID.Text = "Position &Status";
			this.lblStatusID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblNote
			// 
			this.lblNote.Location = new System.Drawing.Point(0, 136);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(88, 16);
			this.lblNote.TabIndex = 12;
			this.lblNote.Text = "&Note";
			this.lblNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPayGrade
			// 
			this.txtPayGrade.Location = new System.Drawing.Point(112, 72);
			this.txtPayGrade.MaxLength = 50;
			this.txtPayGrade.Name = "txtPayGrade";
			this.txtPayGrade.Size = new System.Drawing.Size(80, 20);
			this.txtPayGrade.TabIndex = 8;
			this.txtPayGrade.Text = "";
			// 
			// lblPayGrade
			// 
			this.lblPayGrade.Location = new System.Drawing.Point(0, 72);
			this.lblPayGrade.Name = "lblPayGrade";
			this.lblPayGrade.Size = new System.Drawing.Size(112, 20);
			this.lblPayGrade.TabIndex = 7;
			this.lblPayGrade.Text = "Pay &Grade";
			this.lblPayGrade.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudFTE
			// 
			this.nudFTE.DecimalPlaces = 2;
			this.nudFTE.Increment = new System.Decimal(new int[] {
																	 5,
																	 0,
																	 0,
																	 65536});
			this.nudFTE.Location = new System.Drawing.Point(112, 104);
			this.nudFTE.Maximum = new System.Decimal(new int[] {
																   999999999,
																   0,
																   0,
																   262144});
			this.nudFTE.Name = "nudFTE";
			this.nudFTE.Size = new System.Drawing.Size(80, 20);
			this.nudFTE.TabIndex = 11;
			this.nudFTE.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudFTE.Value = new System.Decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			this.nudFTE.TextChanged += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// lblFTE
			// 
			this.lblFTE.Location = new System.Drawing.Point(0, 104);
			this.lblFTE.Name = "lblFTE";
			this.lblFTE.Size = new System.Drawing.Size(112, 20);
			this.lblFTE.TabIndex = 10;
			this.lblFTE.Text = "&FTE";
			this.lblFTE.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtNote
			// 
			this.txtNote.AcceptsReturn = true;
			this.txtNote.AcceptsTab = true;
			this.txtNote.Location = new System.Drawing.Point(0, 152);
			this.txtNote.MaxLength = 4000;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(672, 128);
			this.txtNote.TabIndex = 13;
			this.txtNote.Text = "";
			// 
			// lblTitle
			// 
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(112, 20);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Job &Title";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblCategory
			// 
			this.lblCategory.Location = new System.Drawing.Point(0, 48);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(112, 21);
			this.lblCategory.TabIndex = 5;
			this.lblCategory.Text = "EEOC Job &Category";
			this.lblCategory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.chkSpecifyPayRange,
																					this.lblAnnualized,
																					this.lblAnnual,
																					this.label1,
																					this.lblPayRangePeriodID,
																					this.ctlPayRangePeriodID,
																					this.nudPayRangeMinimum,
																					this.lblPayRangeMinimum,
																					this.nudPayRangeMaximum});
			this.groupBox1.Location = new System.Drawing.Point(296, 24);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(368, 120);
			this.groupBox1.TabIndex = 14;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "&Pay Range";
			// 
			// chkSpecifyPayRange
			// 
			this.chkSpecifyPayRange.Location = new System.Drawing.Point(8, 24);
			this.chkSpecifyPayRange.Name = "chkSpecifyPayRange";
			this.chkSpecifyPayRange.Size = new System.Drawing.Size(128, 20);
			this.chkSpecifyPayRange.TabIndex = 15;
			this.chkSpecifyPayRange.Text = "S&pecify Pay Range";
			this.chkSpecifyPayRange.CheckedChanged += new System.EventHandler(this.chkSpecifyPayRange_CheckChanged);
			// 
			// lblAnnualized
			// 
			this.lblAnnualized.Location = new System.Drawing.Point(128, 96);
			this.lblAnnualized.Name = "lblAnnualized";
			this.lblAnnualized.Size = new System.Drawing.Size(232, 20);
			this.lblAnnualized.TabIndex = 23;
			this.lblAnnualized.Text = "Not Specified";
			this.lblAnnualized.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAnnual
			// 
			this.lblAnnual.Location = new System.Drawing.Point(16, 96);
			this.lblAnnual.Name = "lblAnnual";
			this.lblAnnual.Size = new System.Drawing.Size(112, 20);
			this.lblAnnual.TabIndex = 22;
			this.lblAnnual.Text = "Annualized ($)";
			this.lblAnnual.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(232, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(24, 16);
			this.label1.TabIndex = 18;
			this.label1.Text = "&to";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPayRangePeriodID
			// 
			this.lblPayRangePeriodID.Location = new System.Drawing.Point(24, 72);
			this.lblPayRangePeriodID.Name = "lblPayRangePeriodID";
			this.lblPayRangePeriodID.Size = new System.Drawing.Size(104, 21);
			this.lblPayRangePeriodID.TabIndex = 20;
			this.lblPayRangePeriodID.Text = "Pay &Period";
			this.lblPayRangePeriodID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlPayRangePeriodID
			// 
			this.ctlPayRangePeriodID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlPayRangePeriodID.Enabled = false;
			this.ctlPayRangePeriodID.Location = new System.Drawing.Point(128, 72);
			this.ctlPayRangePeriodID.Name = "ctlPayRangePeriodID";
			this.ctlPayRangePeriodID.SelectedIndex = -1;
			this.ctlPayRangePeriodID.SelectedInt = 0;
			this.ctlPayRangePeriodID.SelectedValue = null;
			this.ctlPayRangePeriodID.Size = new System.Drawing.Size(232, 21);
			this.ctlPayRangePeriodID.TabIndex = 21;
			this.ctlPayRangePeriodID.SelectionChangeCommitted += new System.EventHandler(this.HandleDirtyAndAnnualize);
			// 
			// nudPayRangeMinimum
			// 
			this.nudPayRangeMinimum.DecimalPlaces = 2;
			this.nudPayRangeMinimum.Enabled = false;
			this.nudPayRangeMinimum.Location = new System.Drawing.Point(128, 48);
			this.nudPayRangeMinimum.Maximum = new System.Decimal(new int[] {
																			   268435455,
																			   1042612833,
																			   542101086,
																			   0});
			this.nudPayRangeMinimum.Name = "nudPayRangeMinimum";
			this.nudPayRangeMinimum.Size = new System.Drawing.Size(104, 20);
			this.nudPayRangeMinimum.TabIndex = 17;
			this.nudPayRangeMinimum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudPayRangeMinimum.TextChanged += new System.EventHandler(this.HandleDirtyAndAnnualize);
			// 
			// lblPayRangeMinimum
			// 
			this.lblPayRangeMinimum.Location = new System.Drawing.Point(8, 48);
			this.lblPayRangeMinimum.Name = "lblPayRangeMinimum";
			this.lblPayRangeMinimum.Size = new System.Drawing.Size(120, 20);
			this.lblPayRangeMinimum.TabIndex = 16;
			this.lblPayRangeMinimum.Text = "Pay &Range ($)";
			this.lblPayRangeMinimum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudPayRangeMaximum
			// 
			this.nudPayRangeMaximum.DecimalPlaces = 2;
			this.nudPayRangeMaximum.Enabled = false;
			this.nudPayRangeMaximum.Location = new System.Drawing.Point(256, 48);
			this.nudPayRangeMaximum.Maximum = new System.Decimal(new int[] {
																			   268435455,
																			   1042612833,
																			   542101086,
																			   0});
			this.nudPayRangeMaximum.Name = "nudPayRangeMaximum";
			this.nudPayRangeMaximum.Size = new System.Drawing.Size(104, 20);
			this.nudPayRangeMaximum.TabIndex = 19;
			this.nudPayRangeMaximum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudPayRangeMaximum.TextChanged += new System.EventHandler(this.HandleDirtyAndAnnualize);
			// 
			// btnPaySteps
			// 
			this.btnPaySteps.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnPaySteps.Location = new System.Drawing.Point(200, 72);
			this.btnPaySteps.Name = "btnPaySteps";
			this.btnPaySteps.Size = new System.Drawing.Size(88, 24);
			this.btnPaySteps.TabIndex = 9;
			this.btnPaySteps.Text = "Pay S&teps...";
			this.btnPaySteps.Visible = false;
			this.btnPaySteps.Click += new System.EventHandler(this.btnPaySteps_Click);
			// 
			// chActive
			// 
			this.chActive.Location = new System.Drawing.Point(296, 0);
			this.chActive.Name = "chActive";
			this.chActive.Size = new System.Drawing.Size(152, 20);
			this.chActive.TabIndex = 2;
			this.chActive.Text = "Active";
			this.chActive.CheckedChanged += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// txtJobTitle
			// 
			this.txtJobTitle.Location = new System.Drawing.Point(112, 0);
			this.txtJobTitle.MaxLength = 50;
			this.txtJobTitle.Name = "txtJobTitle";
			this.txtJobTitle.Size = new System.Drawing.Size(178, 20);
			this.txtJobTitle.TabIndex = 1;
			this.txtJobTitle.Text = "";
			// 
			// ctlPosition
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtJobTitle,
																		  this.chActive,
																		  this.btnPaySteps,
																		  this.groupBox1,
																		  this.ctlCategoryID,
																		  this.ctlStatusID,
																		  this.lblStatusID,
																		  this.lblNote,
																		  this.txtPayGrade,
																		  this.lblPayGrade,
																		  this.nudFTE,
																		  this.lblFTE,
																		  this.txtNote,
																		  this.lblTitle,
																		  this.lblCategory});
			this.Name = "ctlPosition";
			this.Size = new System.Drawing.Size(672, 280);
			((System.ComponentModel.ISupportInitialize)(this.nudFTE)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudPayRangeMinimum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPayRangeMaximum)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region UpdateAnnualize
		public void UpdateAnnualize()
		{
			// Annualizes only when a range is specified and a period is selected, because the
			// period ID comes from the selected item. Each bound is formatted with two decimals,
			// so a result of 5 shows as "5.00".
			if(this.chkSpecifyPayRange.Checked && this.ctlPayRangePeriodID.SelectedIndex>=0)
			{
				// The SelectedIndex test above keeps this read off an empty selection.
				int x = this.ctlPayRangePeriodID.SelectedID.ID;
				// Each bound is annualized separately with the same period ID and joined as "min
				// to max". The bounds are not compared, so a minimum above the maximum stays in
				// that order.
				this.lblAnnualized.Text = WellaRia.Positions.AnnualizePay(PrisaTia.ctlAxNUD.ValueShown(nudPayRangeMinimum), x).ToString("0.00") + " to " + WellaRia.Positions.AnnualizePay(PrisaTia.ctlAxNUD.ValueShown(nudPayRangeMaximum), x).ToString("0.00");
			}
			else
			{
				this.lblAnnualized.Text="Not Specified";
			}
		}
		
		private void btnPaySteps_Click(object sender, System.EventArgs e)
		{
			PrisaTia.StandardMsgs.Inform("Will open table that shows automatic salaries based on position and seniority", "Not Implemented");
		}
		#endregion
	}
}
