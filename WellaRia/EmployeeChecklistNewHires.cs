/*
 * Runs the new-hire checklist stored procedures: insert, update, list and a filtered report list.
 * The public overloads take an open connection or a transaction and build a command for the named
 * procedure. A private method then fills the parameters from the item and executes the command.
 * Plain listing reads rows through a chain of nested column-map classes that resolve columns by
 * name once per reader and then fill one layer each. The report variant instead calls the same
 * list procedure with filters and loads the rows into the caller's DataTable.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class EmployeeChecklistNewHires
	{
		#region Update

		/// <summary>
		/// The X overloads pass the object's own CheckID to the overload that takes an explicit ID.
		/// </summary>
		public static void Update(SqlConnection openConnection,EmployeeChecklistNewHireX item)
		{
			Update(openConnection,item,item.CheckID);
		}

		public static void Update(SqlConnection openConnection,EmployeeChecklistNewHire item,int checkID)
		{
			Update(WelleFen.Data.CreateSqlCommand("spEmployeeChecklistNewHireUpdate",openConnection),item,checkID);
		}

		public static void Update(SqlTransaction transaction,EmployeeChecklistNewHireX item)
		{
			Update(transaction,item,item.CheckID);
		}

		public static void Update(SqlTransaction transaction,EmployeeChecklistNewHire item,int checkID)
		{
			Update(WelleFen.Data.CreateSqlCommand("spEmployeeChecklistNewHireUpdate",transaction),item,checkID);
		}

		private static void Update(SqlCommand command,EmployeeChecklistNewHire item,int checkID)
		{
			SqlParameterCollection parameters = command.Parameters;
			// item is typed as the base class here, so the base FillParameters runs and @check_id
			// is added just once, on the next line.
			item.FillParameters(parameters);
			parameters.Add("@check_id",SqlDbType.Int).Value = checkID;

			command.ExecuteNonQuery();
		}

		#endregion

		#region Insert

		public static int Insert(SqlConnection openConnection,EmployeeChecklistNewHire item)
		{
			return Insert(WelleFen.Data.CreateSqlCommand("spEmployeeChecklistNewHireInsert",openConnection),item);
		}

		public static int Insert(SqlTransaction transaction,EmployeeChecklistNewHire item)
		{
			return Insert(WelleFen.Data.CreateSqlCommand("spEmployeeChecklistNewHireInsert",transaction),item);
		}

		private static int Insert(SqlCommand command,EmployeeChecklistNewHire item)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			// Here @check_id is an output: the procedure assigns the new entry's ID, which is read
			// back after execution and returned.
			SqlParameter parameterCheckID = parameters.Add("@check_id" ,SqlDbType.Int);
			parameterCheckID.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();
			return (int) parameterCheckID.Value;
		}
		#endregion

		#region List

		/// <summary>
		/// The reader overloads return an open reader that the caller must close. Without an
		/// employee the wrapper is empty; otherwise it holds the given ID.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			return MyListAsDataReader(openConnection,new WelleFen.NullableInt());
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection,int employeeID)
		{
			return MyListAsDataReader(openConnection,new WelleFen.NullableInt(employeeID));
		}

		private static IDataReader MyListAsDataReader(SqlConnection openConnection,WelleFen.NullableInt employeeID)
		{
			// The wrapper's ID goes to @employee_id, so the all-entries path and the
			// single-employee path run the same procedure.
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection,"spEmployeeChecklistNewHireList","@employee_id",employeeID.ID);
		}

		public static EmployeeChecklistNewHireSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection,new WelleFen.NullableInt());
		}

		public static EmployeeChecklistNewHireSelect[] List(SqlConnection openConnection,int employeeID)
		{
			return MyList(openConnection,new WelleFen.NullableInt(employeeID));
		}

		#endregion

		#region List Report V91
		/// <summary>
		/// Runs spEmployeeChecklistNewHireList with a batch, a check ID, a completion filter, a
		/// completion day range and a sort field, and loads the rows into the table the caller
		/// passes in. hidden returns the procedure's output flag.
		/// </summary>
		public static void ListForReportV91(SqlConnection openConnection,DataTable table,int employeeBatchID,WelleFen.NullableInt itemID,WelleFen.TriState completed,DateTime start,DateTime stop,CheckListNewHireFieldEnum sortBy,out bool hidden)
		{
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeChecklistNewHireList",openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id",SqlDbType.Int).Value = employeeBatchID;
			// itemID and completed are wrappers, and their Value is what each Int parameter
			// receives.
			parameters.Add("@check_id",SqlDbType.Int).Value = itemID.Value;
			parameters.Add("@completed",SqlDbType.Int).Value = completed.Value;
			// Start and stop are sent as day counts past 1900, the same form that FillParameters
			// uses for Completed.
			parameters.Add("@completed_start",SqlDbType.Int).Value = WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@completed_stop",SqlDbType.Int).Value = WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(stop);
			// The sort field is cast to its enum number, so the procedure receives the member's
			// numeric value.
			parameters.Add("@sort_by",SqlDbType.Int).Value = (int) sortBy;
			SqlParameter parameterHidden = parameters.Add("@hidden",SqlDbType.Bit);
			parameterHidden.Direction = ParameterDirection.Output;

			using (IDataReader reader = command.ExecuteReader())
			{
				// The rows go into the caller's table rather than into a new one.
				WelleFen.Data.ForceDataReaderIntoDataTable(reader,table);
			}
			// Read after the reader has been disposed, because output parameters are filled only
			// then.
			hidden = (bool) parameterHidden.Value;
		}

		#endregion

		#region MyList

		/// <summary>
		/// Reads every row into an EmployeeChecklistNewHireSelect and returns them as a typed
		/// array. When there are no rows, the result is a zero-length array.
		/// </summary>
		private static EmployeeChecklistNewHireSelect[] MyList(SqlConnection openConnection,WelleFen.NullableInt employeeID)
		{
			IDataReader reader = MyListAsDataReader(openConnection,employeeID);
			ArrayList list = new ArrayList();
			try
			{
				// Column positions are looked up by name once before the loop, and each row is
				// then read by index.
				EmployeeChecklistNewHireSelectOrdinals ordinals = new EmployeeChecklistNewHireSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeChecklistNewHireSelect item = new EmployeeChecklistNewHireSelect();
					ordinals.FillObjectFromReader(item,reader);
					list.Add(item);
				}
			}
			finally
			{
				// Closes the reader even if a row fails to convert, so the caller's connection is
				// free for further commands.
				reader.Close();
			}
			// Passing the element type makes ToArray build the typed array that the cast accepts.
			// A plain ToArray would give object[], and this cast would throw.
			return (EmployeeChecklistNewHireSelect[]) list.ToArray(typeof(EmployeeChecklistNewHireSelect));
		}

		#endregion

		#region Class EmployeeChecklistNewHireOrdinals

		/// <summary>
		/// Base layer of the column map. GetOrdinal throws if the result lacks EmployeeID,
		/// Completed, Check or Order.
		/// </summary>
		private class EmployeeChecklistNewHireOrdinals
		{
			public EmployeeChecklistNewHireOrdinals(IDataReader reader)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iCompletedPast1900Ordinal = reader.GetOrdinal("Completed");
				m_iCheckOrdinal = reader.GetOrdinal("Check");
				m_iOrderOrdinal = reader.GetOrdinal("Order");
			}

			public void FillObjectFromReader(EmployeeChecklistNewHire item,IDataReader reader)
			{
				item.EmployeeID = new WelleFen.NullableInt(reader,m_iEmployeeIDOrdinal);
				// Completed is read into a NullableDate, the same wrapper that FillParameters
				// turns back into a day count.
				item.Completed = WelleFen.NullableDate.Read(reader,m_iCompletedPast1900Ordinal);
				item.Check = reader.GetString(m_iCheckOrdinal);
				item.Order = reader.GetInt32(m_iOrderOrdinal);
			}

			//------------------------------------------------------------
			// Ordinals
			//------------------------------------------------------------
			private int m_iEmployeeIDOrdinal;
			private int m_iCompletedPast1900Ordinal;
			private int m_iCheckOrdinal;
			private int m_iOrderOrdinal;
		}
		#endregion
		#region Class EmployeeChecklistNewHireXOrdinals
		/// <summary>
		/// Adds the CheckID column. The base constructor runs first, so the base lookups happen
		/// before this one.
		/// </summary>
		private class EmployeeChecklistNewHireXOrdinals : EmployeeChecklistNewHireOrdinals
		{
			public EmployeeChecklistNewHireXOrdinals(IDataReader reader) : base(reader)
			{
				m_iCheckIDOrdinal = reader.GetOrdinal("CheckID");
			}

			/// <summary>
			/// Hides the base method: the base layer fills the shared fields first, then this layer
			/// sets CheckID.
			/// </summary>
			public void FillObjectFromReader(EmployeeChecklistNewHireX itemX,IDataReader reader)
			{
				base.FillObjectFromReader(itemX,reader);
				itemX.CheckID = reader.GetInt32(m_iCheckIDOrdinal);
			}

			//------------------------------------------------------------
			// Ordinals
			//------------------------------------------------------------
			private int m_iCheckIDOrdinal;
		}
		#endregion
		#region Class EmployeeChecklistNewHireSelectOrdinals

		/// <summary>
		/// Outermost layer, used by MyList. The name column is looked up as "Employee Name", with a
		/// space.
		/// </summary>
		private class EmployeeChecklistNewHireSelectOrdinals : EmployeeChecklistNewHireXOrdinals
		{
			public EmployeeChecklistNewHireSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iEmployeeNameOrdinal = reader.GetOrdinal("Employee Name");
			}

			/// <summary>
			/// Fills the X and base layers through the chain, then EmployeeName, so this single
			/// call sets every field of the row.
			/// </summary>
			public void FillObjectFromReader(EmployeeChecklistNewHireSelect itemSelect,IDataReader reader)
			{
				base.FillObjectFromReader(itemSelect,reader);
				itemSelect.EmployeeName = reader.GetString(m_iEmployeeNameOrdinal);
			}

			//------------------------------------------------------------
			// Ordinals
			//------------------------------------------------------------
			private int m_iEmployeeNameOrdinal;
		}
		#endregion
	}
}
