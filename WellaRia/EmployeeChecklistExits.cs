/*
 * Runs the exit-checklist stored procedures: insert, update and list. The public overloads take an
 * open connection or a transaction and build a command for the named procedure. A private method
 * then fills the parameters from the item and executes the command. Listing reads rows through a
 * chain of nested column-map classes, each resolving its columns by name once per reader and then
 * filling its own layer. This way one call sets every field of an EmployeeChecklistExitSelect.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class EmployeeChecklistExits
	{
		#region Update

		/// <summary>
		/// The X overloads pass the object's own CheckID to the overload that takes an explicit ID.
		/// </summary>
		public static void Update(SqlConnection openConnection,EmployeeChecklistExitX item)
		{
			Update(openConnection,item,item.CheckID);
		}

		public static void Update(SqlConnection openConnection,EmployeeChecklistExit item,int checkID)
		{
			Update(WelleFen.Data.CreateSqlCommand("spEmployeeChecklistExitUpdate",openConnection),item,checkID);
		}

		public static void Update(SqlTransaction transaction,EmployeeChecklistExitX item)
		{
			Update(transaction,item,item.CheckID);
		}

		public static void Update(SqlTransaction transaction,EmployeeChecklistExit item,int checkID)
		{
			Update(WelleFen.Data.CreateSqlCommand("spEmployeeChecklistExitUpdate",transaction),item,checkID);
		}

		private static void Update(SqlCommand command,EmployeeChecklistExit item,int checkID)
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

		public static int Insert(SqlConnection openConnection,EmployeeChecklistExit item)
		{
			return Insert(WelleFen.Data.CreateSqlCommand("spEmployeeChecklistExitInsert",openConnection),item);
		}

		public static int Insert(SqlTransaction transaction,EmployeeChecklistExit item)
		{
			return Insert(WelleFen.Data.CreateSqlCommand("spEmployeeChecklistExitInsert",transaction),item);
		}

		private static int Insert(SqlCommand command,EmployeeChecklistExit item)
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
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection,"spEmployeeChecklistExitList","@employee_id",employeeID.ID);
		}

		public static EmployeeChecklistExitSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection,new WelleFen.NullableInt());
		}

		public static EmployeeChecklistExitSelect[] List(SqlConnection openConnection,int employeeID)
		{
			return MyList(openConnection,new WelleFen.NullableInt(employeeID));
		}

		/// <summary>
		/// Reads every row into an EmployeeChecklistExitSelect and returns them as a typed array.
		/// When there are no rows, the result is a zero-length array.
		/// </summary>
		private static EmployeeChecklistExitSelect[] MyList(SqlConnection openConnection,WelleFen.NullableInt employeeID)
		{
			IDataReader reader = MyListAsDataReader(openConnection,employeeID);
			ArrayList list = new ArrayList();
			try
			{
				// Column positions are looked up by name once before the loop, and each row is
				// then read by index.
				EmployeeChecklistExitSelectOrdinals ordinals = new EmployeeChecklistExitSelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeChecklistExitSelect item = new EmployeeChecklistExitSelect();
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
			// Passing the element type makes ToArray build an EmployeeChecklistExitSelect[] that
			// the cast accepts. A plain ToArray would give object[], and this cast would throw.
			return (EmployeeChecklistExitSelect[]) list.ToArray(typeof(EmployeeChecklistExitSelect));
		}

		#endregion

		#region Class EmployeeChecklistExitOrdinals

		/// <summary>
		/// Base layer of the column map. GetOrdinal throws if the result lacks EmployeeID,
		/// Completed, Check or Order.
		/// </summary>
		private class EmployeeChecklistExitOrdinals
		{
			public EmployeeChecklistExitOrdinals(IDataReader reader)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iCompletedPast1900Ordinal = reader.GetOrdinal("Completed");
				m_iCheckOrdinal = reader.GetOrdinal("Check");
				m_iOrderOrdinal = reader.GetOrdinal("Order");
			}

			public void FillObjectFromReader(EmployeeChecklistExit item,IDataReader reader)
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
		#region Class EmployeeChecklistExitXOrdinals
		/// <summary>
		/// Adds the CheckID column. The base constructor runs first, so the base lookups happen
		/// before this one.
		/// </summary>
		private class EmployeeChecklistExitXOrdinals : EmployeeChecklistExitOrdinals
		{
			public EmployeeChecklistExitXOrdinals(IDataReader reader) : base(reader)
			{
				m_iCheckIDOrdinal = reader.GetOrdinal("CheckID");
			}

			/// <summary>
			/// Hides the base method: the base layer fills the shared fields first, then this layer
			/// sets CheckID.
			/// </summary>
			public void FillObjectFromReader(EmployeeChecklistExitX itemX,IDataReader reader)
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
		#region Class EmployeeChecklistExitSelectOrdinals

		/// <summary>
		/// Outermost layer, used by MyList. The name column is looked up as "Employee Name", with a
		/// space.
		/// </summary>
		private class EmployeeChecklistExitSelectOrdinals : EmployeeChecklistExitXOrdinals
		{
			public EmployeeChecklistExitSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iEmployeeNameOrdinal = reader.GetOrdinal("Employee Name");
			}

			/// <summary>
			/// Fills the X and base layers through the chain, then EmployeeName, so this single
			/// call sets every field of the row.
			/// </summary>
			public void FillObjectFromReader(EmployeeChecklistExitSelect itemSelect,IDataReader reader)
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
