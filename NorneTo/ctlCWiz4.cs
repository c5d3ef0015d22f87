/*
 * Wizard page that shows leave accrual plans in an embedded plans control, where the user adds,
 * edits and deletes them. Init connects that control to the closed connection and the leave and
 * leave-plan sync objects, then loads the list at once, so this page needs no separate requery
 * call.
 */
namespace NorneTo
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using PrivaFen;
	using WellaRia;
	using TorreRix;
	using WelleFen;

	/// <summary>
	/// Summary description for ctlCWiz4.
	/// </summary>
	public class ctlCWiz4 : System.Windows.Forms.UserControl
	{
		public bool Initialized = false;

		private ctlLeavePlans ctlLeavePlans1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlCWiz4()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		public void Init(SqlConnection closedConnection, RequeryLeaveSync leaveSync, 
			RequerySync leavePlanSync)
		{
			ctlLeavePlans1.Init(closedConnection, leaveSync, leavePlanSync);
			
			// Requery runs after the control's Init so that the control has its connection and
			// syncs before it loads.
			ctlLeavePlans1.Requery();

			Initialized = true;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlLeavePlans1 = new PrivaFen.ctlLeavePlans();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlLeavePlans1
			// 
			this.ctlLeavePlans1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLeavePlans1.Location = new System.Drawing.Point(0, 160);
			this.ctlLeavePlans1.Name = "ctlLeavePlans1";
			this.ctlLeavePlans1.SelectedIndex = -1;
			this.ctlLeavePlans1.Size = new System.Drawing.Size(440, 184);
			this.ctlLeavePlans1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(440, 144);
			this.label1.TabIndex = 1;
			this.label1.Text = "Leave Accrual Plans specify how and when employees accrue leave. You need one plan for each position that accrues leave at a unique rate. \r\n\r\n" +
				"For example, if assistants accrue 5 vacation days and everyone else accrues 10 then you would need two plans. Note that plans can automatically bump up accrual with seniority. For example, you could automatically bump up assistants' accrual after 5 years of employment.\r\n\r\n" +
				"Based on your response in the previous step, the system created the plans below. Use the Add, Edit, and Delete buttons to modify the plans. Click NEXT after you are satisfied.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 144);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(184, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Leave Accrual Plans";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlCWiz4
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label2,
																		  this.label1,
																		  this.ctlLeavePlans1});
			this.Name = "ctlCWiz4";
			this.Size = new System.Drawing.Size(440, 344);
			this.ResumeLayout(false);

		}
		#endregion
	}


}
