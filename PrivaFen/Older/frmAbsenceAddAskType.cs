/*
 * Lets the user pick which kind of absence record to create for an employee, then hands off to the
 * matching dialog. A caller opens it through one of the ShowDialog overloads, which store the
 * shared Global and an optional employee ID before showing the form modally. Each option button
 * hides and closes this form, then opens its own dialog with the same Global and employee ID.
 * Cancel, Escape and the Cancel button just close the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace PrivaFen
{
	public class frmAbsenceAddAskType : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnEarnedPaidLeave;
		private System.Windows.Forms.Button btnTardiness;
		private System.Windows.Forms.Button btnFMLA;
        private System.Windows.Forms.Button btnUsedPaidLeave;
        /// <summary>
        /// Stays null until a ShowDialog overload sets it; every click handler reads it, so the
        /// form must be opened through those overloads rather than the base ShowDialog.
        /// </summary>
        private Global m_oGlobal = null;

		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Left empty when no employee is given, so the next dialog opens with no employee chosen.
        /// </summary>
        private NullableID m_oEmployeeID = new NullableID();
		public frmAbsenceAddAskType()
		{
			InitializeComponent();
		}

        public void ShowDialog(IWin32Window owner, Global global)
        {
            MyShowDialog(owner, global, new NullableID());
        }
        public void ShowDialog(IWin32Window owner, Global global, int employeeID)
        {
            MyShowDialog(owner, global, new NullableID(employeeID));
        }
        /// <summary>
        /// Stores the context before the modal loop starts, because the click handlers run inside
        /// base.ShowDialog and need it there.
        /// </summary>
        private void MyShowDialog(IWin32Window owner, Global global, NullableID employeeID)
        {
            m_oGlobal = global;
            m_oEmployeeID = employeeID;
            base.ShowDialog(owner);
        }
		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
		}

        private void btnTardiness_Click(object sender, System.EventArgs e)
        {
            // Hide takes the form off screen at once; Close ends this form's modal loop only after
            // the handler returns, which here means after the next dialog is dismissed.
            this.Hide();
            this.Close();
            frmTardy dlg = new frmTardy();
            dlg.ShowDialogForAdd(this, m_oGlobal.Connection, m_oGlobal.Syncs.LeaveSync, m_oEmployeeID);
        }

        private void btnFMLA_Click(object sender, System.EventArgs e)
        {
            this.Hide();
            this.Close();
            frmFMLAAdd dlg = new frmFMLAAdd();
            dlg.ShowDialog(this, m_oGlobal, m_oEmployeeID);
        }

        private void btnEarnedPaidLeave_Click(object sender, System.EventArgs e)
        {
            this.Hide();
            this.Close();
            frmLeaveEarned dlg = new frmLeaveEarned();
            dlg.ShowDialogForInsert(this, m_oGlobal, m_oEmployeeID);
        }

        private void btnUsedPaidLeave_Click(object sender, System.EventArgs e)
        {
            this.Hide();
            this.Close();
            frmLeavePreAdd dlg = new frmLeavePreAdd();
            // Opens the leave dialog with today as both the start and the end of the range.
            dlg.ShowDialog(this, m_oGlobal, m_oEmployeeID, DateTime.Today, DateTime.Today);
        }

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnEarnedPaidLeave = new System.Windows.Forms.Button();
            this.btnTardiness = new System.Windows.Forms.Button();
            this.btnFMLA = new System.Windows.Forms.Button();
            this.btnUsedPaidLeave = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(120, 168);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 32;
            this.btnCancel.Text = "&Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                     this.btnEarnedPaidLeave,
                                                                                     this.btnTardiness,
                                                                                     this.btnFMLA,
                                                                                     this.btnUsedPaidLeave});
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(216, 152);
            this.groupBox1.TabIndex = 33;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Click one of the options below.";
            // 
            // btnEarnedPaidLeave
            // 
            this.btnEarnedPaidLeave.Location = new System.Drawing.Point(8, 120);
            this.btnEarnedPaidLeave.Name = "btnEarnedPaidLeave";
            this.btnEarnedPaidLeave.Size = new System.Drawing.Size(200, 24);
            this.btnEarnedPaidLeave.TabIndex = 15;
            this.btnEarnedPaidLeave.Text = "Adjust Accumulated Leave";
            this.btnEarnedPaidLeave.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEarnedPaidLeave.Click += new System.EventHandler(this.btnEarnedPaidLeave_Click);
            // 
            // btnTardiness
            // 
            this.btnTardiness.Location = new System.Drawing.Point(8, 56);
            this.btnTardiness.Name = "btnTardiness";
            this.btnTardiness.Size = new System.Drawing.Size(200, 24);
            this.btnTardiness.TabIndex = 14;
            this.btnTardiness.Text = "Record Tardiness";
            this.btnTardiness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTardiness.Click += new System.EventHandler(this.btnTardiness_Click);
            // 
            // btnFMLA
            // 
            this.btnFMLA.Location = new System.Drawing.Point(8, 88);
            this.btnFMLA.Name = "btnFMLA";
            this.btnFMLA.Size = new System.Drawing.Size(200, 24);
            this.btnFMLA.TabIndex = 13;
            this.btnFMLA.Text = "Schedule / Check Available FMLA";
            this.btnFMLA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnFMLA.Click += new System.EventHandler(this.btnFMLA_Click);
            // 
            // btnUsedPaidLeave
            // 
            this.btnUsedPaidLeave.Location = new System.Drawing.Point(8, 24);
            this.btnUsedPaidLeave.Name = "btnUsedPaidLeave";
            this.btnUsedPaidLeave.Size = new System.Drawing.Size(200, 24);
            this.btnUsedPaidLeave.TabIndex = 11;
            this.btnUsedPaidLeave.Text = "Schedule / Check Available Leave";
            this.btnUsedPaidLeave.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUsedPaidLeave.Click += new System.EventHandler(this.btnUsedPaidLeave_Click);
            // 
            // frmAbsenceAddAskType
            // 
            this.AcceptButton = this.btnUsedPaidLeave;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(234, 200);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.groupBox1,
                                                                          this.btnCancel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbsenceAddAskType";
            this.ShowInTaskbar = false;
            this.Text = "Record Absence";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
