/*
 * Static data access for equipment rows through stored procedures. Every insert and update first
 * reads the server version on the given connection or transaction and passes it to
 * Equipment.FillParameters, so the parameter set matches that version. Listing for an employee and
 * single-row selection go through EquipmentFilter.
 */
namespace WellaRia
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;

	public class Equipments
	{
		/// <summary>
		/// Servers below version 174 get an empty array without a query.
		/// </summary>
		public static string[] ListDistinctIssuers(SqlConnection openConnection, int typeID)
		{
			int serverVersion=Company.GetServerVersion(openConnection);
			if (serverVersion<174)
				return new string[0];
			return Data.ExecuteCommandReturnStringArray(openConnection, "spEquipmentListDistinctIssuers", "@type_id", typeID);
		}
		public static EquipmentSelect[] ListForEmployee(SqlConnection openConnection, int employeeID)
		{
			EquipmentFilter equipmentFilter=new EquipmentFilter();
			equipmentFilter.EmployeeID.ID=employeeID;
			return equipmentFilter.List(openConnection);
		}

		public static void Recalc(SqlTransaction transaction, int equipmentID)
		{
			Data.ExecuteCommand(transaction, "spEquipmentRecalc", "@equipment_id", equipmentID);
		}

		/// <summary>
		/// Returns the field order for a server version: first the fixed primary fields in the
		/// order written here, with SerialNumber2 appended from version 184, then every other enum
		/// member in Enum.GetValues order. The sorted copy exists only so BinarySearch can tell
		/// whether a member is already placed, while listOther keeps the written order. Below
		/// version 184, members whose value is 0x800000 or more are skipped.
		/// </summary>
		public static EquipmentPropertyEnum[] ListEquipmentFields(int version)
		{
			ArrayList list=new ArrayList(new EquipmentPropertyEnum[] {
				EquipmentPropertyEnum.Manufacturer, EquipmentPropertyEnum.Issuer, EquipmentPropertyEnum.Make, EquipmentPropertyEnum.Model, EquipmentPropertyEnum.Number, EquipmentPropertyEnum.Year, EquipmentPropertyEnum.VIN, EquipmentPropertyEnum.SerialNumber
			});
			if (version>=184)
				list.Add(EquipmentPropertyEnum.SerialNumber2);
			ArrayList listOther=(ArrayList)list.Clone();
			list.Sort();
			foreach (EquipmentPropertyEnum propertyEnum in Enum.GetValues(typeof(EquipmentPropertyEnum)))
			{
				if (version<184 && (int)propertyEnum>=0x800000)
					continue;
				if (list.BinarySearch(propertyEnum)<0)
					listOther.Add(propertyEnum);
			}
			return (EquipmentPropertyEnum[])listOther.ToArray(typeof(EquipmentPropertyEnum));
		}

		/// <summary>
		/// Each overload reads the server version again before building the command; the EquipmentX
		/// overloads take the row id from the item.
		/// </summary>
		public static void Update(SqlConnection openConnection, EquipmentX item)
		{
			int version=Company.GetServerVersion(openConnection);
			MyUpdate(Data.CreateSqlCommand("spEquipmentUpdate", openConnection), version, item, item.EquipmentID);
		}
		public static void Update(SqlConnection openConnection, Equipment item, int EquipmentID)
		{
			int version=Company.GetServerVersion(openConnection);
			MyUpdate(Data.CreateSqlCommand("spEquipmentUpdate", openConnection), version, item, EquipmentID);
		}
		public static void Update(SqlTransaction transaction, EquipmentX item)
		{
			int version=Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spEquipmentUpdate", transaction), version, item, item.EquipmentID);
		}
		public static void Update(SqlTransaction transaction, Equipment item, int EquipmentID)
		{
			int version=Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spEquipmentUpdate", transaction), version, item, EquipmentID);
		}
		private static void MyUpdate(SqlCommand command, int version, Equipment item, int EquipmentID)
		{
			SqlParameterCollection parameters=command.Parameters;
			item.FillParameters(version, parameters);
			parameters.Add("@equipment_id", EquipmentID).Value=EquipmentID;
			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, Equipment item)
		{
			int version=Company.GetServerVersion(openConnection);
			return MyInsert(Data.CreateSqlCommand("spEquipmentInsert", openConnection), version, item);
		}
		public static int Insert(SqlTransaction transaction, Equipment item)
		{
			int version=Company.GetServerVersion(transaction);
			return MyInsert(Data.CreateSqlCommand("spEquipmentInsert", transaction), version, item);
		}
		private static int MyInsert(SqlCommand command, int version, Equipment item)
		{
			SqlParameterCollection parameters=command.Parameters;
			item.FillParameters(version, parameters);
			SqlParameter pEquipmentID=parameters.Add("@equipment_id", SqlDbType.Int);
			pEquipmentID.Direction=ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)pEquipmentID.Value;
		}

		public static void DeleteAll(SqlConnection openConnection)
		{
			Data.ExecuteCommand(openConnection, "spEquipmentDeleteAll");
		}
		public static void Delete(SqlConnection openConnection, int EquipmentID)
		{
			Data.ExecuteCommand(openConnection, "spEquipmentDelete", "@equipment_id", EquipmentID);
		}
		public static void Delete(SqlTransaction transaction, int EquipmentID)
		{
			Data.ExecuteCommand(transaction, "spEquipmentDelete", "@equipment_id", EquipmentID);
		}

		/// <summary>
		/// Returns null when no row matches; otherwise returns the first element the filter
		/// returns.
		/// </summary>
		public static EquipmentSelect Select(SqlConnection openConnection, int EquipmentID)
		{
			EquipmentFilter equipmentFilter=new EquipmentFilter();
			equipmentFilter.EquipmentID.ID=EquipmentID;
			EquipmentSelect[] items=equipmentFilter.List(openConnection);
			if (items.Length==0) return null;
			return items[0];
		}
	}
}
