/*
 * Shows one grid row per reminder type and saves each row as soon as a change to it is committed.
 * Init adds the rows and keeps each type object in m_oTypes by its ID. Table_RowChanged finds the
 * object from the row's TypeID, copies the row into it and updates it on a new connection.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// The kinds of automatic reminders (company settings' Reminder tab): how many days ahead each
	/// is sent and to whom. A changed row is saved as soon as its edit ends.
	/// </summary>
	public class ctlReminders : PrisaTia.ctlAxGrid
	{
		private Global m_oGlobal;
		private Hashtable m_oTypes = new Hashtable();

		public ctlReminders()
		{
			this.AllowNew = false;
			this.AllowDelete = false;
			this.Caption = "Reminders";
			// Column 0; the column positions 0 to 6 set up here are the indexes Table_RowChanged
			// reads.
			this.Columns.Add("TypeID", typeof(int));
			DataGridTextBoxColumnStyle reminder = new DataGridTextBoxColumnStyle("Reminder");
			reminder.ReadOnly = true;
			reminder.Width = 240;
			AddColumnAndStyle(reminder, typeof(string), false, "");
			DataGridNUDColumnStyle days = new DataGridNUDColumnStyle("Days");
			days.DecimalPlaces = 0;
			days.Minimum = 0;
			days.Maximum = 365;
			// Days is held as decimal for the spinner column and turned back into an int when
			// saved.
			AddColumnAndStyle(days, typeof(decimal), false, 0m);
			AddColumnAndStyle(new DataGridCheckBoxColumnStyle("Manager"), typeof(bool), false, false);
			AddColumnAndStyle(new DataGridCheckBoxColumnStyle("Employee"), typeof(bool), false, false);
			AddColumnAndStyle(new DataGridCheckBoxColumnStyle("Urgent"), typeof(bool), false, false);
			DataGridTextBoxColumnStyle cc = new DataGridTextBoxColumnStyle("CC");
			cc.Width = 160;
			AddColumnAndStyle(cc, typeof(string), false, "");
			this.Table.RowChanged += new DataRowChangeEventHandler(Table_RowChanged);
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
			ReminderTypeSelect[] types;
			using (SqlConnection cn = global.OpenConnection())
			{
				types = ReminderTypes.List(cn);
			}
			m_oTypes.Clear();
			Unbind();
			foreach (ReminderTypeSelect type in types)
			{
				// Keyed by the same ID as column 0, so a changed row maps back to its type.
				m_oTypes[type.ReminderTypeID] = type;
				Table.Rows.Add(new object[] {type.ReminderTypeID, type.Reminder, (decimal)type.Days,
					type.Manager, type.Employee, type.Urgent, type.CC});
			}
			Bind();
		}

		private void Table_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Rows added by Init arrive as Add, not Change, so loading saves nothing.
			if (e.Action != DataRowAction.Change)
				return;
			DataRow row = e.Row;
			ReminderTypeSelect type = (ReminderTypeSelect)m_oTypes[(int)row[0]];
			type.Days = Convert.ToInt32(row[2]);
			type.Manager = (bool)row[3];
			type.Employee = (bool)row[4];
			type.Urgent = (bool)row[5];
			type.CC = (string)row[6];
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				type.Update(cn);
			}
		}
	}
}
