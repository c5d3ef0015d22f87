/*
 * Holds five company identifier codes and moves them between the object and the database. Select
 * reads the one row of spCompanySelectIDs through the nested ordinal helper. The two Update
 * overloads share MyUpdate to send the codes back on a connection or inside a transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	public class CompanyIDs
	{
		public string EmployerID;
		public string DUNS;
		public string EEOCompany;
		public string NAICS;
		public string SIC;
		
		/// <summary>
		/// Copies every field onto target, overwriting what it held.
		/// </summary>
		public void CopyTo(CompanyIDs target)
		{
			target.EmployerID = EmployerID;
			target.DUNS = DUNS;

			target.NAICS = NAICS;
			target.SIC = SIC;

            target.EEOCompany = EEOCompany;
		}
		public void Update(SqlTransaction transaction)
		{
			SqlCommand command = Data.CreateSqlCommand("spCompanyUpdateIDs", transaction);
			this.MyUpdate(command);
		}
		public void Update(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spCompanyUpdateIDs", openConnection);
			this.MyUpdate(command);
		}
        private void MyUpdate(SqlCommand command)
        {
            SqlParameterCollection parameters = command.Parameters;

            // A null field leaves its parameter's Value null, which SqlClient treats as not
            // supplied, not as SQL NULL.
            parameters.Add("@EmployerID", SqlDbType.VarChar, 9).Value = EmployerID;
            parameters.Add("@DUNS", SqlDbType.VarChar, 11).Value = DUNS;

            parameters.Add("@EEOCompany", SqlDbType.VarChar, 8).Value = EEOCompany;
            parameters.Add("@NAICS", SqlDbType.VarChar, 6).Value = NAICS;
            parameters.Add("@SIC", SqlDbType.VarChar, 4).Value = SIC;

            command.ExecuteNonQuery();
        }
        public static CompanyIDs Select(SqlConnection openConnection)
        {
            CompanyIDs item;

            IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spCompanySelectIDs");

            try
            {
                // Only the first row is read; an empty result throws ApplicationException instead
                // of returning null.
                if (reader.Read())
                {
                    item = new CompanyIDs();

                    CompanyIDsOrdinals columnOrdinals = new CompanyIDsOrdinals(reader);
                    columnOrdinals.FillObjectFromReader(item, reader);
                }
                else
                {
                    throw new ApplicationException("spCompanySelectIDs returned nothing.");
                }
            }
            finally
            {
                reader.Close();
            }

            return item;
        }
        /// <summary>
        /// Resolves column positions by name once, so the column order of the result set does not
        /// matter; a missing column makes GetOrdinal throw.
        /// </summary>
        class CompanyIDsOrdinals
        {
            int m_iEmployerIDOrdinal;
            int m_iDUNSOrdinal;

            int m_iEEOCompanyOrdinal;
            int m_iNAICSOrdinal;
            int m_iSICOrdinal;

            public CompanyIDsOrdinals(IDataReader reader)
            {
                m_iEmployerIDOrdinal = reader.GetOrdinal("EmployerID");
                m_iDUNSOrdinal = reader.GetOrdinal("DUNS");

                m_iEEOCompanyOrdinal = reader.GetOrdinal("EEOCompany");
                m_iNAICSOrdinal = reader.GetOrdinal("NAICS");
                m_iSICOrdinal = reader.GetOrdinal("SIC");
            }
            /// <summary>
            /// GetString throws on a NULL column, so the procedure must return a string, even an
            /// empty one, for each code.
            /// </summary>
            public void FillObjectFromReader(CompanyIDs item, IDataReader reader)
            {
                item.EmployerID = reader.GetString(m_iEmployerIDOrdinal);
                item.DUNS = reader.GetString(m_iDUNSOrdinal);

                item.EEOCompany = reader.GetString(m_iEEOCompanyOrdinal);
                item.NAICS = reader.GetString(m_iNAICSOrdinal);
                item.SIC = reader.GetString(m_iSICOrdinal);
            }
        }
	}
}
