/*
 * Shows one employee's communication entries in a list and keeps them in step with the database.
 * Init supplies the connection string, and Requery(int) sets the employee and reloads. The add and
 * edit overrides run a dialog and then refresh, while delete removes the entry in the database and
 * then in the list.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// An employee's communication log on the person window: date, subject and note of each
	/// entry, added, edited and deleted through frmEmployeeCommunication.
	/// </summary>
	public class ctlEmployeeCommunications : PrisaTia.ctlAxDetail
	{
		private System.ComponentModel.IContainer components = null;
		private string m_tConnectionString;
		private int m_iEmployeeID;

		public ctlEmployeeCommunications()
		{
			InitializeComponent();
		}

		public void Init(string connectionString)
		{
			m_tConnectionString = connectionString;
		}

		/// <summary>
		/// Stores the employee first, since the parameterless Requery and AddObject both read it.
		/// </summary>
		public void Requery(int employeeID)
		{
			m_iEmployeeID = employeeID;
			Requery();
		}

		public override void Requery()
		{
			EmployeeCommunicationSelect[] items;
			using (SqlConnection connection = Data.OpenConnection(m_tConnectionString))
			{
				items = EmployeeCommunications.List(connection, m_iEmployeeID);
			}
			// The three headers line up with the subject followed by the two extra fields.
			FillItemsFromList(items, typeof(EmployeeCommunicationSelect), "CommunicationID", "Subject",
				new string[] { "DayPast1900", "Note" }, ListBoxFillOptionEnum.None,
				new string[] { "Subject", "Date", "Note" });
			EnableDisableButtons();
		}

		protected override void AddObject()
		{
			using (frmEmployeeCommunication form = new frmEmployeeCommunication())
			{
				form.ShowDialogForAdd(this, m_tConnectionString, m_iEmployeeID);
				// Only an OK result reloads the list. A cancelled dialog leaves the list as it
				// was.
				if (form.DialogResult == DialogResult.OK)
					Requery();
			}
		}

		protected override void EditObject()
		{
			using (frmEmployeeCommunication form = new frmEmployeeCommunication())
			{
				form.ShowdialogForUpdate(this, m_tConnectionString, SelectedInt);
				if (form.DialogResult == DialogResult.OK)
					Requery();
			}
		}

		protected override void DeleteObject()
		{
			if (!StandardMsgs.ConfirmDelete(this))
				return;
			using (SqlConnection connection = Data.OpenConnection(m_tConnectionString))
			{
				EmployeeCommunications.Delete(connection, SelectedInt);
			}
			// The deleted entry is taken out of the list directly rather than reloading every
			// entry.
			RemoveSelectedItemAndSelectNextItem();
			EnableDisableButtons();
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
			// ctlEmployeeCommunications
			// 
			this.Name = "ctlEmployeeCommunications";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
