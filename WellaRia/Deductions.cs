/*
 * Reads and deletes deduction records through stored procedures. List returns an empty array
 * without querying when the server version is below 105; otherwise it reads every row of
 * spDeductionList. Select returns the single row for an ID, or null. Both reading methods pass
 * rows through DeductionXOrdinals, which resolves column positions once and then fills each
 * object's ID, text and code.
 */
using System.Data.SqlClient;
using System.Collections;
using System.Data;
using WelleFen;

namespace WellaRia
{
	public class Deductions
	{
		public static void Delete(SqlConnection openConnection, int deductionID)
		{
			Data.ExecuteCommand(openConnection, "spDeductionDelete", "@deduction_id", deductionID);
		}
		public static void Delete(SqlTransaction transaction, int deductionID)
		{
			Data.ExecuteCommand(transaction, "spDeductionDelete", "@deduction_id", deductionID);
		}
		
		public DeductionX Select(SqlConnection openConnection, int deductionID)
		{
			// The using block disposes the reader on both the found and the not-found path.
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spDeductionSelect", "@deduction_id", deductionID))
			{
				if (reader.Read())
				{
					DeductionXOrdinals ordinals = new DeductionXOrdinals(reader);
					DeductionX deduction = new DeductionX();
					ordinals.FillObjectFromReader(deduction, reader);
					return deduction;
				}
				else
					return null;
			}
		}

		public static DeductionX[] List(SqlConnection openConnection)
		{
			if (Company.GetServerVersion(openConnection) < 105)
			{
				return new DeductionX[0];
			}
			else
			{
				ArrayList items = new ArrayList();
				using (IDataReader r = Data.ExecuteCommandReturnReader(openConnection, "spDeductionList"))
				{
					// Ordinals are looked up once for the whole result, before the loop, so each
					// row is read by column index.
					DeductionXOrdinals ordinals = new DeductionXOrdinals(r);
					while (r.Read())
					{
						DeductionX item = new DeductionX();
						ordinals.FillObjectFromReader(item, r);
						items.Add(item);
					}
				}
				return (DeductionX[]) items.ToArray(typeof (DeductionX));
			}
		}

		private class DeductionXOrdinals
		{
			private int m_iTextOrdinal;
            private int m_iCodeOrdinal;
			private int m_iDeductionIDOrdinal;

			public DeductionXOrdinals(IDataReader reader)
			{
				m_iTextOrdinal														= reader.GetOrdinal("Deduction");
				m_iCodeOrdinal														= reader.GetOrdinal("Deduction Code");
				m_iDeductionIDOrdinal												= reader.GetOrdinal("DeductionID");
			}

			/// <summary>
			/// The Deduction Code column becomes Code, and the row's key goes to DeductionID so the
			/// object can later update itself.
			/// </summary>
			public void FillObjectFromReader(DeductionX deduction, IDataReader reader)
			{
				deduction.Text														= reader.GetString(m_iTextOrdinal);
                deduction.Code                                                      = reader.GetString(m_iCodeOrdinal);
				deduction.DeductionID												= reader.GetInt32(m_iDeductionIDOrdinal);
			}
		}
	}
}
