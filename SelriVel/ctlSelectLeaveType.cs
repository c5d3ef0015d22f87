using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Leave type picker. The option mask picks the list (all, basic, advanced, comp, accrued or
	/// banked types) and the extra entries: "all" is a LeaveTypeX whose TypeID is int.MaxValue
	/// (LeaveTypeX.IsAllSelected), FMLA one whose TypeID is int.MinValue.
	/// </summary>
	public class ctlSelectLeaveType : PrisaTia.ctlAxCombo
	{
		private string m_tConnectionString;
		private SelectLeaveTypeOptionEnum m_eOptions = 0;

		public void Init(string connectionString)
		{
			m_tConnectionString = connectionString;
		}

		public override void Requery()
		{
			Requery(NullableInt.Null, m_eOptions);
		}

		public void Requery(SelectLeaveTypeOptionEnum options)
		{
			Requery(NullableInt.Null, options);
		}

		public void Requery(NullableInt typeID, SelectLeaveTypeOptionEnum options)
		{
			using (SqlConnection openConnection = new SqlConnection(m_tConnectionString))
			{
				openConnection.Open();
				Requery(openConnection, typeID, options);
			}
		}

		public void Requery(SqlConnection openConnection)
		{
			Requery(openConnection, NullableInt.Null, m_eOptions);
		}

		public void Requery(SqlConnection openConnection, int typeID)
		{
			Requery(openConnection, NullableInt.Int(typeID), m_eOptions);
		}

		public void Requery(SqlConnection openConnection, NullableInt typeID)
		{
			Requery(openConnection, typeID, m_eOptions);
		}

		public void Requery(SqlConnection openConnection, SelectLeaveTypeOptionEnum options)
		{
			Requery(openConnection, NullableInt.Null, options);
		}

		public void Requery(SqlConnection openConnection, int typeID, SelectLeaveTypeOptionEnum options)
		{
			Requery(openConnection, NullableInt.Int(typeID), options);
		}

		/// <summary>
		/// With no type ID the current choice is kept; a type no longer listed falls back to the
		/// first entry. A null type ID with an "all" entry selects it.
		/// </summary>
		public void Requery(SqlConnection openConnection, NullableInt typeID, SelectLeaveTypeOptionEnum options)
		{
			m_eOptions = options;
			LeaveTypeSelect[] types;
			if (Has(SelectLeaveTypeOptionEnum.Comp))
				types = LeaveTypes.ListComp(openConnection);
			else if (Has(SelectLeaveTypeOptionEnum.Accrued))
				types = LeaveTypes.ListAccrued(openConnection, NullableInt.Null);
			else if (Has(SelectLeaveTypeOptionEnum.Advanced) != Has(SelectLeaveTypeOptionEnum.Basic))
				types = LeaveTypes.List(openConnection, Has(SelectLeaveTypeOptionEnum.Advanced));
			else
				types = LeaveTypes.List(openConnection);

			NullableInt selected = typeID.IsNull ? this.SelectedID : typeID;
			this.Clear();
			if (Has(SelectLeaveTypeOptionEnum.None))
				this.AddItem("<None>");
			// The leave matrix lists banked types under an entry for all leave, which it titles "Leave".
			if (Has(SelectLeaveTypeOptionEnum.All | SelectLeaveTypeOptionEnum.LeaveAll | SelectLeaveTypeOptionEnum.TardinessAll
				| SelectLeaveTypeOptionEnum.LeaveAndOptionalFMLA | SelectLeaveTypeOptionEnum.IncludePersonDefault
				| SelectLeaveTypeOptionEnum.BankingOnly))
			{
				this.AddItem(Pseudo("<All>", int.MaxValue));
				if (typeID.IsNull)
					selected = NullableInt.Int(int.MaxValue);
			}
			foreach (LeaveTypeSelect type in types)
			{
				if (Has(SelectLeaveTypeOptionEnum.BankingOnly) && !type.Bank)
					continue;
				if (Has(SelectLeaveTypeOptionEnum.ExcludeTypeID) && !typeID.IsNull && type.TypeID == typeID.ID)
					continue;
				this.AddItem(type);
			}
			if (Has(SelectLeaveTypeOptionEnum.LeaveAndOptionalFMLA))
				this.AddItem(Pseudo("FMLA", int.MinValue));
			this.SelectedID = selected;
		}

		private bool Has(SelectLeaveTypeOptionEnum option)
		{
			return (m_eOptions & option) != 0;
		}

		private static LeaveTypeX Pseudo(string text, int typeID)
		{
			LeaveTypeX type = new LeaveTypeX();
			type.Type = text;
			type.TypeID = typeID;
			return type;
		}

		public bool IsAllSelected()
		{
			return SelectedType != null && SelectedType.IsAllSelected();
		}

		public bool IsFMLASelected()
		{
			return SelectedType != null && SelectedType.TypeID == int.MinValue;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public LeaveTypeX SelectedType
		{
			get { return this.SelectedItem as LeaveTypeX; }
		}

		/// <summary>
		/// The chosen type's ID, 0 when none is chosen; setting it selects that type.
		/// </summary>
		public int TypeID
		{
			get { return this.SelectedInt; }
			set { this.SelectedInt = value; }
		}
	}
}
