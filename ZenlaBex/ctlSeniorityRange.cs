/*
 * Lets the user pick which seniority anniversaries to include and exposes the choice as an int
 * bitmask. Each checkbox in the panel carries one bit in its Tag, and int.MaxValue stands for
 * "all", tied to radAll. For example, checking One year (2) and Ten year (2048) gives 2050;
 * setting 2050 checks those two and clears the rest.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZenlaBex
{
	public class ctlSeniorityRange : UserControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.CheckBox checkBox5;
		private System.Windows.Forms.CheckBox checkBox6;
		private System.Windows.Forms.CheckBox checkBox7;
		private System.Windows.Forms.CheckBox checkBox8;
		private System.Windows.Forms.RadioButton radAll;
		private System.Windows.Forms.RadioButton radChecked;
		private System.Windows.Forms.Panel pnlChecks;
		private System.Windows.Forms.CheckBox checkBox9;
		private System.Windows.Forms.CheckBox checkBox10;
		private System.ComponentModel.Container components = null;

		public ctlSeniorityRange()
		{
			InitializeComponent();
	
			// The designer stores the tags as strings, so convert to int
			foreach (CheckBox check in pnlChecks.Controls)
			{
				// Only string tags are parsed, so every tag must end up an int for the casts in
				// SeniorityMask; the loop also assumes the panel holds nothing but checkboxes.
				if (check.Tag.GetType()==typeof(string))
				{
					check.Tag=int.Parse(check.Tag.ToString());
				}
			}
		}

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public int SeniorityMask
		{
			get
			{
				// All anniversaries returns int.MaxValue whatever the boxes show.
				if (radAll.Checked)
					return int.MaxValue;
				
				int mask=0;
				foreach (CheckBox check in pnlChecks.Controls)
				{
					if (check.Checked)
					{
						mask|=(int)check.Tag;
					}
				}
				return mask;
			}
			set
			{
				// Any value other than int.MaxValue, including 0, selects radChecked and sets each
				// box from its bit, so 0 leaves every box clear.
				if (value==int.MaxValue)
					radAll.Checked=true;
				else
				{
					radChecked.Checked=true;
					foreach (CheckBox check in pnlChecks.Controls)
					{
						check.Checked=((value & (int)check.Tag)!=0);
					}
				}
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pnlChecks = new System.Windows.Forms.Panel();
			this.checkBox10 = new System.Windows.Forms.CheckBox();
			this.checkBox9 = new System.Windows.Forms.CheckBox();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.checkBox4 = new System.Windows.Forms.CheckBox();
			this.checkBox5 = new System.Windows.Forms.CheckBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.checkBox8 = new System.Windows.Forms.CheckBox();
			this.checkBox6 = new System.Windows.Forms.CheckBox();
			this.checkBox7 = new System.Windows.Forms.CheckBox();
			this.radChecked = new System.Windows.Forms.RadioButton();
			this.radAll = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.pnlChecks.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.pnlChecks);
			this.groupBox1.Controls.Add(this.radChecked);
			this.groupBox1.Controls.Add(this.radAll);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(272, 200);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Include which anniversaries?";
			// 
			// pnlChecks
			// 
			this.pnlChecks.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.checkBox10,
																					this.checkBox9,
																					this.checkBox3,
																					this.checkBox4,
																					this.checkBox5,
																					this.checkBox1,
																					this.checkBox2,
																					this.checkBox8,
																					this.checkBox6,
																					this.checkBox7});
			this.pnlChecks.Enabled = false;
			this.pnlChecks.Location = new System.Drawing.Point(24, 72);
			this.pnlChecks.Name = "pnlChecks";
			this.pnlChecks.Size = new System.Drawing.Size(224, 120);
			this.pnlChecks.TabIndex = 30;
			// 
			// checkBox10
			// 
			this.checkBox10.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox10.Location = new System.Drawing.Point(112, 96);
			this.checkBox10.Name = "checkBox10";
			this.checkBox10.TabIndex = 60;
			this.checkBox10.Tag = "67108864";
			this.checkBox10.Text = "25 year";
			// 
			// checkBox9
			// 
			this.checkBox9.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox9.Name = "checkBox9";
			this.checkBox9.TabIndex = 0;
			this.checkBox9.Tag = "1";
			this.checkBox9.Text = "New hire";
			// 
			// checkBox3
			// 
			this.checkBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox3.Location = new System.Drawing.Point(0, 72);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.TabIndex = 8;
			this.checkBox3.Tag = "8";
			this.checkBox3.Text = "Three year";
			// 
			// checkBox4
			// 
			this.checkBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox4.Location = new System.Drawing.Point(0, 96);
			this.checkBox4.Name = "checkBox4";
			this.checkBox4.TabIndex = 10;
			this.checkBox4.Tag = "16";
			this.checkBox4.Text = "Four year";
			// 
			// checkBox5
			// 
			this.checkBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox5.Location = new System.Drawing.Point(112, 0);
			this.checkBox5.Name = "checkBox5";
			this.checkBox5.TabIndex = 20;
			this.checkBox5.Tag = "32";
			this.checkBox5.Text = "Five year";
			// 
			// checkBox1
			// 
			this.checkBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox1.Location = new System.Drawing.Point(0, 24);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.TabIndex = 2;
			this.checkBox1.Tag = "2";
			this.checkBox1.Text = "One year";
			// 
			// checkBox2
			// 
			this.checkBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox2.Location = new System.Drawing.Point(0, 48);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.TabIndex = 4;
			this.checkBox2.Tag = "4";
			this.checkBox2.Text = "Two year";
			// 
			// checkBox8
			// 
			this.checkBox8.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox8.Location = new System.Drawing.Point(112, 72);
			this.checkBox8.Name = "checkBox8";
			this.checkBox8.TabIndex = 50;
			this.checkBox8.Tag = "2097152";
			this.checkBox8.Text = "Twenty year";
			// 
			// checkBox6
			// 
			this.checkBox6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox6.Location = new System.Drawing.Point(112, 24);
			this.checkBox6.Name = "checkBox6";
			this.checkBox6.TabIndex = 30;
			this.checkBox6.Tag = "2048";
			this.checkBox6.Text = "Ten year";
			// 
			// checkBox7
			// 
			this.checkBox7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox7.Location = new System.Drawing.Point(112, 48);
			this.checkBox7.Name = "checkBox7";
			this.checkBox7.TabIndex = 40;
			this.checkBox7.Tag = "65536";
			this.checkBox7.Text = "Fifteen year";
			// 
			// radChecked
			// 
			this.radChecked.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radChecked.Location = new System.Drawing.Point(8, 48);
			this.radChecked.Name = "radChecked";
			this.radChecked.Size = new System.Drawing.Size(256, 24);
			this.radChecked.TabIndex = 20;
			this.radChecked.Text = "Only include the checked anniversaries";
			this.radChecked.CheckedChanged += new System.EventHandler(this.radChecked_CheckedChanged);
			// 
			// radAll
			// 
			this.radAll.Checked = true;
			this.radAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radAll.Location = new System.Drawing.Point(8, 24);
			this.radAll.Name = "radAll";
			this.radAll.Size = new System.Drawing.Size(256, 24);
			this.radAll.TabIndex = 10;
			this.radAll.TabStop = true;
			this.radAll.Text = "Include all seniority anniversaries";
			// 
			// ctlSeniorityRange
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1});
			this.Name = "ctlSeniorityRange";
			this.Size = new System.Drawing.Size(272, 200);
			this.groupBox1.ResumeLayout(false);
			this.pnlChecks.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		private void radChecked_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only this radio is wired; because the two radios are grouped, checking radAll
			// unchecks radChecked and still fires this handler.
			pnlChecks.Enabled=radChecked.Checked;
		}
	}
}
