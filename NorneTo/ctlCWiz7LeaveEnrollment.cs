/*
 * Wizard page that shows the leave plans and each employee's leave accrual, with links to set or
 * clear everyone's accrual at once. Loading is split in two: the static Prequery reads leave
 * types, accrual, enrollment and plans over a connection the caller opens, and Requery later hands
 * those arrays to the two display controls. Init must run first. It keeps the global object for
 * the link dialogs and clears Requeried, which Requery sets, so callers can tell whether the page
 * has been filled since the last Init.
 */
using System;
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
	public class ctlCWiz7LeaveEnrollment : System.Windows.Forms.UserControl
	{
		private PrivaFen.ctlAccrual ctlAccrual1;
		private System.Windows.Forms.Label label2;
		private PrivaFen.ctlLeavePlans ctlLeavePlans1;
		private System.Windows.Forms.LinkLabel lnkSetAllAccrual;
		private System.Windows.Forms.LinkLabel lnkClearAllAccrual;
		private PrisaTia.ctlAxNote ctlAxNote1;
		/// <summary>
		/// False after Init, true after Requery; no code in this class reads it.
		/// </summary>
		public bool Requeried;
 
		private Global m_oGlobal;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlCWiz7LeaveEnrollment()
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
			m_oGlobal = global;
			// The accrual grid gets today's date and a fresh employee filter, the same values
			// Prequery uses, so both work on the same view.
			ctlAccrual1.Init(global, DateTime.Today, new FilterCriteriaEmployees());
            ctlLeavePlans1.Init(global);
			Requeried = false;
		}

		// --------------------------------------------------------------------
		public static void Prequery
		(
            SqlConnection openConnection,
            out LeaveTypeSelect[] types,
            out AccrualSummary[][] accrual,
            out LAPEnrollment[] lapEnrollment,
            out LeavePlanX[] plans
		)
		{
			// Static and touching no controls, so it needs only an open connection, which the
			// caller owns and closes.
			ctlAccrual.Prequery
			(
                openConnection,
				DateTime.Today,
				new FilterCriteriaEmployees(),
				out types,
				out accrual,
				out lapEnrollment
			);

			plans = LeavePlans.List(openConnection);
		}


		// --------------------------------------------------------------------
		public void Requery
		(
            LeaveTypeSelect[] types, 
            AccrualSummary[][] accrual, 
            LAPEnrollment[] lapEnrollment,
            LeavePlanX[] plans
		)
		{
			// Pass the four arrays exactly as Prequery returned them.
			ctlAccrual1.Requery(types, accrual, lapEnrollment);
            ctlLeavePlans1.Requery(plans);
			Requeried = true;
		}

		// --------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		// --------------------------------------------------------------------
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlAccrual1 = new PrivaFen.ctlAccrual();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlLeavePlans1 = new PrivaFen.ctlLeavePlans();
            this.lnkSetAllAccrual = new System.Windows.Forms.LinkLabel();
            this.lnkClearAllAccrual = new System.Windows.Forms.LinkLabel();
            this.ctlAxNote1 = new PrisaTia.ctlAxNote();
            this.SuspendLayout();
            // 
            // ctlAccrual1
            // 
            this.ctlAccrual1.AllowDelete = false;
            this.ctlAccrual1.AllowNew = false;
            this.ctlAccrual1.AllowSorting = false;
            this.ctlAccrual1.AlternatingBackColor = System.Drawing.Color.Azure;
            this.ctlAccrual1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlAccrual1.Caption = "Leave Accrual";
            this.ctlAccrual1.ColumnHeadersVisible = true;
            this.ctlAccrual1.Location = new System.Drawing.Point(8, 176);
            this.ctlAccrual1.Name = "ctlAccrual1";
            this.ctlAccrual1.PermissionDenied = false;
            this.ctlAccrual1.ReadOnly = false;
            this.ctlAccrual1.RowHeaderBase = -1;
            this.ctlAccrual1.RowHeaderColumnIndex = 0;
            this.ctlAccrual1.RowHeaderRightAlign = false;
            this.ctlAccrual1.RowHeadersVisible = true;
            this.ctlAccrual1.RowHeaderWidth = 180;
            this.ctlAccrual1.Size = new System.Drawing.Size(616, 168);
            this.ctlAccrual1.TabIndex = 30;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(184, 16);
            this.label2.TabIndex = 0;
            this.label2.Text = "Leave Accrual Plans";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ctlLeavePlans1
            // 
            this.ctlLeavePlans1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlLeavePlans1.Location = new System.Drawing.Point(8, 16);
            this.ctlLeavePlans1.Name = "ctlLeavePlans1";
            this.ctlLeavePlans1.SelectedIndex = -1;
            this.ctlLeavePlans1.Size = new System.Drawing.Size(616, 112);
            this.ctlLeavePlans1.TabIndex = 10;
            // 
            // lnkSetAllAccrual
            // 
            this.lnkSetAllAccrual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkSetAllAccrual.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
            this.lnkSetAllAccrual.Location = new System.Drawing.Point(280, 344);
            this.lnkSetAllAccrual.Name = "lnkSetAllAccrual";
            this.lnkSetAllAccrual.Size = new System.Drawing.Size(272, 16);
            this.lnkSetAllAccrual.TabIndex = 60;
            this.lnkSetAllAccrual.TabStop = true;
            this.lnkSetAllAccrual.Text = "Click here to set everyone\'s accrual to the same plan.";
            this.lnkSetAllAccrual.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lnkSetAllAccrual.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSetAllAccrual_LinkClicked);
            // 
            // lnkClearAllAccrual
            // 
            this.lnkClearAllAccrual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkClearAllAccrual.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
            this.lnkClearAllAccrual.Location = new System.Drawing.Point(8, 344);
            this.lnkClearAllAccrual.Name = "lnkClearAllAccrual";
            this.lnkClearAllAccrual.Size = new System.Drawing.Size(240, 16);
            this.lnkClearAllAccrual.TabIndex = 40;
            this.lnkClearAllAccrual.TabStop = true;
            this.lnkClearAllAccrual.Text = "Click here to clear everyone\'s leave accrual.";
            this.lnkClearAllAccrual.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lnkClearAllAccrual.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkClearAllAccrual_LinkClicked);
            // 
            // ctlAxNote1
            // 
            this.ctlAxNote1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ctlAxNote1.Lines = new string[] {
        "The table below shows current leave accrual. Click the CHANGE ACCRUAL buttons to" +
            " make changes. Click the links at the bottom to set accrual for everyone at once" +
            ". Click NEXT when you are satisfied."};
            this.ctlAxNote1.Location = new System.Drawing.Point(8, 136);
            this.ctlAxNote1.Name = "ctlAxNote1";
            this.ctlAxNote1.Size = new System.Drawing.Size(616, 32);
            this.ctlAxNote1.TabIndex = 20;
            // 
            // ctlCWiz7LeaveEnrollment
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.ctlAxNote1,
            this.lnkClearAllAccrual,
            this.lnkSetAllAccrual,
            this.label2,
            this.ctlLeavePlans1,
            this.ctlAccrual1});
            this.Name = "ctlCWiz7LeaveEnrollment";
            this.Size = new System.Drawing.Size(632, 360);
            this.ResumeLayout(false);

        }
		#endregion

        private void lnkSetAllAccrual_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Uses the global kept by Init, so this link works only after Init has run.
            frmLeavePlansSetAll.ShowDialog(this, m_oGlobal);
        }

        private void lnkClearAllAccrual_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Same as the set-all link: the dialog gets the global stored by Init.
            frmLeavePlansClearAll.ShowDialog(this, m_oGlobal);
        }
	}
}
