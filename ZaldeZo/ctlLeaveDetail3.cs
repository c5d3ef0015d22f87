/*
 * Adds a "Change Accrual..." button to the leave detail list and opens the accrual plan dialog for
 * the filtered employee. The owner must assign all three delegates before the button is used:
 * fnCleanSeniority decides whether the dialog may open, and the other two supply its seniority
 * date and full name. SetPermission stores the accrual permission, enables the button from it and
 * passes the pending and approved permissions on to the base overload.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;
using PrivaFen;

namespace ZaldeZo
{
	internal class ctlLeaveDetail3 : ctlLeaveDetail2
	{
		private System.Windows.Forms.Button btnChangeAccrual;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private WelleFen.ReadWriteEnum m_iAccrualPermission;
		public WelleFen.ReadWriteEnum AccrualPermission
		{
			get{return m_iAccrualPermission;}
		}

		public ReturnBoolDelegate fnCleanSeniority = null;
		public ReturnDateTimeDelegate fnGetSeniority = null;
		public ReturnStringDelegate fnGetFullName = null;

		public ctlLeaveDetail3()
		{
			InitializeComponent();
		}
		
		public void SetPermission(ReadWriteCreateDeleteEnum pendingPermission, WriteCreateDeleteEnum approvedPermission, ReadWriteEnum accrualPlanPermission)
		{
			m_iAccrualPermission = accrualPlanPermission;
			// Any level other than NoPermission enables the button, so read-only accrual access
			// can still open the dialog.
			this.btnChangeAccrual.Enabled = (accrualPlanPermission != ReadWriteEnum.NoPermission);
			SetPermission(pendingPermission, approvedPermission);
		}

		private void btnChangeAccrual_Click(object sender, System.EventArgs e)
		{
			ShowAccrualPlans();
		}
		public void ShowAccrualPlans()
		{
			Debug.AssertIfNull(fnCleanSeniority,"fnCleanSeniority");
			// A false result stops here and no dialog is shown; fnGetSeniority and fnGetFullName
			// are called only after it returns true, and they are not null-checked.
			if (fnCleanSeniority())
			{
				// The using block disposes the form once the modal dialog closes.
				using (frmLeaveMultiple frm = new frmLeaveMultiple())
				{
					frm.ShowDialog(this
						,this.m_oGlobal
						,this.m_oFilterCriteriaEmployees.EmployeeID.ID
						,this.fnGetSeniority()
						,this.fnGetFullName());
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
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
			this.btnChangeAccrual = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnAddFam
			// 
			this.btnAddFam.Location = new System.Drawing.Point(352, 31);
			// 
			// btnAdjust
			// 
			this.btnAdjust.Location = new System.Drawing.Point(352, 62);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(352, 124);
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(352, 93);
			// 
			// btnChangeAccrual
			// 
			this.btnChangeAccrual.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnChangeAccrual.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnChangeAccrual.Location = new System.Drawing.Point(352, 155);
			this.btnChangeAccrual.Name = "btnChangeAccrual";
			this.btnChangeAccrual.Size = new System.Drawing.Size(96, 24);
			this.btnChangeAccrual.TabIndex = 8;
			this.btnChangeAccrual.Text = "&Change Accrual...";
			this.btnChangeAccrual.Click += new System.EventHandler(this.btnChangeAccrual_Click);
			// 
			// ctlLeaveDetail3
			// 
			this.Controls.Add(this.btnAddFam);
			this.Controls.Add(this.btnAdjust);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.lvItems);
			this.Controls.Add(this.btnChangeAccrual);
			this.Name = "ctlLeaveDetail3";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
