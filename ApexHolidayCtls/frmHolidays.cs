/*
 * Edits one holiday plan's annual and nonrecurring holidays in two grids, with the plan picked
 * from a selector. ShowDialog stores the session, applies the current user's Holidays permission
 * to both grids, loads the selected plan and only then shows the form modally. Grid edits enable
 * Apply, and Save writes both grids in one transaction. Closing the form or switching plans first
 * asks whether to save pending edits, and the button beside the selector opens the holiday plan
 * list dialog.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ApexHolidayCtls
{
	public class frmHolidays : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private SelriVel.ctlSelectHolidayPlan ctlSelectHolidayPlan1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnHolidayPlans;
		private PelreTia.ctlCustomHolidays ctlCustomHolidays1;
		private PelreTia.ctlAnnualHolidays ctlAnnualHolidays1;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;

		public frmHolidays() {
			InitializeComponent();
		}

		/// <summary>
		/// Use this overload rather than the plain ShowDialog, because it sets m_oGlobal, which
		/// Save and every event handler need to open connections.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;

			ctlCustomHolidays1.Init(m_oGlobal.ConnectionString);
			ctlAnnualHolidays1.Init(m_oGlobal.ConnectionString);
			
			// The selector must be requeried before the grids load, since both grids read the plan
			// ID from its SelectedInt.
			ctlSelectHolidayPlan1.Init(m_oGlobal, "");
			ctlSelectHolidayPlan1.Requery();

			// Starts disabled so a freshly loaded plan counts as having no unsaved edits.
			btnSave.Enabled = false;

			WriteCreateDeleteEnum enPermission; 

			// The finally block disposes the connection even when the permission lookup or a grid
			// load throws; such an exception also skips showing the dialog.
			SqlConnection conn = m_oGlobal.OpenConnection();
			try
			{
				// One permission on holiday plans governs both grids.
				enPermission = Permissions.GetPermissionOnObjectForCurrentUser(conn, PermissionObjectWCDEnum.Holidays);
				ctlCustomHolidays1.SetPermission(enPermission);
				ctlAnnualHolidays1.SetPermission(enPermission);

				// Both grids share the open connection and load the same plan ID.
				ctlCustomHolidays1.Requery(conn, ctlSelectHolidayPlan1.SelectedInt);
				ctlAnnualHolidays1.Requery(conn, ctlSelectHolidayPlan1.SelectedInt);
			}
			finally
			{
				if (conn != null)
				{
					conn.Dispose();
				}
			}
			
			// Calls the base modal overload once setup and loading are done.
			this.ShowDialog(owner);
		}

		/// <summary>
		///	Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.ctlCustomHolidays1 = new PelreTia.ctlCustomHolidays();
			this.ctlAnnualHolidays1 = new PelreTia.ctlAnnualHolidays();
			this.ctlSelectHolidayPlan1 = new SelriVel.ctlSelectHolidayPlan();
			this.label1 = new System.Windows.Forms.Label();
			this.btnHolidayPlans = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(360, 648);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 26);
			this.btnSave.TabIndex = 30;
			this.btnSave.Text = "&Apply";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(464, 648);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 26);
			this.btnClose.TabIndex = 35;
			this.btnClose.Text = "&Close";
			// 
			// ctlCustomHolidays1
			// 
			this.ctlCustomHolidays1.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlCustomHolidays1.Caption = "Nonrecurring holidays";
			this.ctlCustomHolidays1.ColumnHeadersVisible = true;
			this.ctlCustomHolidays1.Location = new System.Drawing.Point(8, 232);
			this.ctlCustomHolidays1.Name = "ctlCustomHolidays1";
			this.ctlCustomHolidays1.PermissionDenied = false;
			this.ctlCustomHolidays1.ReadOnly = false;
			this.ctlCustomHolidays1.RowHeaderWidth = 35;
			this.ctlCustomHolidays1.Size = new System.Drawing.Size(552, 408);
			this.ctlCustomHolidays1.TabIndex = 20;
			this.ctlCustomHolidays1.DirtyRaised += new System.EventHandler(this.EnableSave);
			// 
			// ctlAnnualHolidays1
			// 
			this.ctlAnnualHolidays1.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlAnnualHolidays1.Caption = "Holidays that recur on the same month and same day every year";
			this.ctlAnnualHolidays1.ColumnHeadersVisible = true;
			this.ctlAnnualHolidays1.Location = new System.Drawing.Point(8, 48);
			this.ctlAnnualHolidays1.Name = "ctlAnnualHolidays1";
			this.ctlAnnualHolidays1.PermissionDenied = false;
			this.ctlAnnualHolidays1.ReadOnly = false;
			this.ctlAnnualHolidays1.RowHeaderWidth = 35;
			this.ctlAnnualHolidays1.Size = new System.Drawing.Size(552, 176);
			this.ctlAnnualHolidays1.TabIndex = 10;
			this.ctlAnnualHolidays1.DirtyRaised += new System.EventHandler(this.EnableSave);
			// 
			// ctlSelectHolidayPlan1
			// 
			this.ctlSelectHolidayPlan1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlSelectHolidayPlan1.Location = new System.Drawing.Point(80, 8);
			this.ctlSelectHolidayPlan1.MaxDropDownItems = 8;
			this.ctlSelectHolidayPlan1.Name = "ctlSelectHolidayPlan1";
			this.ctlSelectHolidayPlan1.Size = new System.Drawing.Size(178, 21);
			this.ctlSelectHolidayPlan1.TabIndex = 2;
			this.ctlSelectHolidayPlan1.MaybeCancel += new System.ComponentModel.CancelEventHandler(this.ctlSelectHolidayPlan1_MaybeCancel);
			this.ctlSelectHolidayPlan1.SelectionChangeCommitted += new System.EventHandler(this.ctlSelectHolidayPlan1_SelectionChangeCommitted);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 21);
			this.label1.TabIndex = 1;
			this.label1.Text = "&Holiday Plan";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnHolidayPlans
			// 
			this.btnHolidayPlans.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnHolidayPlans.Location = new System.Drawing.Point(264, 8);
			this.btnHolidayPlans.Name = "btnHolidayPlans";
			this.btnHolidayPlans.Size = new System.Drawing.Size(24, 24);
			this.btnHolidayPlans.TabIndex = 5;
			this.btnHolidayPlans.Text = "...";
			this.btnHolidayPlans.Click += new System.EventHandler(this.btnHolidayPlans_Click);
			// 
			// frmHolidays
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(570, 680);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                this.btnHolidayPlans,
                                                this.label1,
                                                this.ctlSelectHolidayPlan1,
                                                this.ctlAnnualHolidays1,
                                                this.ctlCustomHolidays1,
                                                this.btnClose,
                                                this.btnSave});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmHolidays";
			this.ShowInTaskbar = false;
			this.Text = "Holidays";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmHolidays_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The Apply button's Enabled state is the form's only record of unsaved edits. Either grid
		/// raising DirtyRaised sets it, and Save clears it.
		/// </summary>
		private void EnableSave(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
		}

		/// <summary>
		/// Callers here are the Apply button, the closing prompt and the plan-change prompt. All
		/// reuse this one path.
		/// </summary>
		private void Save()
		{
			// Deletes from both grids run first, then updates and inserts, all in one transaction,
			// so a failure in any step leaves the plan unchanged.
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				SqlTransaction trans = conn.BeginTransaction();

				try
				{
					ctlCustomHolidays1.CommitDeletes(trans);
					ctlAnnualHolidays1.CommitDeletes(trans);

					ctlCustomHolidays1.CommitUpdatesInserts(trans);
					ctlAnnualHolidays1.CommitUpdatesInserts(trans);

					trans.Commit();
				}
				catch
				{
					try
					{
						trans.Rollback();
					}
					catch
					{
					}
					// Rethrows the original failure after the rollback attempt. Because the line
					// that disables Apply is skipped, Apply stays enabled and the edits still
					// count as unsaved.
					throw;
				}
			}
			// Grids accept their changes only after the commit succeeds. If saving throws, their
			// pending edits stay in place for another try.
			ctlCustomHolidays1.AcceptChanges();
			ctlAnnualHolidays1.AcceptChanges();	
			
			
			btnSave.Enabled = false;

		}

		private void frmHolidays_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Passes Apply's Enabled state as the "has changes" flag, so the prompt depends on
			// whether either grid raised DirtyRaised since the last successful save.
			switch (StandardMsgs.SaveChanges(this, btnSave.Enabled))
			{
				case SaveChangesResult.ChangesSaved:
					Save();
					break;
				case SaveChangesResult.DoNotSaveChanges:
					break;
				case SaveChangesResult.DoNotPerformWorkflowAction:
					// Cancelling the Closing event keeps the form open with its edits intact.
					e.Cancel = true;
					return;
			}
		}

		private void btnHolidayPlans_Click(object sender, System.EventArgs e)
		{
			frmHolidayPlans fmHolidayPlans = new frmHolidayPlans();
			try
			{
				// The plan dialog gets the same session object, so it works against the same
				// database as this form.
				fmHolidayPlans.ShowDialog(this, m_oGlobal);
			}
			finally
			{
				// Disposed in finally, because a form shown with ShowDialog is not disposed when
				// it closes.
				fmHolidayPlans.Dispose();
			}
		}

		/// <summary>
		/// Runs before the plan changes. Cancelling keeps the current plan and its unsaved edits.
		/// </summary>
		private void ctlSelectHolidayPlan1_MaybeCancel(object sender, System.ComponentModel.CancelEventArgs e)
		{
			switch (StandardMsgs.SaveChanges(this, btnSave.Enabled, "Do you want to save your holiday changes?", "Save Holiday Changes?"))
			{
				case SaveChangesResult.ChangesSaved:
					Save();
					break;
				case SaveChangesResult.DoNotSaveChanges:
					break;
				case SaveChangesResult.DoNotPerformWorkflowAction:
					e.Cancel = true;
					break;
			}
		}

		private void ctlSelectHolidayPlan1_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// Reloading replaces any edits, so it relies on MaybeCancel having already saved or
			// discarded them.
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				// Shares the plan-change connection across both grids. No transaction is needed
				// because nothing is written here.
				ctlCustomHolidays1.Requery(conn, ctlSelectHolidayPlan1.SelectedInt);
				ctlAnnualHolidays1.Requery(conn, ctlSelectHolidayPlan1.SelectedInt);
			}
		}
	}
}
