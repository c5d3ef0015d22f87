/*
 * Shows an employee's FMLA test results for a requested date as colored labels. Refresh gets every
 * figure from one FMLAs.SummarizeFMLA call on a connection the caller has already opened. It then
 * writes each label and colors it green or red against its own threshold. The two hours-worked
 * labels also share a combined result, so a source that falls short shows black when the other
 * source passes. Reset restores zero text but keeps the colors from the last Refresh.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data.SqlClient;

using WellaRia;
using WelleFen;
using PrisaTia;
using TorreRix;

namespace PrivaFen
{
	public class ctlFMLASummary : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The hour figures from SummarizeFMLA are in seconds, so every comparison uses 1250 * 3600
		/// = 4,500,000.
		/// </summary>
		private const int iFMLA_HOURS_PER_YEAR = 1250;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lblLocationSize;
		private System.Windows.Forms.Label lblEmploymentDays;
		private System.Windows.Forms.Label lblWorkedTimecards;
		private System.Windows.Forms.Label lblWorkedStatus;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label lblMeet;

		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.Container components = null;


		public ctlFMLASummary()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> Clean up any resources being used. </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblWorkedTimecards = new System.Windows.Forms.Label();
			this.lblWorkedStatus = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lblLocationSize = new System.Windows.Forms.Label();
			this.lblEmploymentDays = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.lblMeet = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(208, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Accumulated Duration of Employment**:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.lblWorkedTimecards,
																					this.lblWorkedStatus,
																					this.label3,
																					this.label2});
			this.groupBox1.Location = new System.Drawing.Point(304, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(256, 80);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Hours Worked during Last Year";
			// 
			// lblWorkedTimecards
			// 
			this.lblWorkedTimecards.Location = new System.Drawing.Point(160, 56);
			this.lblWorkedTimecards.Name = "lblWorkedTimecards";
			this.lblWorkedTimecards.Size = new System.Drawing.Size(88, 16);
			this.lblWorkedTimecards.TabIndex = 9;
			this.lblWorkedTimecards.Text = "1000.00 hrs";
			this.lblWorkedTimecards.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblWorkedStatus
			// 
			this.lblWorkedStatus.Location = new System.Drawing.Point(160, 32);
			this.lblWorkedStatus.Name = "lblWorkedStatus";
			this.lblWorkedStatus.Size = new System.Drawing.Size(88, 16);
			this.lblWorkedStatus.TabIndex = 8;
			this.lblWorkedStatus.Text = "1000.00 hrs";
			this.lblWorkedStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(152, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "Based on Timecards:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(152, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Based on Status and Leave:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(48, 32);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(160, 16);
			this.label4.TabIndex = 2;
			this.label4.Text = "Size of Employee\'s Location:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblLocationSize
			// 
			this.lblLocationSize.Location = new System.Drawing.Point(208, 32);
			this.lblLocationSize.Name = "lblLocationSize";
			this.lblLocationSize.Size = new System.Drawing.Size(88, 16);
			this.lblLocationSize.TabIndex = 6;
			this.lblLocationSize.Text = "50 employees";
			this.lblLocationSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblEmploymentDays
			// 
			this.lblEmploymentDays.Location = new System.Drawing.Point(208, 56);
			this.lblEmploymentDays.Name = "lblEmploymentDays";
			this.lblEmploymentDays.Size = new System.Drawing.Size(80, 16);
			this.lblEmploymentDays.TabIndex = 7;
			this.lblEmploymentDays.Text = "10.00 days";
			this.lblEmploymentDays.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 8);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(200, 16);
			this.label5.TabIndex = 8;
			this.label5.Text = "Employer Meets 50 Employee Test:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMeet
			// 
			this.lblMeet.Location = new System.Drawing.Point(208, 8);
			this.lblMeet.Name = "lblMeet";
			this.lblMeet.Size = new System.Drawing.Size(88, 16);
			this.lblMeet.TabIndex = 9;
			this.lblMeet.Text = "Yes";
			this.lblMeet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlFMLASummary
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblMeet,
																		  this.label5,
																		  this.lblEmploymentDays,
																		  this.lblLocationSize,
																		  this.label4,
																		  this.groupBox1,
																		  this.label1});
			this.Name = "ctlFMLASummary";
			this.Size = new System.Drawing.Size(560, 80);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public new void Reset()
		{
			lblMeet.Text = "No";
			lblLocationSize.Text = "0 employee";
			lblEmploymentDays.Text = "0 day";
			lblWorkedStatus.Text = "0 hr";
			lblWorkedTimecards.Text = "0 hr";
		}
		
		private Color GetColor(bool green)
		{
			return (green ? System.Drawing.Color.Green : System.Drawing.Color.Red);
		}

		public new void Refresh(System.Data.SqlClient.SqlConnection openConnection, int employeeID, DateTime requestedDate)
		{
			bool		fIsMet;
			int			iLocationSize, iDaysEmployed, iHoursWorkedStatus, iHoursWorkedTimecards;
			
			FMLAs.SummarizeFMLA(openConnection, employeeID, requestedDate, out fIsMet, out iLocationSize, out iDaysEmployed, out iHoursWorkedStatus, out iHoursWorkedTimecards);
			
			lblMeet.Text = (fIsMet ? "Yes" : "No");
			lblMeet.ForeColor = GetColor(fIsMet);
			
			lblLocationSize.Text = iLocationSize + " employees";
			// The test is strictly greater than 50, so exactly 50 employees shows red.
			lblLocationSize.ForeColor = GetColor(iLocationSize > 50);

			lblEmploymentDays.Text = iDaysEmployed + " days";
			lblEmploymentDays.ForeColor = GetColor(iDaysEmployed >= 365);

			// Integer division truncates: 4,499,999 seconds shows as 1249 hrs and stays below the
			// threshold.
			lblWorkedStatus.Text = (iHoursWorkedStatus / 3600) + " hrs";
			// meets is true when either source reaches 4,500,000 seconds. Each label below is
			// green if its own source reaches it, black if only the other source does, and red if
			// neither does.
			bool meets = iHoursWorkedStatus >= (iFMLA_HOURS_PER_YEAR * 3600) || iHoursWorkedTimecards >= (iFMLA_HOURS_PER_YEAR * 3600);
			lblWorkedStatus.ForeColor = (iHoursWorkedStatus >= (iFMLA_HOURS_PER_YEAR * 3600) ? System.Drawing.Color.Green : (meets ? System.Drawing.Color.Black : System.Drawing.Color.Red));

			lblWorkedTimecards.Text = (iHoursWorkedTimecards / 3600) + " hrs";
			lblWorkedTimecards.ForeColor = (iHoursWorkedTimecards >= (iFMLA_HOURS_PER_YEAR * 3600) ? System.Drawing.Color.Green : (meets ? System.Drawing.Color.Black : System.Drawing.Color.Red));
		}
	}
}
