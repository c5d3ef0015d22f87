/*
 * Edits one pay table's name, grades and steps and saves them together. ShowDialogForUpdate loads
 * the name and both controls from the table ID and returns true only when OK saved. OK writes the
 * name, the grades and the steps in one transaction. Only after the commit do the controls accept
 * their changes and the pay and position syncs requery, so other views reload.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ApexRecruitmentCtls
{
	/// <summary>
	/// Sets up one pay table: its name, its grades (ctlPayGrades) and its steps (ctlPaySteps).
	/// OK writes all three in one transaction and tells the pay sync.
	/// </summary>
	public class frmPayTable : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private ApexRecruitmentCtls.ctlPayGrades ctlPayGrades1;
		private ApexRecruitmentCtls.ctlPaySteps ctlPaySteps1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		private int m_iTableID;

		public frmPayTable()
		{
			InitializeComponent();
		}

		public bool ShowDialogForUpdate(IWin32Window owner, QuaroTo.Global global, int tableID)
		{
			m_oGlobal = global;
			m_iTableID = tableID;
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
				txtName.Text = PayTables.Select(oConnection, tableID).Text;
			ctlPayGrades1.Init(global, tableID);
			ctlPayGrades1.Requery();
			ctlPaySteps1.Init(global, tableID);
			ctlPaySteps1.Requery();
			return ShowDialog(owner) == DialogResult.OK;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				// All three writes share this transaction, so a failure in any of them stores
				// none.
				SqlTransaction transaction = oConnection.BeginTransaction();
				try
				{
					PayTables.Update(transaction, m_iTableID, txtName.Text);
					ctlPayGrades1.Save(transaction);
					ctlPaySteps1.Save(transaction);
					transaction.Commit();
				}
				catch (SqlException ex)
				{
					// A failing rollback is ignored so the user sees the original save error, and
					// the dialog stays open for another try.
					try { transaction.Rollback(); }
					catch { }
					StandardMsgs.Err(this, ex.Message, "Save Failed");
					return;
				}
			}
			// Changes are accepted only after a commit, so a failed save leaves the controls'
			// edits pending.
			ctlPayGrades1.AcceptChanges();
			ctlPaySteps1.AcceptChanges();
			// The reasons are bit flags, so one requery covers table, grade and step changes.
			// Positions are told separately that pay grade data changed.
			m_oGlobal.Syncs.PaySync.Requery(QuaroTo.RequeryPayReasonEnum.TableChanged | QuaroTo.RequeryPayReasonEnum.GradeChanged | QuaroTo.RequeryPayReasonEnum.StepChanged);
			m_oGlobal.Syncs.PositionsSync2.Requery(QuaroTo.RequeryPositionReasonEnum.PayGrade);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.ctlPayGrades1 = new ApexRecruitmentCtls.ctlPayGrades();
			this.ctlPaySteps1 = new ApexRecruitmentCtls.ctlPaySteps();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 11);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(80, 16);
			this.lblName.Text = "Pay Table:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(88, 8);
			this.txtName.MaxLength = 50;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(272, 20);
			this.txtName.TabIndex = 0;
			// 
			// ctlPayGrades1
			// 
			this.ctlPayGrades1.Location = new System.Drawing.Point(8, 40);
			this.ctlPayGrades1.Name = "ctlPayGrades1";
			this.ctlPayGrades1.Size = new System.Drawing.Size(352, 256);
			this.ctlPayGrades1.TabIndex = 1;
			this.ctlPayGrades1.Caption = "Pay Grades";
			// 
			// ctlPaySteps1
			// 
			this.ctlPaySteps1.Location = new System.Drawing.Point(368, 40);
			this.ctlPaySteps1.Name = "ctlPaySteps1";
			this.ctlPaySteps1.Size = new System.Drawing.Size(352, 256);
			this.ctlPaySteps1.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(520, 304);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(624, 304);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// frmPayTable
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(728, 336);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.ctlPaySteps1,
																		  this.ctlPayGrades1,
																		  this.txtName,
																		  this.lblName});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPayTable";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Pay Table Set Up";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
