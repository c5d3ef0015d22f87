/*
 * Adds a choice of how many rows to list to the base employee and period filter dialog. Four radio
 * buttons share one handler that enables the count box only while "Top" is checked, and TopRows
 * turns the checked button into a row limit for callers to read. ShowDialog simply passes its
 * arguments to the base dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterEmployeesPeriodTop.
	/// </summary>
	public class frmFilterEmployeesPeriodTop : frmFilterEmployeesPeriod
	{
		#region Controls

		/// <summary>
		/// Protected rather than private, so derived forms can reach the group box.
		/// </summary>
		protected System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radTop;
		private System.Windows.Forms.RadioButton rad50;
		private System.Windows.Forms.RadioButton rad10;
		private System.Windows.Forms.NumericUpDown nudTop;
		private System.Windows.Forms.RadioButton radAll;

		#endregion

		#region Constructor & Destructor

		public frmFilterEmployeesPeriodTop()
		{
			// do the designer bit
			InitializeComponent();
		}

		#endregion

		#region Show Dialog

		/// <summary>
		/// Declared with new, so a call through a base-class reference runs the base method instead
		/// of this one.
		/// </summary>
		new public void ShowDialog (IWin32Window owner, Global global, SelectedPeriod selectedPeriod)
		{
			base.ShowDialog(owner, global, selectedPeriod);
		}

		#endregion

		#region EnableDisableTop

		/// <summary>
		/// Shared by all four radio buttons, so any change of selection updates the spin box.
		/// </summary>
		private void radTopX_CheckedChanged(object sender, System.EventArgs e)
		{
			this.EnableDisableTop ();
		}

		/// <summary>
		/// The count can be edited only when "Top" is chosen. The designer starts it disabled to
		/// match the default Top 10.
		/// </summary>
		private void EnableDisableTop ()
		{
			nudTop.Enabled = radTop.Checked;
		}

		#endregion EnableDisableTop

		#region Criteria

		/// <summary>
		/// Gives 10 or 50, int.MaxValue for All (no limit), or otherwise the spin box value, from 1
		/// to 9999 with a default of 100.
		/// </summary>
		public int TopRows
		{
			get
			{
				if (this.rad10.Checked)
					return 10;
				if (this.rad50.Checked)
					return 50;
				if (this.radAll.Checked)
					return int.MaxValue;
				return (int)ctlAxNUD.ValueShown(this.nudTop);
			}
		}

		#endregion

		#region InitializeComponent
		/// <summary>
		/// The count box is wrapped in BeginInit and EndInit so its limits and starting value of
		/// 100 are applied together.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.nudTop = new System.Windows.Forms.NumericUpDown();
			this.radTop = new System.Windows.Forms.RadioButton();
			this.rad50 = new System.Windows.Forms.RadioButton();
			this.rad10 = new System.Windows.Forms.RadioButton();
			this.radAll = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTop)).BeginInit();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(128, 40);
			this.ctlPeriod.TabIndex = 30;
			this.ctlPeriod.Visible = true;
			this.label1.Visible = true;
			this.btnClose.Location = new System.Drawing.Point(424, 176);
			this.btnClose.TabIndex = 41;
			this.btnClose.Visible = true;
			this.btnPreview.Location = new System.Drawing.Point(320, 176);
			this.btnPreview.TabIndex = 40;
			this.btnPreview.Visible = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.nudTop,
																					this.radTop,
																					this.rad50,
																					this.rad10,
																					this.radAll});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(112, 128);
			this.groupBox1.TabIndex = 20;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "List top...";
			// 
			// nudTop
			// 
			this.nudTop.Enabled = false;
			this.nudTop.Location = new System.Drawing.Point(56, 64);
			this.nudTop.Maximum = new System.Decimal(new int[] {
																   9999,
																   0,
																   0,
																   0});
			this.nudTop.Minimum = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.nudTop.Name = "nudTop";
			this.nudTop.Size = new System.Drawing.Size(48, 20);
			this.nudTop.TabIndex = 24;
			this.nudTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudTop.Value = new System.Decimal(new int[] {
																 100,
																 0,
																 0,
																 0});
			// 
			// radTop
			// 
			this.radTop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radTop.Location = new System.Drawing.Point(8, 64);
			this.radTop.Name = "radTop";
			this.radTop.Size = new System.Drawing.Size(48, 24);
			this.radTop.TabIndex = 23;
			this.radTop.Text = "Top";
			this.radTop.CheckedChanged += new System.EventHandler(this.radTopX_CheckedChanged);
			// 
			// rad50
			// 
			this.rad50.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rad50.Location = new System.Drawing.Point(8, 40);
			this.rad50.Name = "rad50";
			this.rad50.Size = new System.Drawing.Size(96, 24);
			this.rad50.TabIndex = 22;
			this.rad50.Text = "Top 50";
			this.rad50.CheckedChanged += new System.EventHandler(this.radTopX_CheckedChanged);
			// 
			// rad10
			// 
			this.rad10.Checked = true;
			this.rad10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rad10.Location = new System.Drawing.Point(8, 16);
			this.rad10.Name = "rad10";
			this.rad10.Size = new System.Drawing.Size(96, 24);
			this.rad10.TabIndex = 21;
			this.rad10.TabStop = true;
			this.rad10.Text = "Top 10";
			this.rad10.CheckedChanged += new System.EventHandler(this.radTopX_CheckedChanged);
			// 
			// radAll
			// 
			this.radAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radAll.Location = new System.Drawing.Point(8, 88);
			this.radAll.Name = "radAll";
			this.radAll.Size = new System.Drawing.Size(96, 24);
			this.radAll.TabIndex = 25;
			this.radAll.Text = "All";
			this.radAll.CheckedChanged += new System.EventHandler(this.radTopX_CheckedChanged);
			// 
			// frmFilterEmployeesPeriodTop
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(528, 210);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.btnClose,
																		  this.btnPreview,
																		  this.ctlPeriod,
																		  this.groupBox1});
			this.Name = "frmFilterEmployeesPeriodTop";
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudTop)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
