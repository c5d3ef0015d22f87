/*
 * Collects the filter choices for a task list in two radio groups. One group picks an owner, a
 * regarding person, or neither. The other picks incomplete tasks due by a date, tasks completed in
 * a period, or either. Init fills both person pickers over one connection, loads the period list
 * and sets the starting radios. The getters turn the radio state into filter values, using an
 * empty NullableInt, an untouched TriState or DateTime.MaxValue when a filter is off. GetTitle
 * builds a matching caption.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for ctlTask.
	/// </summary>
	public class ctlTask : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private SelriVel.ctlSelectPerson ctlRegarding;
		private SelriVel.ctlSelectPerson ctlOwner;
		/// <summary>
		/// Kept from Init so the period list can be filled after the connection is closed.
		/// </summary>
		private Global m_oGlobal;
		private System.Windows.Forms.RadioButton radOwner;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton radIgnoreOwner;
		private System.Windows.Forms.RadioButton radRegarding;
		private System.Windows.Forms.RadioButton radIgnoreComplete;
		private System.Windows.Forms.RadioButton radComplete;
		private System.Windows.Forms.RadioButton radIncomplete;
		private SelriVel.ctlSelectDateRange ctlComplete;
		private System.Windows.Forms.DateTimePicker dtIncomplete;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlTask()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// DateTime.Today has no time part, so the default cutoff is midnight fourteen days
			// ahead.
			this.dtIncomplete.Value = System.DateTime.Today.AddDays(14);
		}

		public NullableInt OwnerID
		{
			// Returns empty whenever the owner radio is not checked, even if the picker still
			// holds a person.
			get
			{
				// Note: If we're showing "regardless" then return empty

				if(this.radOwner.Checked == false)
					return new NullableInt();
				else
					return this.ctlOwner.SelectedID;
			}
		}

		/// <summary>
		/// Setting Checked raises CheckedChanged, so the handlers also disable both pickers and the
		/// period list. The date picker is disabled as well.
		/// </summary>
		public void ShowAll()
		{
			this.radIgnoreOwner.Checked = true;
			this.radIgnoreComplete.Checked = true;
		}

		public NullableInt RegardingID
		{
			get
			{
				// Note: If we're showing "regardless" then return empty

				if(this.radRegarding.Checked == false)
					return new NullableInt();
				else
					return this.ctlRegarding.SelectedID;
			}
		}

		/// <summary>
		/// Separates "tasks regarding nobody" from "no regarding filter". RegardingID is empty in
		/// both cases.
		/// </summary>
		public bool RegardingNone
		{
			get
			{
				return (this.radRegarding.Checked && this.ctlRegarding.IsNoneSelected);
			}
		}

		public TriState Completed
		{
			get
			{
				// This is a "tristate" value

				TriState oValue = new TriState();

				// When the ignore radio is checked, the new TriState is returned as constructed.
				if(this.radComplete.Checked == true)
					oValue.Raise(); // True
				else if(this.radIncomplete.Checked == true)
					oValue.Lower(); // False

				return oValue;
			}
		}

		public DateTime DueStop
		{
			get
			{
				// Completed and ignore both give MaxValue, which acts as an open upper bound.
				if(this.radIncomplete.Checked == false)
					return DateTime.MaxValue;
				else
					return this.dtIncomplete.Value;
			}
		}

		/// <summary>
		/// Reads the picker's period even when the Completed radio is off, so callers should check
		/// Completed first.
		/// </summary>
		public void GetCompletedPeriod(out DateTime start, out DateTime stop)
		{
			// Get the completed period

			PeriodOption service = this.ctlComplete.SelectedPeriod;
			start = service.Start;
			stop = service.Stop;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radIgnoreOwner = new System.Windows.Forms.RadioButton();
			this.radRegarding = new System.Windows.Forms.RadioButton();
			this.radOwner = new System.Windows.Forms.RadioButton();
			this.ctlRegarding = new SelriVel.ctlSelectPerson();
			this.ctlOwner = new SelriVel.ctlSelectPerson();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.dtIncomplete = new System.Windows.Forms.DateTimePicker();
			this.ctlComplete = new SelriVel.ctlSelectDateRange();
			this.radIgnoreComplete = new System.Windows.Forms.RadioButton();
			this.radComplete = new System.Windows.Forms.RadioButton();
			this.radIncomplete = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radIgnoreOwner,
																					this.radRegarding,
																					this.radOwner,
																					this.ctlRegarding,
																					this.ctlOwner});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(280, 104);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Only list tasks matching...";
			// 
			// radIgnoreOwner
			// 
			this.radIgnoreOwner.Checked = true;
			this.radIgnoreOwner.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radIgnoreOwner.Location = new System.Drawing.Point(8, 72);
			this.radIgnoreOwner.Name = "radIgnoreOwner";
			this.radIgnoreOwner.Size = new System.Drawing.Size(256, 24);
			this.radIgnoreOwner.TabIndex = 10;
			this.radIgnoreOwner.TabStop = true;
			this.radIgnoreOwner.Text = "List tasks regardless of owner or subject";
			this.radIgnoreOwner.CheckedChanged += new System.EventHandler(this.radOwner_CheckedChanged);
			// 
			// radRegarding
			// 
			this.radRegarding.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radRegarding.Location = new System.Drawing.Point(8, 48);
			this.radRegarding.Name = "radRegarding";
			this.radRegarding.Size = new System.Drawing.Size(80, 24);
			this.radRegarding.TabIndex = 5;
			this.radRegarding.Text = "Regarding";
			this.radRegarding.CheckedChanged += new System.EventHandler(this.radOwner_CheckedChanged);
			// 
			// radOwner
			// 
			this.radOwner.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radOwner.Location = new System.Drawing.Point(8, 24);
			this.radOwner.Name = "radOwner";
			this.radOwner.Size = new System.Drawing.Size(80, 24);
			this.radOwner.TabIndex = 1;
			this.radOwner.Text = "Owner*";
			this.radOwner.CheckedChanged += new System.EventHandler(this.radOwner_CheckedChanged);
			// 
			// ctlRegarding
			// 
			this.ctlRegarding.Enabled = false;
			this.ctlRegarding.Location = new System.Drawing.Point(88, 48);
			this.ctlRegarding.Name = "ctlRegarding";
			this.ctlRegarding.Size = new System.Drawing.Size(180, 21);
			this.ctlRegarding.TabIndex = 6;
			// 
			// ctlOwner
			// 
			this.ctlOwner.Enabled = false;
			this.ctlOwner.Location = new System.Drawing.Point(88, 24);
			this.ctlOwner.Name = "ctlOwner";
			this.ctlOwner.Size = new System.Drawing.Size(180, 21);
			this.ctlOwner.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 112);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(616, 16);
			this.label2.TabIndex = 11;
			this.label2.Text = "* \"Owner\" is the employee who is responsible for completing the task.";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.dtIncomplete,
																					this.ctlComplete,
																					this.radIgnoreComplete,
																					this.radComplete,
																					this.radIncomplete});
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox2.Location = new System.Drawing.Point(288, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(328, 104);
			this.groupBox2.TabIndex = 20;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Only list tasks matching...";
			// 
			// dtIncomplete
			// 
			this.dtIncomplete.CustomFormat = "dddd MMM dd,yyyy";
			this.dtIncomplete.Enabled = true;
			this.dtIncomplete.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtIncomplete.Location = new System.Drawing.Point(160, 24);
			this.dtIncomplete.Name = "dtIncomplete";
			this.dtIncomplete.Size = new System.Drawing.Size(160, 20);
			this.dtIncomplete.TabIndex = 22;
			// 
			// ctlComplete
			// 
			this.ctlComplete.Enabled = false;
			this.ctlComplete.Location = new System.Drawing.Point(160, 48);
			this.ctlComplete.Name = "ctlComplete";
			this.ctlComplete.Size = new System.Drawing.Size(160, 21);
			this.ctlComplete.TabIndex = 31;
			// 
			// radIgnoreComplete
			// 
			this.radIgnoreComplete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radIgnoreComplete.Location = new System.Drawing.Point(8, 72);
			this.radIgnoreComplete.Name = "radIgnoreComplete";
			this.radIgnoreComplete.Size = new System.Drawing.Size(200, 24);
			this.radIgnoreComplete.TabIndex = 40;
			this.radIgnoreComplete.Text = "List tasks regardless of completion";
			this.radIgnoreComplete.CheckedChanged += new EventHandler(this.Completion_CheckedChanged);
			// 
			// radComplete
			// 
			this.radComplete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radComplete.Location = new System.Drawing.Point(8, 48);
			this.radComplete.Name = "radComplete";
			this.radComplete.Size = new System.Drawing.Size(112, 24);
			this.radComplete.TabIndex = 30;
			this.radComplete.Text = "Completed";
			this.radComplete.CheckedChanged += new EventHandler(this.Completion_CheckedChanged);
			// 
			// radIncomplete
			// 
			this.radIncomplete.Checked = true;
			this.radIncomplete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radIncomplete.Location = new System.Drawing.Point(8, 24);
			this.radIncomplete.Name = "radIncomplete";
			this.radIncomplete.Size = new System.Drawing.Size(152, 24);
			this.radIncomplete.TabIndex = 21;
			this.radIncomplete.TabStop = true;
			this.radIncomplete.Text = "Incomplete. Due on/before";
			this.radIncomplete.CheckedChanged += new EventHandler(this.Completion_CheckedChanged);
			// 
			// ctlTask
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox2,
																		  this.groupBox1,
																		  this.label2});
			this.Name = "ctlTask";
			this.Size = new System.Drawing.Size(616, 128);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Radio precedence is as follows. Looking up the current user selects the owner filter.
		/// Failing that, a regarding ID or regardingNone selects the regarding filter. Otherwise no
		/// person filter is used. The period list starts on ThisMonth.
		/// </summary>
		public void Init(Global global, NullableInt regardingID, bool regardingNone, bool lookupCurrentPersonID)
		{
			this.ctlOwner.Init(global);
			this.ctlRegarding.Init(global);

			this.m_oGlobal = global;

			// Query

			SqlConnection conn = global.OpenConnection();
			try
			{
				NullableInt ownerID;
				// The owner picker starts on the signed-in user's person only when asked to.
				// Otherwise it starts with an empty selection.
				if(lookupCurrentPersonID == true)
					ownerID = Permissions.GetCurrentUserPersonID(conn);
				else
					ownerID = new NullableInt();

				this.ctlOwner.Requery(ownerID, SelectPersonOptionEnum.Employees);
				// The regarding picker also offers a none entry, which RegardingNone and GetTitle
				// read.
				this.ctlRegarding.Requery(regardingID, SelectPersonOptionEnum.Employees | SelectPersonOptionEnum.ShowNone);
			}
			finally
			{
				// The connection is released even if a lookup or requery throws.
				if(conn != null)
					conn.Dispose();
			}

			// Fill the completion periods

			this.ctlComplete.FillOptions(this.m_oGlobal, PeriodOptionEnum.ThisMonth | PeriodOptionEnum.ThisYear | PeriodOptionEnum.LastYear | PeriodOptionEnum.AllPrevious,
				PeriodOptionEnum.ThisMonth);

			// Do toggles

			if(lookupCurrentPersonID == true)
				this.radOwner.Checked = true;

			else if(regardingNone == true || !regardingID.IsNull)
				this.radRegarding.Checked = true;

			else
				this.radIgnoreOwner.Checked = true;
		}

		/// <summary>
		/// Combines the person radio with the completion radio into one of nine captions. For
		/// example, owner with incomplete gives "Tasks Owned by &lt;name&gt;, Incomplete as of
		/// &lt;short date&gt;". The completed variants let the period append its own text after a
		/// space.
		/// </summary>
		public string GetTitle()
		{
			string title;

			if(this.radIgnoreOwner.Checked == true)
			{
				if(this.radIncomplete.Checked == true)
					title = "Tasks, Incomplete as of " + this.dtIncomplete.Value.ToShortDateString();

				else if(this.radComplete.Checked == true)
					title = this.ctlComplete.SelectedPeriod.AppendPeriod2("Tasks Completed", " ");
					
				else
					title = "All Tasks";
			}

			else if(this.radRegarding.Checked == true)
			{
				string name;
				// A none selection is printed as "Nobody" rather than the picker's text.
				if(this.ctlRegarding.IsNoneSelected == true)
					name = "Nobody";
				else
					name = this.ctlRegarding.SelectedText;

				if(this.radIncomplete.Checked == true)
					title = "Tasks regarding " + name + ", Incomplete as of " + this.dtIncomplete.Value.ToShortDateString();

				else if(this.radComplete.Checked == true)
					title = this.ctlComplete.SelectedPeriod.AppendPeriod2("Tasks regarding " + name + ", Completed", " ");
					
				else
					title = "All Tasks regarding " + name;
			}
			else
			{
				string owner = this.ctlOwner.SelectedText;

				if(this.radIncomplete.Checked == true)
					title = "Tasks Owned by " + owner + ", Incomplete as of " + this.dtIncomplete.Value.ToShortDateString();

				else if(this.radComplete.Checked == true)
					title = this.ctlComplete.SelectedPeriod.AppendPeriod2("Tasks Owned by " + owner + ", Completed", " ");
					
				else
					title = "All Tasks Owned by " + owner;
			}

			return title;
		}

		/// <summary>
		/// All three completion radios share this handler. It runs on both the uncheck and the
		/// check, so only the input for the checked radio stays enabled.
		/// </summary>
		private void Completion_CheckedChanged(object sender, EventArgs e)
		{
			// Toggle enable

			this.dtIncomplete.Enabled = this.radIncomplete.Checked;
			this.ctlComplete.Enabled = this.radComplete.Checked;
		}

		/// <summary>
		/// All three person radios share this handler. With the ignore radio checked, both pickers
		/// end up disabled.
		/// </summary>
		private void radOwner_CheckedChanged(object sender, System.EventArgs e)
		{
			this.ctlOwner.Enabled = this.radOwner.Checked;
			this.ctlRegarding.Enabled = this.radRegarding.Checked;
		}
	}
}
