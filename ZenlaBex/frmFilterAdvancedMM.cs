/*
 * Adds an anniversary period choice to the inherited advanced filter dialog. Three radio buttons
 * pick the entire year, one month or a range of months. One shared handler enables only the
 * pickers for the checked option, and GetPeriod turns that option into an inclusive start and stop
 * month. The designer setup starts with radAll checked and every picker disabled, which matches
 * that handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilterAdvancedMM : frmFilterAdvanced
	{
		protected System.Windows.Forms.GroupBox groupBox1;
		protected PrisaTia.ctlSelectMonth ctlMonthStop;
		protected System.Windows.Forms.Label label1;
		protected PrisaTia.ctlSelectMonth ctlMonthStart;
		protected PrisaTia.ctlSelectMonth ctlMonth;
		protected System.Windows.Forms.RadioButton radMonths;
		protected System.Windows.Forms.RadioButton radMonth;
		protected System.Windows.Forms.RadioButton radAll;

		public frmFilterAdvancedMM()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Passes the owner, global object and criteria straight to the base dialog.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria)
		{
			base.ShowDialog(owner, global, criteria);
		}

		/// <summary>
		/// Shared by all three radio buttons, so only the month pickers of the checked option stay
		/// enabled.
		/// </summary>
		private void radAll_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlMonth.Enabled = radMonth.Checked;
			ctlMonthStart.Enabled = radMonths.Checked;
			ctlMonthStop.Enabled = radMonths.Checked;
		}

		/// <summary>
		/// Entire year gives 1 to 12, and a single month gives that month as both start and stop,
		/// so the bounds are always inclusive.
		/// </summary>
		protected void GetPeriod(out int start, out int stop)
		{
			if (radAll.Checked)
			{
				start = 1;
				stop = 12;
				return;
			}
			if (radMonth.Checked)
			{
				start = ctlMonth.SelectedInt;
				stop = start;
				return;
			}
			// Picks the smaller month as start and the larger as stop, so choosing 9 then 3 gives
			// 3 to 9; the range never wraps past December.
			start = ctlMonthStart.SelectedInt < ctlMonthStop.SelectedInt ? ctlMonthStart.SelectedInt : ctlMonthStop.SelectedInt;
			stop = ctlMonthStart.SelectedInt > ctlMonthStop.SelectedInt ? ctlMonthStart.SelectedInt : ctlMonthStop.SelectedInt;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ctlMonthStop = new PrisaTia.ctlSelectMonth();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlMonthStart = new PrisaTia.ctlSelectMonth();
			this.ctlMonth = new PrisaTia.ctlSelectMonth();
			this.radMonths = new System.Windows.Forms.RadioButton();
			this.radMonth = new System.Windows.Forms.RadioButton();
			this.radAll = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(344, 120);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(344, 88);
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Size = new System.Drawing.Size(296, 24);
			this.ctlFilter1.Visible = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlMonthStop,
																					this.label1,
																					this.ctlMonthStart,
																					this.ctlMonth,
																					this.radMonths,
																					this.radMonth,
																					this.radAll});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(328, 104);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Include anniversaries within...";
			// 
			// ctlMonthStop
			// 
			this.ctlMonthStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlMonthStop.Enabled = false;
			this.ctlMonthStop.Location = new System.Drawing.Point(240, 72);
			this.ctlMonthStop.Name = "ctlMonthStop";
			this.ctlMonthStop.Size = new System.Drawing.Size(80, 21);
			this.ctlMonthStop.TabIndex = 24;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(200, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 23);
			this.label1.TabIndex = 23;
			this.label1.Text = "and";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlMonthStart
			// 
			this.ctlMonthStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlMonthStart.Enabled = false;
			this.ctlMonthStart.Location = new System.Drawing.Point(120, 72);
			this.ctlMonthStart.Name = "ctlMonthStart";
			this.ctlMonthStart.Size = new System.Drawing.Size(80, 21);
			this.ctlMonthStart.TabIndex = 22;
			// 
			// ctlMonth
			// 
			this.ctlMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlMonth.Enabled = false;
			this.ctlMonth.Location = new System.Drawing.Point(80, 48);
			this.ctlMonth.Name = "ctlMonth";
			this.ctlMonth.Size = new System.Drawing.Size(80, 21);
			this.ctlMonth.TabIndex = 12;
			// 
			// radMonths
			// 
			this.radMonths.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radMonths.Location = new System.Drawing.Point(8, 72);
			this.radMonths.Name = "radMonths";
			this.radMonths.Size = new System.Drawing.Size(112, 24);
			this.radMonths.TabIndex = 20;
			this.radMonths.Text = "Months between";
			this.radMonths.CheckedChanged += new System.EventHandler(this.radAll_CheckedChanged);
			// 
			// radMonth
			// 
			this.radMonth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radMonth.Location = new System.Drawing.Point(8, 48);
			this.radMonth.Name = "radMonth";
			this.radMonth.Size = new System.Drawing.Size(72, 24);
			this.radMonth.TabIndex = 10;
			this.radMonth.Text = "Month of";
			this.radMonth.CheckedChanged += new System.EventHandler(this.radAll_CheckedChanged);
			// 
			// radAll
			// 
			this.radAll.Checked = true;
			this.radAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radAll.Location = new System.Drawing.Point(8, 24);
			this.radAll.Name = "radAll";
			this.radAll.TabIndex = 0;
			this.radAll.TabStop = true;
			this.radAll.Text = "Entire year";
			this.radAll.CheckedChanged += new System.EventHandler(this.radAll_CheckedChanged);
			// 
			// frmFilterAdvancedMM
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 152);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlFilter1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.groupBox1});
			this.Name = "frmFilterAdvancedMM";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
