/*
 * Builds one timecard entry for each employee the filter picks, without writing any of them. Add
 * turns the filter into a server batch, prepares the entries from it and leaves them in Credits.
 * The dialog closes with OK only when at least one entry was prepared.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;
using WellaRia;
using WelleFen;

namespace ZaldeZo
{
	/// <summary>
	/// Prepares the same timecard entry (a day, hours and a type of time) for every employee the
	/// filter selects. Nothing is saved here: the caller adds Credits to its grid.
	/// </summary>
	public class frmTimeBulkInsert : System.Windows.Forms.Form
	{
		/// <summary>
		/// Starts empty, so a caller that reads it after Cancel gets no rows.
		/// </summary>
		public EmployeeTime[] Credits = new EmployeeTime[0];
		private QuaroTo.Global m_oGlobal;
		private FilterCriteriaEmployees m_oFilter;
		private System.Windows.Forms.Label label1;
		private SelriVel.ctlFilter ctlFilter1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dtDay;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown nudHours;
		private System.Windows.Forms.Label label4;
		private SelriVel.ctlSelectTimeType ctlTypeID;
		private System.Windows.Forms.CheckBox chkDedup;
		private System.Windows.Forms.Button btnInsert;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmTimeBulkInsert()
		{
			InitializeComponent();
			dtDay.Value = DateTime.Today;
		}

		/// <summary>
		/// schemaID is the timecard schema of the caller's grid, which lays out the added rows.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int schemaID)
		{
			m_oGlobal = global;
			// Each opening starts from the Active2 criteria, not from the last ones used.
			m_oFilter = FilterCriteriaEmployees.Active2;
			ctlFilter1.Init(global, m_oFilter);
			ctlTypeID.Init(global);
			ctlTypeID.Requery();
			ShowDialog(owner);
		}

		private void btnInsert_Click(object sender, System.EventArgs e)
		{
			// A negative selection means no type was chosen, and it is passed as null.
			NullableInt typeID = ctlTypeID.SelectedInt < 0 ? NullableInt.Null : NullableInt.Int(ctlTypeID.SelectedInt);
			NullableInt seconds = NullableInt.Int(NullableDate.ConvertHoursToSeconds(ctlAxNUD.ValueShown(nudHours), true));
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				// The filter's employees are written as a batch whose ID the prepare call reads.
				int batchID = m_oFilter.Batch(openConnection);
				// With the skip box checked, employees who already have time on that day are left
				// out.
				Credits = EmployeeTimes.BulkInsertPrepare(openConnection, batchID, dtDay.Value.Date, NullableDate.Null,
					chkDedup.Checked, seconds, typeID, NullableInt.Null);
			}
			// An empty result keeps the dialog open so the criteria can be changed.
			if (Credits.Length == 0)
			{
				StandardMsgs.Inform(this, "Either no employees matched your criteria or their time is already entered for that day.", "Nothing to Add");
				return;
			}
			DialogResult = DialogResult.OK;
		}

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
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.ctlFilter1 = new SelriVel.ctlFilter();
			this.label2 = new System.Windows.Forms.Label();
			this.dtDay = new System.Windows.Forms.DateTimePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.nudHours = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.ctlTypeID = new SelriVel.ctlSelectTimeType();
			this.chkDedup = new System.Windows.Forms.CheckBox();
			this.btnInsert = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudHours)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(392, 16);
			this.label1.Text = "Add time for these employees";
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Location = new System.Drawing.Point(8, 28);
			this.ctlFilter1.Name = "ctlFilter1";
			this.ctlFilter1.Size = new System.Drawing.Size(392, 96);
			this.ctlFilter1.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 136);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 16);
			this.label2.Text = "&Day";
			// 
			// dtDay
			// 
			this.dtDay.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtDay.Location = new System.Drawing.Point(112, 132);
			this.dtDay.Name = "dtDay";
			this.dtDay.Size = new System.Drawing.Size(120, 20);
			this.dtDay.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 164);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 16);
			this.label3.Text = "&Hours";
			// 
			// nudHours
			// 
			this.nudHours.DecimalPlaces = 2;
			this.nudHours.Location = new System.Drawing.Point(112, 160);
			this.nudHours.Maximum = new System.Decimal(new int[] {24, 0, 0, 0});
			this.nudHours.Name = "nudHours";
			this.nudHours.Size = new System.Drawing.Size(72, 20);
			this.nudHours.TabIndex = 2;
			this.nudHours.Value = new System.Decimal(new int[] {8, 0, 0, 0});
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 192);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 16);
			this.label4.Text = "&Type of Time";
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.Location = new System.Drawing.Point(112, 188);
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(200, 21);
			this.ctlTypeID.TabIndex = 3;
			// 
			// chkDedup
			// 
			this.chkDedup.Checked = true;
			this.chkDedup.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkDedup.Location = new System.Drawing.Point(112, 216);
			this.chkDedup.Name = "chkDedup";
			this.chkDedup.Size = new System.Drawing.Size(288, 20);
			this.chkDedup.TabIndex = 4;
			this.chkDedup.Text = "&Skip employees who already have time that day";
			// 
			// btnInsert
			// 
			this.btnInsert.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnInsert.Location = new System.Drawing.Point(200, 248);
			this.btnInsert.Name = "btnInsert";
			this.btnInsert.Size = new System.Drawing.Size(96, 24);
			this.btnInsert.TabIndex = 5;
			this.btnInsert.Text = "&Add";
			this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(304, 248);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmTimeBulkInsert
			// 
			this.AcceptButton = this.btnInsert;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(408, 280);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnInsert,
																		  this.chkDedup,
																		  this.ctlTypeID,
																		  this.label4,
																		  this.nudHours,
																		  this.label3,
																		  this.dtDay,
																		  this.label2,
																		  this.ctlFilter1,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTimeBulkInsert";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Time for Many Employees";
			((System.ComponentModel.ISupportInitialize)(this.nudHours)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
