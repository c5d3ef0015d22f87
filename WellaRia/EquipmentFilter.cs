/*
 * Builds equipment queries from optional criteria and reads the rows as EquipmentSelect objects.
 * The EmployeeIsNull tri-state holds availability: true means available, false means checked out
 * and null means all, and SetStatus and GetStatus convert between it and the enum. List and
 * ListAsReader read the server version. From version 173 on, a single spEquipmentList call
 * receives all four criteria. Older servers get one procedure, chosen by the first criterion that
 * is set. List also passes the version to EquipmentSelectOrdinals, so the column mapping matches
 * the query.
 */
namespace WellaRia
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;
	
	[Serializable]
	public class EquipmentFilter
	{
		public NullableInt EmployeeID = NullableInt.Null;
		public NullableInt TypeID = NullableInt.Null;
		public TriState	EmployeeIsNull = TriState.Null;
		public NullableInt EquipmentID = NullableInt.Null;
		
		public EquipmentFilter()
		{
		}

		/// <summary>
		/// Copies the type criterion into this filter and turns the status into the EmployeeIsNull
		/// state.
		/// </summary>
		public EquipmentFilter(EquipmentAvailabilityEnum status, NullableInt typeID)
		{
			typeID.CopyTo(this.TypeID);
			SetStatus(status);
		}

		public static EquipmentFilter Employee(int employeeID)
		{
			EquipmentFilter filter = new EquipmentFilter();
			filter.EmployeeID.ID = employeeID;
			return(filter);
		}

		public static EquipmentFilter Employee(NullableInt employeeID)
		{
			EquipmentFilter filter = new EquipmentFilter();
			filter.EmployeeID = employeeID;
			return(filter);
		}
		
		/// <summary>
		/// Raising EmployeeIsNull selects only equipment with no employee, which GetStatus reports
		/// as Available.
		/// </summary>
		public static EquipmentFilter Available()
		{
			EquipmentFilter filter = new EquipmentFilter();
			filter.EmployeeIsNull.Raise();
			return(filter);
		}

		/// <summary>
		/// Any value other than Available or CheckedOut, such as All, sets the state back to null,
		/// so no availability filter applies.
		/// </summary>
		public void SetStatus(EquipmentAvailabilityEnum status)
		{
			if(status == EquipmentAvailabilityEnum.Available)
			{
				this.EmployeeIsNull.Raise();
			}
			else if(status == EquipmentAvailabilityEnum.CheckedOut)
			{
				this.EmployeeIsNull.Lower();
			}
			else
			{
				this.EmployeeIsNull.SetToNull();
			}			
		}

		public EquipmentAvailabilityEnum GetStatus()
		{
			if(this.EmployeeIsNull.IsTrue())
			{
				return(EquipmentAvailabilityEnum.Available);
			}
			else if(this.EmployeeIsNull.IsFalse())
			{
				return(EquipmentAvailabilityEnum.CheckedOut);
			}
			else
			{
				return(EquipmentAvailabilityEnum.All);
			}			
		}

		/// <summary>
		/// The version is read once and used for both the query and the column positions, so the
		/// two cannot disagree.
		/// </summary>
		public EquipmentSelect[] List(SqlConnection openConnection)
		{
			ArrayList list = new ArrayList();
			int	version = WellaRia.Company.GetServerVersion(openConnection);

			using(IDataReader reader = MyListAsReader(openConnection, version))
			{
				EquipmentSelectOrdinals cols =
					new EquipmentSelectOrdinals(version, reader);

				while(reader.Read())
				{
					EquipmentSelect item =
						new EquipmentSelect();

					cols.FillObjectFromReader(item, reader);

					list.Add(item);
				}
			}

			return ((EquipmentSelect[])list.ToArray(typeof(EquipmentSelect)));
		}

		public IDataReader ListAsReader(SqlConnection openConnection)
		{
			return(MyListAsReader(openConnection, WellaRia.Company.GetServerVersion(openConnection)));
		}

		/// <summary>
		/// Below version 173 only one criterion is used, in this order: EquipmentID, then
		/// EmployeeID, then availability, and TypeID is ignored. For example, version 150 with
		/// EquipmentID 7 and EmployeeID 3 calls spEquipmentSelect for 7 only. With no criterion
		/// set, spEquipmentList runs with no parameters.
		/// </summary>
		public IDataReader MyListAsReader(SqlConnection openConnection, int version)
		{
			if(version >= 173)
			{
				SqlCommand command = Data.CreateSqlCommand("spEquipmentList", openConnection);
				SqlParameterCollection	parameters = command.Parameters;
				parameters.Add("@employee_id", System.Data.SqlDbType.Int).Value = this.EmployeeID.Value;
				parameters.Add("@equipment_id", System.Data.SqlDbType.Int).Value = this.EquipmentID.Value;
				parameters.Add("@type_id", System.Data.SqlDbType.Int).Value = this.TypeID.Value;
				// The tri-state's Value is sent as a bit; its null state is how "all" reaches the
				// procedure.
				parameters.Add("@employee_is_null", System.Data.SqlDbType.Bit).Value = this.EmployeeIsNull.Value;
			
				return (command.ExecuteReader());
			}

			if(this.EquipmentID.IsNull == false)
			{
				return(Data.ExecuteCommandReturnReader(openConnection, "spEquipmentSelect",
					"@equipment_id", this.EquipmentID.ID));
			}

			if(this.EmployeeID.IsNull == false)
			{
				return(Data.ExecuteCommandReturnReader(openConnection, "spEquipmentListForEmployee",
					"@employee_id", this.EmployeeID.ID));
			}

			if(this.EmployeeIsNull.IsTrue())
			{
				return(Data.ExecuteCommandReturnReader(openConnection, "spEquipmentListCheckedIn"));
			}

			if(this.EmployeeIsNull.IsFalse())
			{
				return(Data.ExecuteCommandReturnReader(openConnection, "spEquipmentListCheckedOut"));
			}

			return(Data.ExecuteCommandReturnReader(openConnection, "spEquipmentList"));
		}
	}
}
