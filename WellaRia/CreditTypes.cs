/*
 * Stores and lists course credit types through stored procedures. CreditType holds the editable
 * values and hands its Insert and Update to the static CreditTypes methods, and both of those bind
 * the values through FillParameters. CreditTypeX adds the database key and exposes the key and
 * Type as an IListItem so that lists can show it. Delete and DeleteTest take an open connection
 * rather than a transaction.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// A kind of course credit (for example continuing-education units) and its abbreviation.
	/// </summary>
	public class CreditType
	{
		public string Type = "";
		public string Abbreviation = "";

		/// <summary>
		/// Insert and update share this method, so both procedures receive the same two VarChar(50)
		/// values. The caller adds the key parameter after these two.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@type", SqlDbType.VarChar, 50).Value = Type;
			parameters.Add("@abbreviation", SqlDbType.VarChar, 50).Value = Abbreviation;
		}

		public int Insert(SqlTransaction transaction)
		{
			return CreditTypes.Insert(transaction, this);
		}

		public void Update(SqlTransaction transaction, int creditTypeID)
		{
			CreditTypes.Update(transaction, this, creditTypeID);
		}
	}

	public class CreditTypeX : CreditType, IListItem
	{
		/// <summary>
		/// The database key; IListItem.Key returns it.
		/// </summary>
		public int CreditTypeID;

		int IListItem.Key
		{
			get { return CreditTypeID; }
		}

		string IListItem.Text
		{
			get { return Type; }
			// Setting the list text writes straight into Type.
			set { Type = value; }
		}

		public override string ToString()
		{
			return Type;
		}
	}

	public class CreditTypes
	{
		/// <summary>
		/// All credit types, in the order the procedure returns them.
		/// </summary>
		public static CreditTypeX[] List(SqlConnection openConnection)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spCreditTypeList"))
			{
				// Column positions are looked up once, before the loop, and reused for every row.
				int idOrdinal = reader.GetOrdinal("CreditTypeID");
				int typeOrdinal = reader.GetOrdinal("Type");
				int abbreviationOrdinal = reader.GetOrdinal("Abbreviation");
				while (reader.Read())
				{
					CreditTypeX item = new CreditTypeX();
					item.CreditTypeID = reader.GetInt32(idOrdinal);
					item.Type = reader.GetString(typeOrdinal);
					item.Abbreviation = reader.GetString(abbreviationOrdinal);
					list.Add(item);
				}
			}
			// ToArray with the element type gives a typed CreditTypeX array, which is empty when
			// the procedure returns no rows.
			return (CreditTypeX[]) list.ToArray(typeof(CreditTypeX));
		}

		public static int Insert(SqlTransaction transaction, CreditType item)
		{
			SqlCommand command = Data.CreateSqlCommand("spCreditTypeInsert", transaction);
			item.FillParameters(command.Parameters);
			// The procedure hands back the new key in this output parameter, which is read after
			// execution.
			SqlParameter id = command.Parameters.Add("@credit_type_id", SqlDbType.Int);
			id.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) id.Value;
		}

		public static void Update(SqlTransaction transaction, CreditType item, int creditTypeID)
		{
			SqlCommand command = Data.CreateSqlCommand("spCreditTypeUpdate", transaction);
			item.FillParameters(command.Parameters);
			command.Parameters.Add("@credit_type_id", SqlDbType.Int).Value = creditTypeID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Like CourseTypes.Delete: the credits of the deleted type move to
		/// assignOrphansToCreditTypeID, or go with it when that is null.
		/// </summary>
		public static void Delete(SqlConnection openConnection, int creditTypeID, NullableInt assignOrphansToCreditTypeID)
		{
			SqlCommand command = Data.CreateSqlCommand("spCreditTypeDelete", openConnection);
			command.Parameters.Add("@credit_type_id", SqlDbType.Int).Value = creditTypeID;
			command.Parameters.Add("@assign_orphans_to_credit_type_id", SqlDbType.Int).Value = assignOrphansToCreditTypeID.Value;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// The TALLETRAUtilities.DeleteTest text for this credit type, shown before Delete.
		/// </summary>
		public static string DeleteTest(SqlConnection openConnection, int creditTypeID)
		{
			return TALLETRAUtilities.DeleteTest(openConnection, DeleteObjectEnum.CreditType, creditTypeID);
		}
	}
}
