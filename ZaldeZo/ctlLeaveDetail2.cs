/*
 * Extends the leave list with two buttons, one that adds family or medical leave and one that adds
 * an earned-leave adjustment. SetPermission splits the rights: pending-leave rights drive the base
 * buttons and the family button, and approved-leave rights drive the adjustment button. The
 * adjustment dialog preselects a leave type when one can be identified.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using QuaroTo;
using WelleFen;
using WellaRia;
using PrisaTia;
using PrivaFen;

namespace ZaldeZo
{
    internal class ctlLeaveDetail2 : ctlLeaveDetail
    {
        protected System.Windows.Forms.Button btnAddFam;
        protected System.Windows.Forms.Button btnAdjust;

        /// <summary>
        /// Each button is enabled only when its Create bit is set.
        /// </summary>
        public void SetPermission(WelleFen.ReadWriteCreateDeleteEnum pendingPermission, WelleFen.WriteCreateDeleteEnum approvedPermission)
        {
            base.SetPermission(pendingPermission);
            this.btnAdjust.Enabled = !((approvedPermission & WriteCreateDeleteEnum.Create) == 0);
            this.btnAddFam.Enabled = !((pendingPermission & ReadWriteCreateDeleteEnum.Create) == 0);
        }
        private System.ComponentModel.Container components = null;

        public ctlLeaveDetail2()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnAddFam = new System.Windows.Forms.Button();
            this.btnAdjust = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(352, 128);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(352, 96);
            // 
            // btnAddFam
            // 
            this.btnAddFam.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddFam.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAddFam.Location = new System.Drawing.Point(352, 32);
            this.btnAddFam.Name = "btnAddFam";
            this.btnAddFam.Size = new System.Drawing.Size(96, 24);
            this.btnAddFam.TabIndex = 315;
            this.btnAddFam.Text = "+ Family/Med";
            this.btnAddFam.Click += new System.EventHandler(this.btnAddFam_Click);
            // 
            // btnAdjust
            // 
            this.btnAdjust.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdjust.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAdjust.Location = new System.Drawing.Point(352, 64);
            this.btnAdjust.Name = "btnAdjust";
            this.btnAdjust.Size = new System.Drawing.Size(96, 24);
            this.btnAdjust.TabIndex = 316;
            this.btnAdjust.Text = "+ Adjustment";
            this.btnAdjust.Click += new System.EventHandler(this.btnAdjust_Click);
            // 
            // ctlLeaveDetail2
            // 
            this.Controls.Add(this.btnAddFam);
            this.Controls.Add(this.btnAdjust);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lvItems);
            this.Name = "ctlLeaveDetail2";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Passes true as the last argument, unlike the base AddObject.
        /// </summary>
        private void btnAddFam_Click(object sender, System.EventArgs e)
        {
            frmLeaveUsed f = new frmLeaveUsed();
            f.ShowForInsert(WelleFen.WindowUtilities.GetMDIParent(ParentForm), m_oGlobal, m_oFilterCriteriaEmployees.EmployeeID, true);
        }

        /// <summary>
        /// Uses the filter's type mask when exactly one bit is set. For example, a mask of 4 gives
        /// ID 4, while 6 falls back to the selected item's TypeMask. If neither has a single bit,
        /// iLeaveTypesID stays Null.
        /// </summary>
        private void btnAdjust_Click(object sender, System.EventArgs e)
        {
            NullableInt iLeaveTypesID = NullableInt.Null;
            if (MathUtilities.IsSingleBitSelected(m_oTypeFilter.TypesOfLeaveOrMask))
                iLeaveTypesID.ID = m_oTypeFilter.TypesOfLeaveOrMask;
            else if (this.SelectedObject != null && this.SelectedObject is WellaRia.LeaveListItem)
            {
                WellaRia.LeaveListItem li = (WellaRia.LeaveListItem)this.SelectedObject;
                if (MathUtilities.IsSingleBitSelected(li.TypeMask))
                    iLeaveTypesID.ID = li.TypeMask;
            }

            using (PrivaFen.frmLeaveEarned f = new PrivaFen.frmLeaveEarned())
            {
                f.ShowDialogForInsert(this, m_oGlobal, m_oFilterCriteriaEmployees.EmployeeID, iLeaveTypesID);
            }
        }
    }
}
