/*
 * Shows occurrences in an MDI child window, filtered to one employee or left unfiltered when the
 * employee ID is null. Show builds the form, passes the global context and employee ID to the
 * nested list control, fills it once and attaches it to the parent. The list control subscribes to
 * OccurrenceSync in Init and unsubscribes in Dispose, so every broadcast on that sync reloads its
 * rows. This includes the broadcast its own delete sends. Add and Edit open frmOccurrence modally
 * and do not reload the list themselves.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexOccurrenceCtls
{
	/// <summary>
	/// Window listing occurrences, of one employee or of all active employees, as a child of
	/// the main window. Add and Edit open frmOccurrence; the list follows OccurrenceSync.
	/// </summary>
	public class frmOccurrences : System.Windows.Forms.Form
	{
		private ctlOccurrenceList ctlOccurrences1;
		private System.ComponentModel.Container components = null;

		public frmOccurrences()
		{
			InitializeComponent();
		}

		public static void Show(Form mdiParent, QuaroTo.Global global, NullableInt employeeID)
		{
			frmOccurrences frm = new frmOccurrences();
			// Init has to run before Requery, because Requery reads the global context and
			// employee ID that only Init stores.
			frm.ctlOccurrences1.Init(global, employeeID);
			frm.ctlOccurrences1.Requery();
			frm.MdiParent = mdiParent;
			frm.Show();
		}

		private class ctlOccurrenceList : PrisaTia.ctlAxDetail, QuaroTo.IRequeryOccurrence
		{
			private QuaroTo.Global m_oGlobal;
			private NullableInt m_iEmployeeID;

			public void Init(QuaroTo.Global global, NullableInt employeeID)
			{
				m_oGlobal = global;
				m_iEmployeeID = employeeID;
				lvItems.Columns.Add("Employee", 160, HorizontalAlignment.Left);
				lvItems.Columns.Add("Date", 80, HorizontalAlignment.Left);
				lvItems.Columns.Add("Type", 120, HorizontalAlignment.Left);
				lvItems.Columns.Add("Weight", 64, HorizontalAlignment.Right);
				lvItems.Columns.Add("Expires", 80, HorizontalAlignment.Left);
				lvItems.Columns.Add("Balance", 64, HorizontalAlignment.Right);
				lvItems.Columns.Add("Note", 200, HorizontalAlignment.Left);
				// Subscription comes after the columns exist, so a broadcast can refill the list
				// as soon as it arrives.
				m_oGlobal.Syncs.OccurrenceSync.Subscribe(false, this);
			}

			/// <summary>
			/// The reason mask is ignored: every reason leads to the same full reload.
			/// </summary>
			void QuaroTo.IRequeryOccurrence.Requery(QuaroTo.RequeryOccurrenceReasonEnum reasonMask)
			{
				Requery();
			}

			public override void Requery()
			{
				OccurrenceFilter filter = new OccurrenceFilter();
				// A null employee ID leaves the filter with no employee criterion.
				if (!m_iEmployeeID.IsNull)
					filter.Employees = FilterCriteriaEmployees.Employee(m_iEmployeeID.ID);
				OccurrenceSelect[] occurrences;
				bool authorized;
				using (SqlConnection conn = m_oGlobal.OpenConnection())
					occurrences = filter.List(conn, out authorized);
				// The old rows are cleared first, so each requery replaces the list instead of
				// appending to it.
				lvItems.Items.Clear();
				foreach (OccurrenceSelect occurrence in occurrences)
				{
					ListViewItem item = lvItems.Items.Add(occurrence.Employee);
					// The row keeps the occurrence ID in Tag, so the selected row identifies its
					// occurrence for Edit and Delete.
					item.Tag = occurrence.OccurrenceID;
					item.SubItems.Add(occurrence.Date.ToShortDateString());
					item.SubItems.Add(occurrence.Type);
					// Weight and balance show two decimals; for example, 1.5 is shown as 1.50.
					item.SubItems.Add(occurrence.Weight.ToString("0.00"));
					item.SubItems.Add(occurrence.Expires.ToShortDateString(""));
					item.SubItems.Add(occurrence.BalanceToday.ToString("0.00"));
					item.SubItems.Add(StringUtilities.CleanNote(occurrence.Note));
				}
				EnableDisableButtons();
			}

			protected override void AddObject()
			{
				// A new occurrence is preset with this list's employee, or with none when the list
				// is unfiltered.
				using (frmOccurrence frm = new frmOccurrence())
					frm.ShowDialogForInsert(this, m_oGlobal, m_iEmployeeID, NullableInt.Null);
			}

			protected override void EditObject()
			{
				using (frmOccurrence frm = new frmOccurrence())
					frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
			}

			protected override void DeleteObject()
			{
				// Nothing is deleted unless the user confirms. After the delete, the broadcast
				// reloads every subscribed list, this one included.
				if (StandardMsgs.ConfirmDelete(this))
				{
					using (SqlConnection conn = m_oGlobal.OpenConnection())
						Occurrences.Delete(conn, SelectedInt);
					m_oGlobal.Syncs.OccurrenceSync.Requery(QuaroTo.RequeryOccurrenceReasonEnum.OccurrenceChanged);
				}
			}

			protected override void Dispose(bool disposing)
			{
				// A control disposed before Init never subscribed, so the null check skips the
				// unsubscribe.
				if (disposing && m_oGlobal != null)
					m_oGlobal.Syncs.OccurrenceSync.Unsubscribe(this);
				base.Dispose(disposing);
			}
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
			this.ctlOccurrences1 = new ctlOccurrenceList();
			this.SuspendLayout();
			this.ctlOccurrences1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlOccurrences1.Name = "ctlOccurrences1";
			this.ctlOccurrences1.TabIndex = 0;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(840, 360);
			this.Controls.Add(this.ctlOccurrences1);
			this.Name = "frmOccurrences";
			this.Text = "Occurrences";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
