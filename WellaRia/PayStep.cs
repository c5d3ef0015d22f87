/*
 * Reads and writes pay steps through stored procedures. PayStep holds the months, step text and
 * order, which FillParameters turns into command parameters. PaySteps offers paired overloads for
 * an open connection or a transaction, and each pair funnels into one private worker. Reads go
 * through nested ordinal classes that find column positions once per reader and copy each row into
 * a PayStepSelect. Each subclass adds one ID: PayStepX adds the step's own, and PayStepSelect adds
 * its pay table's.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	public class PayStep
	{
		/// <summary>
		/// Starts as NullableInt.Null, so a step built without setting Months passes that value
		/// into FillParameters.
		/// </summary>
		public NullableInt	Months = NullableInt.Null;
		public string		Step;
		public int			Order;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@months", SqlDbType.Int).Value = Months.Value;
			parameters.Add("@step", SqlDbType.NVarChar, 15).Value = Step;
			parameters.Add("@order", SqlDbType.Int).Value = Order;
		}

		public int Insert(SqlConnection openConnection, int tableID)
		{
			return PaySteps.Insert(openConnection, this, tableID);
		}

		public int Insert(SqlTransaction transaction, int tableID)
		{
			return PaySteps.Insert(transaction, this, tableID);
		}

		/// <summary>
		/// Takes the target step ID explicitly because a plain PayStep has no ID field.
		/// </summary>
		public void Update(SqlConnection openConnection, int stepID)
		{
			PaySteps.Update(openConnection, this, stepID);
		}

		public void Update(SqlTransaction transaction, int stepID)
		{
			PaySteps.Update(transaction, this, stepID);
		}
	}

	/// <summary>
	/// The explicit IListItem members expose StepID as the key and Step as the text. A list control
	/// that sets Text therefore changes the same Step value that FillParameters later sends.
	/// </summary>
	public class PayStepX : PayStep, IListItem
	{
		public int StepID;

		public override string ToString()
		{
			return Step;
		}

		int IListItem.Key
		{
			get
			{
				return StepID;
			}
		}

		string IListItem.Text
		{
			get
			{
				return Step;
			}
			set
			{
				Step = value;
			}
		}

		/// <summary>
		/// Uses the object's own StepID as the target row, so StepID must be set before calling.
		/// </summary>
		public void Update(SqlConnection openConnection)
		{
			PaySteps.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			PaySteps.Update(transaction, this);
		}
	}

	/// <summary>
	/// Filled only by Select and List, from the PayTableID column.
	/// </summary>
	public class PayStepSelect : PayStepX
	{
		public int TableID;
	}

	public class PaySteps
	{
		public static NullableInt GetFirstPayStepIDv26(SqlConnection openConnection)
		{
		    int ver = Company.GetServerVersion(openConnection);
		    if (ver < 26)
		    {
		        return NullableInt.Null;
		    }

		    return Data.ExecuteCommandReturnNullableInt(openConnection, "spPayStepGetFirst", "@step_id");
		}
        
		public static NullableInt GetFirstPayStepIDv26(SqlTransaction trans)
		{
		    int ver = Company.GetServerVersion(trans);
		    if (ver < 26)
		    {
		        return NullableInt.Null;
		    }

		    return Data.ExecuteCommandReturnNullableInt(trans, "spPayStepGetFirst", "@step_id");
		}
        
		public static int Insert(SqlConnection openConnection, PayStep step, int tableID)
		{
			return MyInsert(Data.CreateSqlCommand("spPayStepInsert", openConnection), step, tableID);
        }

		public static int Insert(SqlTransaction transaction, PayStep step, int tableID)
		{
			return MyInsert(Data.CreateSqlCommand("spPayStepInsert", transaction), step, tableID);
		}

        private static int MyInsert(SqlCommand command, PayStep step, int tableID)
        {
			SqlParameterCollection parameters = command.Parameters;
			step.FillParameters(parameters);
			parameters.Add("@table_id", SqlDbType.Int).Value = tableID;
			SqlParameter sp = parameters.Add("@step_id", SqlDbType.Int);
			sp.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();

			return (int)sp.Value;        
        }

		public static void Update(SqlConnection openConnection, PayStepX step)
		{
			MyUpdate(Data.CreateSqlCommand("spPayStepUpdate", openConnection), step, step.StepID);
		}

		public static void Update(SqlTransaction transaction, PayStepX step)
		{
			MyUpdate(Data.CreateSqlCommand("spPayStepUpdate", transaction), step, step.StepID);
		}

		public static void Update(SqlConnection openConnection, PayStep step, int stepID)
		{
			MyUpdate(Data.CreateSqlCommand("spPayStepUpdate", openConnection), step, stepID);
		}

		public static void Update(SqlTransaction transaction, PayStep step, int stepID)
		{
			MyUpdate(Data.CreateSqlCommand("spPayStepUpdate", transaction), step, stepID);
		}

		private static void MyUpdate(SqlCommand command, PayStep step, int stepID)
		{
			SqlParameterCollection parameters = command.Parameters;
			step.FillParameters(parameters);
			parameters.Add("@step_id", SqlDbType.Int).Value = stepID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Returns null when the procedure yields no row. Only the first row is read, and ordinals
		/// are resolved only when a row exists.
		/// </summary>
		public static PayStepSelect Select(SqlConnection openConnection, int stepID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPayStepSelect", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@step_id", SqlDbType.Int).Value = stepID;
			PayStepSelect item;

			using (IDataReader reader = command.ExecuteReader())
			{
				if (reader.Read())
				{
					item = new PayStepSelect();
					PayStepSelectOrdinals ordinals = new PayStepSelectOrdinals(reader);
					ordinals.FillObjectFromReader(item, reader);
				}
				else
				{
					item = null;
				}
			}

			return item;
		}

		/// <summary>
		/// Column ordinals are resolved once before the loop and reused for every row. An empty
		/// result gives an empty array, not null.
		/// </summary>
		public static PayStepSelect[] List(SqlConnection openConnection, int tableID)
		{
			ArrayList list = new ArrayList();

			using (IDataReader reader = ListAsReader(openConnection, tableID))
			{
				PayStepSelectOrdinals ordinals = new PayStepSelectOrdinals(reader);

				while (reader.Read())
				{
					PayStepSelect item = new PayStepSelect();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}

			return (PayStepSelect[])list.ToArray(typeof(PayStepSelect));
		}

		/// <summary>
		/// The caller owns the returned reader and must dispose it, as List does with its using
		/// block.
		/// </summary>
		public static IDataReader ListAsReader(SqlConnection openConnection, int tableID)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spPayStepList", "@table_id", tableID);
		}

		public static void Delete(SqlConnection openConnection, int stepID)
		{
			Data.ExecuteCommand(openConnection, "spPayStepDelete", "@step_id", stepID);
		}

		public static void Delete(SqlTransaction transaction, int stepID)
		{
			Data.ExecuteCommand(transaction, "spPayStepDelete", "@step_id", stepID);
		}

		public static int Count(SqlConnection openConnection, int tableID)
		{
			return Data.ExecuteCommandReturnInt(openConnection, "spPayStepCount", "@table_id", tableID, "@count");
		}

		/// <summary>
		/// Caches column positions for one reader so that each row is read by index. GetOrdinal
		/// throws if the result set lacks any of these column names.
		/// </summary>
		private class PayStepOrdinals
		{
			private int m_iMonthsOrdinal;
			private int m_iStepOrdinal;
			private int m_iOrderOrdinal;

			public PayStepOrdinals(IDataReader reader)
			{
				m_iMonthsOrdinal = reader.GetOrdinal("Seniority Months");
				m_iStepOrdinal = reader.GetOrdinal("Pay Step");
				m_iOrderOrdinal = reader.GetOrdinal("Order");
			}

			/// <summary>
			/// GetString and GetInt32 throw on DBNull, so Pay Step and Order must be non-null;
			/// Months goes through NullableInt.Reader instead.
			/// </summary>
			public void FillObjectFromReader(PayStep item, IDataReader reader)
			{
				item.Months = NullableInt.Reader(reader, m_iMonthsOrdinal);
				item.Step = reader.GetString(m_iStepOrdinal);
				item.Order = reader.GetInt32(m_iOrderOrdinal);
			}
		}

		private class PayStepXOrdinals : PayStepOrdinals
		{
			private int m_iStepIDOrdinal;

			public PayStepXOrdinals(IDataReader reader) : base(reader)
			{
				m_iStepIDOrdinal = reader.GetOrdinal("PayStepID");
			}

			/// <summary>
			/// Declared with new rather than override, so the method that runs depends on the
			/// static type of the ordinals variable. Each level calls its base first, so the most
			/// derived one fills every field.
			/// </summary>
			new public void FillObjectFromReader(PayStepX item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.StepID = reader.GetInt32(m_iStepIDOrdinal);
			}
		}

		private class PayStepSelectOrdinals : PayStepXOrdinals
		{
			private int m_iTableIDOrdinal;

			public  PayStepSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iTableIDOrdinal = reader.GetOrdinal("PayTableID");
			}

			new public void FillObjectFromReader(PayStepSelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.TableID = reader.GetInt32(m_iTableIDOrdinal);
			}
		}
	}
}
