/*
 * Shows a modal dialog that offers five benefit-eligibility start dates derived from a seniority
 * date, and returns the one the user picks. ShowDialog(owner, seniorityBegins, global) puts each
 * date in a radio button's caption and Tag, then opens the form. Three dates come from database
 * functions and two from adding days. Checking a button copies its Tag into m_dtSelected and
 * enables Save, so an OK result carries a chosen date, while Cancel yields NullableDate.Null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using QuaroTo;
using WelleFen;

namespace TalriRex
{
	public class frmBenefitCalc : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblSeniority;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.RadioButton radQ;
		private System.Windows.Forms.RadioButton rad6;
		private System.Windows.Forms.RadioButton rad30;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.RadioButton rad180;
		private System.Windows.Forms.RadioButton rad90;
		/// <summary>
		/// Date from the Tag of the last checked radio button; it is read only when the dialog
		/// closes with OK.
		/// </summary>
		private DateTime m_dtSelected;
		private System.ComponentModel.Container components = null;

		public frmBenefitCalc()
		{
			InitializeComponent();
		}

		public NullableDate ShowDialog(IWin32Window owner, DateTime seniorityBegins, Global global)
		{
			lblSeniority.Text = "Seniority Begins: " + seniorityBegins.ToLongDateString();
			DateTime dt;
			// One connection serves all three scalar queries, and the command is reused by
			// swapping CommandText while the @d parameter stays bound.
			using(SqlConnection cn=global.OpenConnection())
			{
				SqlCommand cm = new SqlCommand("SELECT dbo.fnGetFirstQuarterAfter6Months(@d)", cn);
				cm.Parameters.Add("@d", SqlDbType.DateTime).Value = seniorityBegins;

				dt = (DateTime) cm.ExecuteScalar();
				radQ.Text += ", " + dt.ToLongDateString();
				radQ.Tag = dt;

				cm.CommandText = "SELECT dbo.fnGetFirstMonthAfter6Months(@d)";
				dt = (DateTime) cm.ExecuteScalar();
				rad6.Text += ", " + dt.ToLongDateString();
				rad6.Tag = dt;

				cm.CommandText = "SELECT dbo.fnGetFirstMonthAfter30Days(@d)";
				dt = (DateTime) cm.ExecuteScalar();
				rad30.Text += ", " + dt.ToLongDateString();
				rad30.Tag = dt;
			}

			// These two options need no database, because they are plain day offsets from the
			// seniority date.
			dt = seniorityBegins.AddDays(90);
			rad90.Text += ", " + dt.ToLongDateString();
			rad90.Tag = dt;

			dt = seniorityBegins.AddDays(180);
			rad180.Text += ", " + dt.ToLongDateString();
			rad180.Tag = dt;

			ShowDialog(owner);
			return (DialogResult == DialogResult.OK) ? (new NullableDate(m_dtSelected)) : NullableDate.Null;
		}
		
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBenefitCalc));
			this.radQ = new System.Windows.Forms.RadioButton();
			this.rad6 = new System.Windows.Forms.RadioButton();
			this.rad30 = new System.Windows.Forms.RadioButton();
			this.lblSeniority = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.rad180 = new System.Windows.Forms.RadioButton();
			this.rad90 = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// radQ
			// 
			this.radQ.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radQ.Location = new System.Drawing.Point(8, 40);
			this.radQ.Name = "radQ";
			this.radQ.Size = new System.Drawing.Size(368, 24);
			this.radQ.TabIndex = 0;
			this.radQ.Text = "First quarter after 6 months";
			this.radQ.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// rad6
			// 
			this.rad6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rad6.Location = new System.Drawing.Point(8, 64);
			this.rad6.Name = "rad6";
			this.rad6.Size = new System.Drawing.Size(368, 24);
			this.rad6.TabIndex = 1;
			this.rad6.Text = "First month after 6 months";
			this.rad6.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// rad30
			// 
			this.rad30.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rad30.Location = new System.Drawing.Point(8, 88);
			this.rad30.Name = "rad30";
			this.rad30.Size = new System.Drawing.Size(368, 24);
			this.rad30.TabIndex = 2;
			this.rad30.Text = "First month after 30 days";
			this.rad30.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// lblSeniority
			// 
			this.lblSeniority.Location = new System.Drawing.Point(8, 8);
			this.lblSeniority.Name = "lblSeniority";
			this.lblSeniority.Size = new System.Drawing.Size(368, 23);
			this.lblSeniority.TabIndex = 3;
			this.lblSeniority.Text = "Seniority Begins:";
			this.lblSeniority.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSave
			// 
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(176, 168);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 11;
			this.btnSave.Text = "&Save";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(280, 168);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "&Cancel";
			// 
			// rad180
			// 
			this.rad180.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rad180.Location = new System.Drawing.Point(8, 136);
			this.rad180.Name = "rad180";
			this.rad180.Size = new System.Drawing.Size(368, 24);
			this.rad180.TabIndex = 7;
			this.rad180.Text = "180 days";
			this.rad180.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// rad90
			// 
			this.rad90.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rad90.Location = new System.Drawing.Point(8, 112);
			this.rad90.Name = "rad90";
			this.rad90.Size = new System.Drawing.Size(368, 24);
			this.rad90.TabIndex = 6;
			this.rad90.Text = "90 days";
			this.rad90.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// frmBenefitCalc
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(386, 200);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.rad90,
																		  this.rad180,
																		  this.btnCancel,
																		  this.btnSave,
																		  this.radQ,
																		  this.lblSeniority,
																		  this.rad6,
																		  this.rad30});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBenefitCalc";
			this.ShowInTaskbar = false;
			this.Text = "Benefit Eligible";
			this.ResumeLayout(false);

		}
		#endregion

		private void rad_CheckedChanged(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
			RadioButton rb = (RadioButton) sender;
			// CheckedChanged also fires for the button being unchecked, so only the newly checked
			// button may overwrite the selection.
			if (rb.Checked)
			{
				this.m_dtSelected = (DateTime) rb.Tag;
			}
		}
	}
}
