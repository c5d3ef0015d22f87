/*
 * Updates and lists employee compensation adjustments through stored procedures. Update adds
 * @compensation_id and then the item's own parameters. Rows come from either
 * spEmployeeCompensationAdjustmentList, optionally filtered by one compensation, or
 * spEmployeeCompensationAdjustmentList2, filtered by batch, effective day, period and one-time
 * flag. All array-returning List overloads end in MyList, which maps each row through the select
 * ordinals and closes the reader. The public ListAsReader overloads hand the open reader to the
 * caller, who must close it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{	public class EmployeeCompensationAdjustments
	{	public static void Update(SqlConnection openConnection, EmployeeCompensationAdjustment item, int compensationID)
		{	MyUpdate(Data.CreateSqlCommand("spEmployeeCompensationAdjustmentUpdate", openConnection), item, compensationID);
		}

		public static void Update(SqlTransaction transaction, EmployeeCompensationAdjustment item, int compensationID)
		{	MyUpdate(Data.CreateSqlCommand("spEmployeeCompensationAdjustmentUpdate", transaction), item, compensationID);
		}

		/// <summary>
		/// The compensation ID goes in before the item's parameters, and the command executes at
		/// once.
		/// </summary>
		private static void MyUpdate(SqlCommand command, EmployeeCompensationAdjustment item, int compensationID)
		{
			SqlParameterCollection parameters;
			parameters = command.Parameters;
			parameters.Add("@compensation_id", System.Data.SqlDbType.Int).Value = compensationID;
			item.FillParameters(parameters);
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// An empty NullableInt is passed where the other overload passes a compensation ID.
		/// </summary>
		public static IDataReader ListAsReader(SqlConnection openConnection)
		{	return MyListAsReader(openConnection, new NullableInt());
		}

		public static IDataReader ListAsReader(SqlConnection openConnection, int CompensationID)
		{	return MyListAsReader(openConnection, NullableInt.Int(CompensationID));
		}

		private static IDataReader MyListAsReader(SqlConnection openConnection, NullableInt CompensationID)
		{	IDataReader reader;
			reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeCompensationAdjustmentList", "@compensation_id", CompensationID.ID);
			return reader;
		}

		public static EmployeeCompensationAdjustmentSelect[] List(SqlConnection openConnection)
		{	IDataReader reader;
			// Uses NullableInt.Null, while the matching ListAsReader overload builds an empty
			// NullableInt.
			reader = MyListAsReader(openConnection, NullableInt.Null);
			return MyList(reader);
		}

		public static EmployeeCompensationAdjustmentSelect[] List(SqlConnection openConnection, int CompensationID)
		{	IDataReader reader;
			reader = MyListAsReader(openConnection, NullableInt.Int(CompensationID));
			return MyList(reader);
		}

		public static EmployeeCompensationAdjustmentSelect[] List(SqlConnection openConnection, int batchID, DateTime effective, PeriodEnum periodID, TriState listOneTimeAdjustments)
		{	IDataReader reader;
			reader = ListAsReader(openConnection, batchID, effective, periodID, listOneTimeAdjustments);
			return MyList(reader);
		}

		/// <summary>
		/// Builds the command here instead of using the one-parameter reader helper, because four
		/// typed parameters are needed.
		/// </summary>
		public static IDataReader ListAsReader(SqlConnection openConnection, int batchID, DateTime effective, PeriodEnum periodID, TriState listOneTimeAdjustments)
		{	SqlCommand command;
			command = Data.CreateSqlCommand("spEmployeeCompensationAdjustmentList2", openConnection);
			SqlParameterCollection parameters;
			parameters = command.Parameters;
			parameters.Add("@batch_id", System.Data.SqlDbType.Int).Value = batchID;
			// The effective date is sent as an integer day count, converted the same way as other
			// day parameters.
			parameters.Add("@effective_day", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(effective);
			// The enum value is passed with an Int type, so its underlying number is what the
			// procedure receives.
			parameters.Add("@period_id", System.Data.SqlDbType.Int).Value = periodID;
			// TriState.Value goes into a Bit parameter.
			parameters.Add("@one_time", System.Data.SqlDbType.Bit).Value = listOneTimeAdjustments.Value;
			// Runs through Data.ExecuteReaderRetryDeadlock rather than the plain reader helper
			// used by the other list.
			return Data.ExecuteReaderRetryDeadlock(command);
		}

		/// <summary>
		/// Takes over the reader it is given. Ordinals are resolved before the first Read, and an
		/// empty result gives an empty array. The finally block closes the reader even when mapping
		/// throws.
		/// </summary>
		private static EmployeeCompensationAdjustmentSelect[] MyList(IDataReader reader)
		{	
			ArrayList list;
			list = new ArrayList();
			try
			{	
				EmployeeCompensationAdjustments.EmployeeCompensationAdjustmentSelectOrdinals ordinals;
				ordinals = new EmployeeCompensationAdjustments.EmployeeCompensationAdjustmentSelectOrdinals(reader);
				while (reader.Read())
				{	EmployeeCompensationAdjustmentSelect item;
					item = new EmployeeCompensationAdjustmentSelect();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}	
			finally
			{	reader.Close();
			}
			return (EmployeeCompensationAdjustmentSelect[])list.ToArray(typeof(EmployeeCompensationAdjustmentSelect));
		}

		private class EmployeeCompensationAdjustmentOrdinals
		{	private int m_iAdjustmentIDOrdinal;
			private int m_iMinOrdinal;
			private int m_iMaxOrdinal;
			public EmployeeCompensationAdjustmentOrdinals(IDataReader reader)
			{	m_iAdjustmentIDOrdinal = reader.GetOrdinal("AdjustmentID");
				m_iMinOrdinal = reader.GetOrdinal("Minimum Adjustment");
				m_iMaxOrdinal = reader.GetOrdinal("Maximum Adjustment");
			}
			/// <summary>
			/// Minimum and maximum are read as decimals. A null in any of these three columns makes
			/// its getter throw.
			/// </summary>
			public void FillObjectFromReader(EmployeeCompensationAdjustment item, IDataReader reader)
			{	item.AdjustmentID = reader.GetInt32(m_iAdjustmentIDOrdinal);
				item.Minimum = reader.GetDecimal(m_iMinOrdinal);
				item.Maximum = reader.GetDecimal(m_iMaxOrdinal);
			}
		}

		private class EmployeeCompensationAdjustmentSelectOrdinals : EmployeeCompensationAdjustmentOrdinals
		{	private int m_iCompensationIDOrdinal;
			private int m_iAdjustmentOrdinal;
			public EmployeeCompensationAdjustmentSelectOrdinals(IDataReader reader)
				: base(reader)
			{	m_iCompensationIDOrdinal = reader.GetOrdinal("CompensationID");
				m_iAdjustmentOrdinal = reader.GetOrdinal("Adjustment");
			}
			/// <summary>
			/// Here the derived fields are filled before the base ones, unlike the other ordinal
			/// chains. The order does not matter because each level writes different fields.
			/// </summary>
			public void FillObjectFromReader(EmployeeCompensationAdjustmentSelect item, IDataReader reader)
			{	item.CompensationID = new NullableInt(reader, m_iCompensationIDOrdinal);
				item.Adjustment = reader.GetString(m_iAdjustmentOrdinal);
				base.FillObjectFromReader(item, reader);
			}
		}
	}
}
