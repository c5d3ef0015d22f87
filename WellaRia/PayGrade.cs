/*
 * Moves pay grades between objects and stored procedures. PayGrade holds the editable grade name
 * and sort order. PayGradeX adds the grade key and list-control support, and PayGradeSelect adds
 * the owning pay table. Each level has a matching ordinals class that reads its extra column on
 * top of its parent's. PayGrades sends every insert and every update through one private method
 * each, so the connection and transaction overloads send identical parameters. Two of its lookups
 * are guarded by server version checks.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// This object should contain all the data that a Pay Grade needs to make an Insert or an Update.
	/// </summary>
	public class PayGrade
	{
		public string Grade;
		public int Order;

		/// <summary>
		/// Called by both MyInsert and MyUpdate; the grade name is declared as 15 characters.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@grade", SqlDbType.VarChar, 15).Value = Grade;
			parameters.Add("@order", SqlDbType.Int).Value = Order;
		}

		/// <summary>
		/// These wrappers pass this object to the static PayGrades methods; tableID names the pay
		/// table the new grade is attached to.
		/// </summary>
		public int Insert(SqlConnection openConnection, int tableID) 
		{
			return PayGrades.Insert(openConnection, this, tableID);
		}
		public int Insert(SqlTransaction transaction, int tableID) 
		{
			return PayGrades.Insert(transaction, this, tableID);
		}
		public void Update(SqlConnection openConnection, int gradeID) 
		{
			PayGrades.Update(openConnection, this, gradeID);
		}
		public void Update(SqlTransaction transaction, int gradeID) 
		{
			PayGrades.Update(transaction, this, gradeID);
		}
	}

	public class PayGradeX : PayGrade, IListItem
	{
		public int GradeID;

		public void Update(SqlConnection openConnection) 
		{
			PayGrades.Update(openConnection, this);
		}
		public void Update(SqlTransaction transaction) 
		{
			PayGrades.Update(transaction, this);
		}
		public override string ToString() 
		{
			return this.Grade;
		}

		/// <summary>
		/// Key is GradeID and Text is the grade name, so a list control editing Text writes
		/// straight into Grade.
		/// </summary>
		int IListItem.Key
		{
			get
			{
				return GradeID;
			}
		}

		string IListItem.Text
		{
			get
			{
				return Grade;
			}
			set
			{
				Grade = value;
			}
		}
	}

	public class PayGradeSelect : PayGradeX
	{
		public int TableID;
	}

	public class PayGrades
	{
		/// <summary>
		/// Each ordinals constructor resolves its parent's columns first, then its own. Each
		/// FillObjectFromReader calls the base version before setting its extra field. These
		/// methods hide rather than override, so the version that runs depends on the static type
		/// of the object passed. A PayGradeSelect given to PayGradeSelectOrdinals gets all four
		/// fields.
		/// </summary>
		internal class PayGradeOrdinals 
		{
			public PayGradeOrdinals(IDataReader reader) 
			{
				// The grade name column in the result set is "Pay Grade", with a space.
				m_iGradeOrdinal = reader.GetOrdinal("Pay Grade");
				m_iOrderOrdinal = reader.GetOrdinal("Order");
			}

			public void FillObjectFromReader(PayGrade pay, IDataReader reader) 
			{
				pay.Grade = reader.GetString(m_iGradeOrdinal);
				pay.Order = reader.GetInt32(m_iOrderOrdinal);
			}

			public int m_iGradeOrdinal;
			public int m_iOrderOrdinal;
		}

		internal class PayGradeXOrdinals : PayGradeOrdinals
		{
			public PayGradeXOrdinals(IDataReader reader) : base(reader) 
			{
				m_iGradeIDOrdinal = reader.GetOrdinal("PayGradeID");
			}

			public void FillObjectFromReader(PayGradeX pay, IDataReader reader) 
			{
				base.FillObjectFromReader(pay, reader);
				pay.GradeID = reader.GetInt32(m_iGradeIDOrdinal);
			}

			private int m_iGradeIDOrdinal;
		}

		internal class PayGradeSelectOrdinals : PayGradeXOrdinals
		{
			public PayGradeSelectOrdinals(IDataReader reader) : base(reader) 
			{
				m_iTableIDOrdinal = reader.GetOrdinal("PayTableID");
			}

			public void FillObjectFromReader(PayGradeSelect pay, IDataReader reader) 
			{
				base.FillObjectFromReader(pay, reader);
				pay.TableID = reader.GetInt32(m_iTableIDOrdinal);
			}

			private int m_iTableIDOrdinal;
		}

		/// <summary>
		/// overload to allow this to be called with a payGradeX.PayGradeID
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="payGrade"></param>
		public static void Update(SqlConnection openConnection, PayGradeX payGrade) 
		{
			// Uses the key stored on the object, so a PayGradeX loaded by List or Select can be
			// saved without passing its ID again.
			MyUpdate(Data.CreateSqlCommand("spPayGradeUpdate", openConnection), payGrade, payGrade.GradeID);
		}
		public static void Update(SqlConnection openConnection, PayGrade payGrade, int gradeID) 
		{
			MyUpdate(Data.CreateSqlCommand("spPayGradeUpdate", openConnection), payGrade, gradeID);
		}

		public static void Update(SqlTransaction transaction, PayGradeX payGrade) 
		{
			MyUpdate(Data.CreateSqlCommand("spPayGradeUpdate", transaction), payGrade, payGrade.GradeID);
		}

		public static void Update(SqlTransaction transaction, PayGrade payGrade, int gradeID) 
		{
			MyUpdate(Data.CreateSqlCommand("spPayGradeUpdate", transaction), payGrade, gradeID);
		}

		private static void MyUpdate(SqlCommand command, PayGrade payGrade, int gradeID) 
		{
			SqlParameterCollection parameters = command.Parameters;
			payGrade.FillParameters(parameters);
			parameters.Add("@grade_id", SqlDbType.Int).Value = gradeID;
			command.ExecuteNonQuery();
		}

		public static string GetPayGradeFromPayGradeID(SqlConnection openConnection, int PayGradeID)
		{
			// A server reporting a version below 103 gets an empty string without the procedure
			// being called, so callers should treat "" as no result rather than as a grade name.
			if (Company.GetServerVersion(openConnection) < 103)
				return "";

			return Data.ExecuteCommandReturnString(openConnection, "spPayGradeGetPayGradeFromPayGradeID", "@pay_grade_id", PayGradeID, "@pay_grade");
		}

		public static int Insert(SqlConnection openConnection, PayGrade payGrade, int tableID) 
		{
			return MyInsert(Data.CreateSqlCommand("spPayGradeInsert", openConnection), payGrade, tableID);
		}

		public static int Insert(SqlTransaction transaction, PayGrade payGrade, int tableID) 
		{
			return MyInsert(Data.CreateSqlCommand("spPayGradeInsert", transaction), payGrade, tableID);
		}

		private static int MyInsert(SqlCommand command, PayGrade payGrade, int tableID) 
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@table_id", SqlDbType.Int).Value = tableID;
			payGrade.FillParameters(parameters);
			SqlParameter idParameter = parameters.Add("@grade_id", SqlDbType.Int);
			idParameter.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();
			return (int)idParameter.Value;
		}

		public static void Delete(SqlConnection openConnection, int gradeID) 
		{
			Data.ExecuteCommand(openConnection, "spPayGradeDelete", "@grade_id", gradeID);
		}

		public static void Delete(SqlTransaction transaction, int gradeID) 
		{
			Data.ExecuteCommand(transaction, "spPayGradeDelete", "@grade_id", gradeID);
		}
		/// <summary>
		/// Below server version 25 this returns NullableInt.Null without running
		/// spPayGradeGetFirst. The transaction overload below makes the same check through the
		/// transaction.
		/// </summary>
		public static NullableInt GetFirstPayGradeIDv25(SqlConnection openConnection)
		{
			int serverVersion=Company.GetServerVersion(openConnection);
			if (serverVersion < 25)
				return NullableInt.Null;

			return Data.ExecuteCommandReturnNullableInt(openConnection, "spPayGradeGetFirst", "@grade_id");
		}

		public static NullableInt GetFirstPayGradeIDv25(SqlTransaction trans)
		{
			int serverVersion=Company.GetServerVersion(trans);
			if (serverVersion < 25)
				return NullableInt.Null;

			return Data.ExecuteCommandReturnNullableInt(trans, "spPayGradeGetFirst", "@grade_id");
		}

		public static PayGradeSelect[] List(SqlConnection openConnection, NullableInt tableID) 
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPayGradeList", "@table_id", tableID)) 
			{
				PayGradeSelectOrdinals ordinals=new PayGradeSelectOrdinals(reader);
				while (reader.Read()) 
				{
					PayGradeSelect PayGrade = new PayGradeSelect();
					ordinals.FillObjectFromReader(PayGrade, reader);
					list.Add(PayGrade);
				}
			}
			return (PayGradeSelect[])list.ToArray(typeof(PayGradeSelect));
		}

		public static PayGradeSelect Select(SqlConnection openConnection, int gradeID) 
		{
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPayGradeSelect", "@grade_id", gradeID)) 
			{
				// Returns null when no grade has this ID; the ordinals are built only after a row
				// is found.
				if (reader.Read()) 
				{
					PayGradeSelect PayGrade = new PayGradeSelect();
					PayGradeSelectOrdinals ordinals=new PayGradeSelectOrdinals(reader);
					ordinals.FillObjectFromReader(PayGrade, reader);
					return PayGrade;
				}
				else 
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Returns the number of Pay Grades.
		/// </summary>
		/// <param name="openConnection"></param>
		/// <returns></returns>
		public static int Count(SqlConnection openConnection, int tableID) 
		{
			return Data.ExecuteCommandReturnInt(openConnection, "spPayGradeCount", "@table_id", tableID, "@count");
		}
	}
}
