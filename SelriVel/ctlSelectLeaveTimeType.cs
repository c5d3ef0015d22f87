using System;
using System.ComponentModel;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Picks a leave type or a time type from one list: the none text (if any), the leave types,
	/// then the time types. The two kinds can share IDs, so entries are found by kind and ID
	/// rather than through the base's hash.
	/// </summary>
	public class ctlSelectLeaveTimeType : PrisaTia.ctlAxCombo
	{
		private QuaroTo.Global m_oGlobal;
		private string m_tNone = "";

		public void Init(QuaroTo.Global global, string noneText)
		{
			m_oGlobal = global;
			m_tNone = noneText;
		}

		public override void Requery()
		{
			LeaveTypeSelect[] leaveTypes;
			TimeTypeX[] timeTypes;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				leaveTypes = LeaveTypes.List(openConnection);
				timeTypes = TimeTypes.List(openConnection);
			}
			object selected = this.SelectedItem;
			this.Clear();
			if (m_tNone.Length > 0)
				this.AddItem(m_tNone);
			foreach (LeaveTypeX type in leaveTypes)
				this.Items.Add(type);
			foreach (TimeTypeX type in timeTypes)
				this.Items.Add(type);
			if (selected is LeaveTypeX)
				SelectLeaveType(((LeaveTypeX)selected).TypeID);
			else if (selected is TimeTypeX)
				SelectTimeType(((TimeTypeX)selected).TypeID);
			else if (this.Items.Count > 0)
				this.SelectedIndex = 0;
		}

		public bool IsNoneSelected()
		{
			return this.SelectedItem is string;
		}

		public bool IsTimeTypeSelected()
		{
			return this.SelectedItem is TimeTypeX;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public LeaveTypeX SelectedLeaveType
		{
			get { return this.SelectedItem as LeaveTypeX; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public TimeTypeX SelectedTimeType
		{
			get { return this.SelectedItem as TimeTypeX; }
		}

		/// <summary>
		/// Selects the leave type with this ID, or the first entry if it is not listed.
		/// </summary>
		public void SelectLeaveType(int typeID)
		{
			Select(typeof(LeaveTypeX), typeID);
		}

		public void SelectTimeType(int typeID)
		{
			Select(typeof(TimeTypeX), typeID);
		}

		private void Select(Type kind, int typeID)
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				IListItem item = this.Items[i] as IListItem;
				if (item != null && kind.IsInstanceOfType(item) && item.Key == typeID)
				{
					this.SelectedIndex = i;
					return;
				}
			}
			if (this.Items.Count > 0)
				this.SelectedIndex = 0;
		}
	}
}
