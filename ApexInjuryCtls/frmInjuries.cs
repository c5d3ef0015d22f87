/*
 * Opens a non-modal child window listing injuries. Show builds the form, initializes and fills the
 * nested list control, and attaches it to the given MDI parent. The list subscribes its Requery to
 * InjurySync, so any save or delete that requeries that sync, including those from the frmInjury
 * dialogs opened here, reloads every open list. Dispose removes the subscription.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexInjuryCtls
{
	/// <summary>
	/// Window listing the recorded injuries as a child of the main window. Add and Edit open
	/// frmInjury; the list follows InjurySync.
	/// </summary>
	public class frmInjuries : System.Windows.Forms.Form
	{
		private ctlInjuryList ctlInjuries1;
		private System.ComponentModel.Container components = null;

		public frmInjuries()
		{
			InitializeComponent();
		}

		public static void Show(Form mdiParent, QuaroTo.Global global)
		{
			frmInjuries frm = new frmInjuries();
			frm.ctlInjuries1.Init(global);
			frm.ctlInjuries1.Requery();
			frm.MdiParent = mdiParent;
			frm.Show();
		}

		/// <summary>
		/// Supplies the columns, the rows and the add, edit and delete actions for the ctlAxDetail
		/// base; the Tag of each row holds the injury ID.
		/// </summary>
		private class ctlInjuryList : PrisaTia.ctlAxDetail
		{
			private QuaroTo.Global m_oGlobal;
			/// <summary>
			/// Kept so that Dispose unsubscribes the same delegate instance that Init subscribed;
			/// null means Init never ran.
			/// </summary>
			private VoidDelegate m_fnRequery;

			public void Init(QuaroTo.Global global)
			{
				m_oGlobal = global;
				// Columns are added in Init, so calling Init twice would duplicate them and
				// subscribe twice.
				lvItems.Columns.Add("Employee", 160, HorizontalAlignment.Left);
				lvItems.Columns.Add("Date", 80, HorizontalAlignment.Left);
				lvItems.Columns.Add("Type", 120, HorizontalAlignment.Left);
				lvItems.Columns.Add("Result", 120, HorizontalAlignment.Left);
				lvItems.Columns.Add("Days Away", 72, HorizontalAlignment.Right);
				lvItems.Columns.Add("Injury", 160, HorizontalAlignment.Left);
				m_fnRequery = new VoidDelegate(Requery);
				m_oGlobal.Syncs.InjurySync.Subscribe(m_fnRequery);
			}

			public override void Requery()
			{
				InjurySelect[] injuries;
				using (SqlConnection conn = m_oGlobal.OpenConnection())
					injuries = Injuries.List(conn);
				// Clearing first makes a requery replace the rows instead of appending to them;
				// the sub-items below must follow the column order set in Init.
				lvItems.Items.Clear();
				foreach (InjurySelect injury in injuries)
				{
					ListViewItem item = lvItems.Items.Add(injury.InjuredEmployee);
					item.Tag = injury.InjuryID;
					item.SubItems.Add(injury.DOI.ToShortDateString());
					item.SubItems.Add(injury.Type);
					item.SubItems.Add(injury.Result);
					item.SubItems.Add(injury.DaysOffWork.ToString());
					item.SubItems.Add(injury.DescriptionOfInjury);
				}
				EnableDisableButtons();
			}

			protected override void AddObject()
			{
				using (frmInjury frm = new frmInjury())
					frm.ShowDialogForInsert(this, m_oGlobal);
			}

			protected override void EditObject()
			{
				using (frmInjury frm = new frmInjury())
					frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
			}

			protected override void DeleteObject()
			{
				if (StandardMsgs.ConfirmDelete(this))
				{
					using (SqlConnection conn = m_oGlobal.OpenConnection())
						Injuries.Delete(conn, SelectedInt);
					// Requerying the sync rather than this list refreshes every subscribed list,
					// this one included.
					m_oGlobal.Syncs.InjurySync.Requery();
				}
			}

			protected override void Dispose(bool disposing)
			{
				// Guarded so that a control whose Init never ran does not unsubscribe.
				if (disposing && m_fnRequery != null)
					m_oGlobal.Syncs.InjurySync.Unsubscribe(m_fnRequery);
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
			this.ctlInjuries1 = new ctlInjuryList();
			this.SuspendLayout();
			this.ctlInjuries1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlInjuries1.Name = "ctlInjuries1";
			this.ctlInjuries1.TabIndex = 0;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(840, 360);
			this.Controls.Add(this.ctlInjuries1);
			this.Name = "frmInjuries";
			this.Text = "Injuries";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
