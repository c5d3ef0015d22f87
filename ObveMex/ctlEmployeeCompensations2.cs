/*
 * Keeps an employee's compensation entries and the set of hire start events in memory, so the date
 * of hire can be worked out without another query. Requery fills both over one connection. Every
 * add, edit or delete goes through RequeryAndRaiseChanged. It reloads, tells the shared positions
 * sync to requery and then raises Changed, so handlers that read GetDOH see the new entries.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// An employee's compensation history on the person window, newest first, added, edited and
	/// deleted through frmEmployeeCompensation. Changed is raised after each change, so the
	/// window can show the date of hire that follows from the history (GetDOH).
	/// </summary>
	public class ctlEmployeeCompensations2 : PrisaTia.ctlAxDetail
	{
		private System.ComponentModel.IContainer components = null;
		private QuaroTo.Global m_oGlobal;
		private EmployeeCompensationSelect[] m_oItems = new EmployeeCompensationSelect[0];
		/// <summary>
		/// Start events flagged as hire, keyed by event ID. Only key membership is used.
		/// </summary>
		private Hashtable m_oHireEventIDs = new Hashtable();

		/// <summary>
		/// Set by Requery(int). AddObject passes it as the employee for a new entry.
		/// </summary>
		public NullableInt EmployeeID = new NullableInt();
		public event EventHandler Changed;

		public ctlEmployeeCompensations2()
		{
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
		}

		public ListView.ListViewItemCollection Items
		{
			get { return lvItems.Items; }
		}

		public void Requery(int employeeID)
		{
			EmployeeID.ID = employeeID;
			Requery();
		}

		public override void Requery()
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// Without read permission the list stays empty, and GetDOH then returns null.
				m_oItems = (m_iPermission & ReadWriteCreateDeleteEnum.Read) != 0
					? EmployeeCompensations.List(connection, EmployeeID.ID) : new EmployeeCompensationSelect[0];
				m_oHireEventIDs.Clear();
				foreach (EmployeeCompensationEventStartSelect item in EmployeeCompensationEventStarts.List(connection))
				{
					if ((item.Flags & EmployeeCompensationEventStartFlagEnum.Hire) != 0)
						m_oHireEventIDs[item.EventID] = item;
				}
			}
			FillItemsFromList(m_oItems, typeof(EmployeeCompensationSelect), "CompensationID", "JobTitle",
				new string[] { "Start", "Stop", "BasePay", "Period", "EmploymentStatus", "StartEvent", "StopEvent" }, ListBoxFillOptionEnum.None,
				new string[] { "Position", "Start", "Stop", "Pay", "Period", "Status", "Start Event", "Stop Event" });
			EnableDisableButtons();
		}

		/// <summary>
		/// The date of hire: the start of the latest entry begun by a hire event, or else of the
		/// earliest entry; null without entries.
		/// </summary>
		public NullableDate GetDOH()
		{
			NullableDate hired = NullableDate.Null, first = NullableDate.Null;
			// Example: entries start on days 10, 30 and 50, and only the entries on 10 and 50
			// begin with hire events, so the result is day 50. With no hire events at all, the
			// result would be day 10.
			foreach (EmployeeCompensationSelect item in m_oItems)
			{
				if (m_oHireEventIDs.Contains(item.StartEventID) && (hired.IsNull || item.Start > hired.Date))
					hired = new NullableDate(item.Start);
				if (first.IsNull || item.Start < first.Date)
					first = new NullableDate(item.Start);
			}
			return hired.IsNull ? first : hired;
		}

		public void AddEntry()
		{
			// A public entry to the protected add, so the owner can open the add dialog itself.
			AddObject();
		}

		protected override void AddObject()
		{
			using (frmEmployeeCompensation form = new frmEmployeeCompensation())
			{
				form.ShowDialogForAdd(this, m_oGlobal, EmployeeID.ID, NullableDate.Null);
				// Saved, not the dialog result, decides whether the list reloads.
				if (form.Saved)
					RequeryAndRaiseChanged();
			}
		}

		protected override void EditObject()
		{
			using (frmEmployeeCompensation form = new frmEmployeeCompensation())
			{
				form.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
				if (form.Saved)
					RequeryAndRaiseChanged();
			}
		}

		protected override void DeleteObject()
		{
			if (!StandardMsgs.ConfirmDelete(this))
				return;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				EmployeeCompensations.Delete(connection, SelectedInt);
			}
			RequeryAndRaiseChanged();
		}

		private void RequeryAndRaiseChanged()
		{
			Requery();
			m_oGlobal.Syncs.PositionsSync2.Requery(QuaroTo.RequeryPositionReasonEnum.EmployeePositionChanged);
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ctlEmployeeCompensations2
			// 
			this.Name = "ctlEmployeeCompensations2";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
