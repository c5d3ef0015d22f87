/*
 * Holds one row of the dbo.FLSAStatus table as public fields and passes all database work to the
 * static FLSAStatuses class, handing over itself with a connection or a transaction.
 * FillParameters is the step that both insert and update rely on: it adds @exempt, @status and
 * @order to a stored procedure's parameters, and the caller then adds the key parameter.
 * FLSAStatusX adds the FLSAID key and lets a row act as a list entry keyed by that ID with Status
 * as its text. It can also update itself without a separate ID argument.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

#pragma warning disable 1591
namespace WellaRia
{
	///<summary>
	///<para>FLSAStatus stores information about an FLSAStatus in the dbo.FLSAStatus table.</para>
	///</summary>
	///
	///<seealso cref="WellaRia.FLSAStatuses"></seealso>.
	///<seealso cref="WellaRia.FLSAStatusX"></seealso>.
	public class FLSAStatus
	{
		///<summary>The FLSA status used in the organization.</summary>
		public string Status;
		//// <summary>Indicates the status is exempt.</summary>
		public bool Exempt;
		/// <summary>Indicates the order in which the status is displayed and generally how it should be interpreted.</summary>
		public int Order;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			SqlParameter sqlParameter= parameters.Add("@exempt",SqlDbType.Bit);
			sqlParameter.Value = Exempt;

			sqlParameter = parameters.Add("@status",SqlDbType.VarChar,50);
			sqlParameter.Value = Status;

			sqlParameter = parameters.Add("@order",SqlDbType.Int);
			sqlParameter.Value = Order;
		}

		/// <summary>Inserts an FLSA Status record.</summary>
		/// <returns>The FLSAID for the newly inserted record.</returns>
		public int Insert(SqlConnection openConnection)
		{
			// The returned ID comes from the insert procedure's output parameter. The call does
			// not change any field of this object, so an FLSAStatusX inserted this way still has
			// its old FLSAID.
			return FLSAStatuses.Insert(openConnection,this);
		}

		/// <summary>Inserts an FLSAStatus record.</summary>
		/// <returns>The FLSAID for the newly inserted record.</returns>
		public int Insert(SqlTransaction transaction)
		{
			return FLSAStatuses.Insert(transaction,this);
		}

		/// <summary>Updates an FLSAStatus record.</summary>
		/// <param name="openConnection">A valid open connection to a database with a current version of the tables.</param>
		/// <param name="flsaID">The flsaID to update</param>
		public void Update(SqlConnection openConnection, int flsaID)
		{
			// flsaID selects the row, because a plain FLSAStatus has no key field of its own.
			FLSAStatuses.Update(openConnection,this,flsaID);
		}

		/// <summary>Updates an FLSAStatus record.</summary>
		/// <param name="transaction">A valid SqlTransaction to a database with a current version of the tables.</param>
		/// <param name="flsaID">The flsaID to update</param>
		public void Update(SqlTransaction transaction, int flsaID)
		{
			FLSAStatuses.Update(transaction,this,flsaID);
		}
	}

	///<summary>
	///<para>FLSAStatusX extends the FLSAStatus class by combining the ListItem interface and exposing an in-class 'FLSAID'</para>
	///</summary>
	///
	///<seealso cref="WellaRia.FLSAStatuses"></seealso>.
	public class FLSAStatusX : FLSAStatus, IListItem
	{
		///<summary>Stores the FLSAID (primary key of the dbo.FLSAStatus table).</summary>
		public int FLSAID;

		#region IListItem Members
		/// <summary>
		/// The list key is the table's primary key, so a chosen list entry maps straight back to
		/// its row.
		/// </summary>
		int IListItem.Key
		{
			get{return FLSAID;}
		}
		string IListItem.Text
		{
			get{return Status;}
			// Setting the list text renames the status in memory only. It is stored only when
			// Update is called later.
			set{Status=value;}
		}
		#endregion
		#region ToString Override
		/// <summary>Override from base.ToString() convention forces the object to return its Name instead of its class name.</summary>
		/// <returns>A string representation of the FLSA status.</returns>
		public override string ToString()
		{
			return Status;
		}
		#endregion

		///<summary>Updates an FLSAStatusX record.</summary>
		///<param name="openConnection">A valid open connection to a database with a current version of the tables.</param>
		public void Update(SqlConnection openConnection)
		{
			// Uses this object's own FLSAID as the row key, so FLSAID must already be loaded, for
			// example by FLSAStatuses.Select or List. A new, unloaded object passes 0.
			FLSAStatuses.Update(openConnection,this);
		}

		///<summary>Updates an FLSAStatusX record.</summary>
		///<param name="transaction">A valid SqlTransaction to a database with a current version of the tables.</param>
		public void Update(SqlTransaction transaction)
		{
			FLSAStatuses.Update(transaction,this);
		}	

	}
}
#pragma warning restore 1591
