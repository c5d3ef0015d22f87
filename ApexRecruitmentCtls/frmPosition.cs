/*
 * Adds or edits one position in a modal dialog. The insert path starts from a new Position with
 * the first FLSA status, and the update path reads the stored position and keeps its ID. SetValues
 * copies the Position into the panel and marks it clean. OK copies the panel back, turns the typed
 * pay grade name into an ID, and inserts or updates depending on whether an ID is held. A
 * successful save requeries the position sync and makes ShowDialog return true.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ApexRecruitmentCtls
{
	/// <summary>
	/// Adds or edits one position in a ctlPosition panel. Fields the panel does not show keep
	/// the values read from the database. Saving tells the position sync to reload its views.
	/// </summary>
	public class frmPosition : System.Windows.Forms.Form
	{
		private ApexRecruitmentCtls.ctlPosition ctlPosition1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		private Position m_oPosition;
		/// <summary>
		/// Null until a position is loaded or inserted. OK inserts while it is null and updates the
		/// row with this ID otherwise.
		/// </summary>
		private NullableInt m_iPositionID = NullableInt.Null;

		public frmPosition()
		{
			InitializeComponent();
		}

		public bool ShowDialogForInsert(IWin32Window owner, QuaroTo.Global global)
		{
			// Init sets up the panel with an open connection and the company currency before any
			// values are put into it.
			Init(global);
			m_oPosition = new Position();
			// A new position starts with the first FLSA status, as an imported one does.
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
				m_oPosition.FLSAID = FLSAStatuses.GetFirstFLSAStatusID(oConnection, TriState.Null).ID;
			SetValues();
			this.Text = "Add Position";
			return ShowDialog(owner) == DialogResult.OK;
		}

		public bool ShowDialogForUpdate(IWin32Window owner, QuaroTo.Global global, int positionID)
		{
			Init(global);
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
				m_oPosition = Positions.Select(oConnection, positionID);
			m_iPositionID.ID = positionID;
			SetValues();
			return ShowDialog(owner) == DialogResult.OK;
		}

		private void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
				ctlPosition1.InitWithOpenConnection(oConnection, m_oGlobal.CompanySettings.Currency);
		}

		private void SetValues()
		{
			ctlPosition1.JobTitle = m_oPosition.JobTitle;
			ctlPosition1.CategoryID = m_oPosition.CategoryID;
			ctlPosition1.StatusID = m_oPosition.StatusID;
			ctlPosition1.FTE = m_oPosition.FTE;
			ctlPosition1.Active = m_oPosition.Active;
			ctlPosition1.Note = m_oPosition.Note;
			// Only a PositionSelect read from the database carries a pay grade name; for a new
			// Position the panel's grade is left as it is.
			if (m_oPosition is PositionSelect)
				ctlPosition1.PayGrade = ((PositionSelect)m_oPosition).PayGrade;
			ctlPosition1.PayRange = m_oPosition.PayRange;
			ctlPosition1.PayRangeMinimum = m_oPosition.PayRangeMinimum;
			ctlPosition1.PayRangeMaximum = m_oPosition.PayRangeMaximum;
			ctlPosition1.PayRangePeriodID = m_oPosition.PayRangePeriodID;
			// The annualized figures are recomputed from the copied pay range, and Dirty is
			// cleared afterwards so that loading does not count as an edit.
			ctlPosition1.UpdateAnnualize();
			ctlPosition1.Dirty = false;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A blank or all-space job title stops the save and keeps the dialog open.
			if (ctlPosition1.JobTitle.Trim().Length == 0)
			{
				StandardMsgs.Inform(this, "Enter a job title.", "Job Title");
				return;
			}
			m_oPosition.JobTitle = ctlPosition1.JobTitle;
			m_oPosition.CategoryID = ctlPosition1.CategoryID;
			m_oPosition.StatusID = ctlPosition1.StatusID;
			m_oPosition.FTE = ctlPosition1.FTE;
			m_oPosition.Active = ctlPosition1.Active;
			m_oPosition.Note = ctlPosition1.Note;
			m_oPosition.PayRange = ctlPosition1.PayRange;
			m_oPosition.PayRangeMinimum = ctlPosition1.PayRangeMinimum;
			m_oPosition.PayRangeMaximum = ctlPosition1.PayRangeMaximum;
			m_oPosition.PayRangePeriodID = ctlPosition1.PayRangePeriodID;
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				// The typed pay grade, or the first one when none is typed; a position needs one.
				string tPayGrade = ctlPosition1.PayGrade.Trim();
				// Example: an empty entry takes the first pay grade ID and the loop changes
				// nothing. An entry "a1" is compared with every grade without regard to case, and
				// the first grade named "A1" wins because later matches find the ID already set.
				NullableInt iPayGradeID = tPayGrade.Length == 0 ? PayGrades.GetFirstPayGradeIDv25(oConnection) : NullableInt.Null;
				foreach (PayGradeSelect grade in PayGrades.List(oConnection, NullableInt.Null))
					if (iPayGradeID.IsNull && String.Compare(grade.Grade, tPayGrade, true) == 0)
						iPayGradeID = NullableInt.Int(grade.GradeID);
				// No matching grade, or no first grade for an empty entry, leaves the ID null and
				// the dialog open.
				if (iPayGradeID.IsNull)
				{
					StandardMsgs.Inform(this, "Enter a pay grade of a pay table (Positions > Pay Tables...).", "Pay Grade");
					return;
				}
				m_oPosition.PayGradeID = iPayGradeID.ID;
				// After an insert the new ID is kept, so a further save from this form would
				// update that row.
				if (m_iPositionID.IsNull)
					m_iPositionID.ID = m_oPosition.Insert(oConnection);
				else
					m_oPosition.Update(oConnection, m_iPositionID.ID);
			}
			m_oGlobal.Syncs.PositionsSync2.Requery(QuaroTo.RequeryPositionReasonEnum.PositionChanged);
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
			this.ctlPosition1 = new ApexRecruitmentCtls.ctlPosition();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlPosition1
			// 
			this.ctlPosition1.Location = new System.Drawing.Point(8, 8);
			this.ctlPosition1.Name = "ctlPosition1";
			this.ctlPosition1.Size = new System.Drawing.Size(672, 280);
			this.ctlPosition1.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(480, 296);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(584, 296);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmPosition
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(688, 328);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.ctlPosition1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPosition";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Position";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
