/*
 * Wizard page that lists the stored leave accrual plans so the user can review and edit them
 * before moving on. It forwards Init and Requery to the hosted ctlLeavePlans1, so Init has to run
 * before the list can load. It also offers a link that explains where leave types and plans can be
 * changed after the wizard.
 */
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using ObveMex;
using QuaroTo;
using ApexOrgCtls;
using GarriTia;
using ApexSecurity;
using SelriVel;


using PrivaFen;

namespace NorneTo
{
	public class ctlCWiz6LeavePlans : System.Windows.Forms.UserControl
	{
		private PrivaFen.ctlLeavePlans ctlLeavePlans1;
		private System.Windows.Forms.Label label2;
		private PrisaTia.ctlAxNote ctlAxNote1;
		private System.Windows.Forms.LinkLabel lnkTip;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlCWiz6LeavePlans()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        // --------------------------------------------------------------------
        public void Init
        (
            Global global
        )
        {
            // The global object is handed straight to the list control; this page keeps no copy.
            ctlLeavePlans1.Init(global);
        }

        // --------------------------------------------------------------------
        public void Requery()
        {
            // No data is passed in; ctlLeavePlans1 reloads using what Init gave it.
            ctlLeavePlans1.Requery();
        }

        private void lnkTip_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Shows a message only; no data is read or changed.
            StandardMsgs.Inform
            (
                this,
                "After you complete the wizard, you can add types of leave and change your accrual plans by clicking \"Leave > Set Up Leave\" on the main menu.",
                "How to Change Types of Leave and Accrual"
            );
        }
        // --------------------------------------------------------------------
        protected override void Dispose( bool disposing )
		{
			// Only a disposing call releases the designer container; the base class runs in both
			// cases.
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
            this.ctlLeavePlans1 = new PrivaFen.ctlLeavePlans();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlAxNote1 = new PrisaTia.ctlAxNote();
            this.lnkTip = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // ctlLeavePlans1
            // 
            this.ctlLeavePlans1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLeavePlans1.Location = new System.Drawing.Point(8, 72);
            this.ctlLeavePlans1.Name = "ctlLeavePlans1";
            this.ctlLeavePlans1.SelectedIndex = -1;
            this.ctlLeavePlans1.Size = new System.Drawing.Size(424, 248);
            this.ctlLeavePlans1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(184, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Leave Accrual Plans";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ctlAxNote1
            // 
            this.ctlAxNote1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlAxNote1.Lines = new string[] {
        "Leave Accrual Plans specify how and when employees accrue leave. Based on your r" +
            "esponse in the previous step, the system created the plans below. Click the ADD," +
            " EDIT and DELETE buttons to modify the plans. Click NEXT after you are satisfied" +
            "."};
            this.ctlAxNote1.Location = new System.Drawing.Point(8, 0);
            this.ctlAxNote1.Name = "ctlAxNote1";
            this.ctlAxNote1.Size = new System.Drawing.Size(424, 48);
            this.ctlAxNote1.TabIndex = 3;
            // 
            // lnkTip
            // 
            this.lnkTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkTip.Location = new System.Drawing.Point(8, 320);
            this.lnkTip.Name = "lnkTip";
            this.lnkTip.Size = new System.Drawing.Size(312, 24);
            this.lnkTip.TabIndex = 4;
            this.lnkTip.TabStop = true;
            this.lnkTip.Text = "What should I do if I need to add other types of leave?";
            this.lnkTip.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lnkTip.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTip_LinkClicked);
            // 
            // ctlCWiz6LeavePlans
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lnkTip,
            this.ctlAxNote1,
            this.label2,
            this.ctlLeavePlans1});
            this.Name = "ctlCWiz6LeavePlans";
            this.Size = new System.Drawing.Size(440, 344);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
