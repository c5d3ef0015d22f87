/*
 * EquipmentX carries the row's EquipmentID, so its Update needs no separate id; EquipmentSelect,
 * the type that listing and Select return, adds text fields for employee, accessories and type.
 */
namespace WellaRia
{
	using System;
	using System.Data.SqlClient;
	using WelleFen;

	public class EquipmentX : Equipment
	{
		public int EquipmentID;

		public void Update(SqlConnection openConnection)
		{
			Equipments.Update(openConnection, this);
		}
		public void Update(SqlTransaction transaction)
		{
			Equipments.Update(transaction, this);
		}
	}

	public class EquipmentSelect : EquipmentX
	{
		public string Employee;
		public string Accessories="";
		public string CheckedOutBy="";
		public string ReturnedBy="";
		public EquipmentTypeFlagEnum TypeFlags;
		public string Type="";
		public EquipmentPropertyEnum ColumnMask=(EquipmentPropertyEnum)255;
	}
}
