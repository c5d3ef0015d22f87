/*
 * Maps insurance benefits and their premium history to stored procedures, with the parameters sent
 * and columns read depending on the server version from Company.GetServerVersion. InsuranceBenefit
 * holds the editable fields and writes its own parameters, InsuranceBenefitX adds the key and
 * list-item behaviour, and the static InsuranceBenefits class creates the commands, fetches the
 * version and hands both to the private helpers. Result rows are copied through the nested ordinal
 * classes, which resolve column positions once per reader and skip columns that older versions
 * lack. Some premium listings also return an authorization flag as an output parameter that is
 * read only after the reader is disposed.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
    //--------------------------------------------------------------------
    //				InsuranceBenefit
    //--------------------------------------------------------------------
    public class InsuranceBenefit
    {
        public string Benefit;
        public string Note;
        /// <summary>
        /// Starts as an empty string so a benefit built in code still sends a value when the
        /// deduction code parameter applies.
        /// </summary>
        public string DeductionCode = "";

        public void FillParams(SqlParameterCollection parameters, int version)
        {
            parameters.Add("@benefit", SqlDbType.NVarChar, 50).Value = Benefit;

            if (version >= 28)
            {
                parameters.Add("@note", SqlDbType.NVarChar, 4000).Value = Note;
            }
            if (version >= 105)
            {
                parameters.Add("@deduction_code", SqlDbType.NVarChar, 50).Value = DeductionCode;
            }
        }

        public override string ToString()
        {
            return Benefit;
        }

        /// <summary>
        /// These instance methods forward to the static InsuranceBenefits methods, which look up
        /// the server version and choose the parameter set.
        /// </summary>
        public int Insert(SqlConnection openConnection)
        {
            return InsuranceBenefits.Insert(openConnection, this);
        }

        public int Insert(SqlTransaction transaction)
        {
            return InsuranceBenefits.Insert(transaction, this);
        }

        public void Update(SqlConnection openConnection, int benefitID)
        {
            InsuranceBenefits.Update(openConnection, this, benefitID);
        }

        public void Update(SqlTransaction transaction, int benefitID)
        {
            InsuranceBenefits.Update(transaction, this, benefitID);
        }
    }

    //--------------------------------------------------------------------
    //				InsuranceBenefitX
    //--------------------------------------------------------------------
    public class InsuranceBenefitX : InsuranceBenefit, IListItem
    {
        public int BenefitID;

        public void Update(SqlConnection openConnection)
        {
            InsuranceBenefits.Update(openConnection, this, this.BenefitID);
        }

        public void Update(SqlTransaction transaction)
        {
            InsuranceBenefits.Update(transaction, this, this.BenefitID);
        }

        #region IListItem Members

        /// <summary>
        /// Exposes the benefit through IListItem with BenefitID as the key and the Benefit name as
        /// the editable text, so setting Text renames the benefit in memory only.
        /// </summary>
        int IListItem.Key
        {
            get
            {
                return BenefitID;
            }
        }

        string IListItem.Text
        {
            get
            {
                return Benefit;
            }
            set
            {
                Benefit = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// Plain row holder filled by PremiumHistoryOrdinals, one instance per premium row.
    /// </summary>
    public class PremiumHistory
    {
        public string Provider;
        public string Plan;
        public string Coverage;
        public string HomeZIP;
        public decimal EmployeePremium;
        public decimal EmployerPremium;
    }

    //--------------------------------------------------------------------
    //				InsuranceBenefits
    //--------------------------------------------------------------------
    public class InsuranceBenefits
    {
        public static DataTable ListPremiumsPerProviderPlanAsTable(SqlConnection openConnection, int batchID, out bool authorized)
        {
            System.Data.SqlClient.SqlCommand command = WelleFen.Data.CreateSqlCommand("spBenefitListPremiumsPerProviderPlan", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable result;
            // The reader is disposed before the output parameter is read because SqlClient fills
            // output parameters only after the result set is closed.
            using (IDataReader reader = command.ExecuteReader())
            {
                result = WelleFen.Data.ConvertDataReaderToDataTable(reader);
            }

            // The unboxing cast expects the procedure to set @authorized; a DBNull there would
            // throw InvalidCastException.
            authorized = (bool)authorizedParameter.Value;
            return result;
        }

        /// <summary>
        /// Same flow as the per-provider-plan listing, run against the per-employee procedure.
        /// </summary>
        public static DataTable ListPremiumsPerEmployeeAsTable(SqlConnection openConnection, int batchID, out bool authorized)
        {
            System.Data.SqlClient.SqlCommand command = WelleFen.Data.CreateSqlCommand("spBenefitListPremiumsPerEmployee", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable result;
            using (IDataReader reader = command.ExecuteReader())
            {
                result = WelleFen.Data.ConvertDataReaderToDataTable(reader);
            }

            authorized = (bool)authorizedParameter.Value;
            return result;
        }

        /// <summary>
        /// Filters premium rows by benefit id, provider, plan and coverage; the reader stays open
        /// on the caller's connection and must be closed by the caller.
        /// </summary>
        public static IDataReader ListPremiumsAsReader(SqlConnection openConnection, NullableInt benefitID, string provider, string plan, string coverage)
        {
            SqlCommand listCommand = Data.CreateSqlCommand("spBenefitListPremiums", openConnection);
            SqlParameterCollection parameters = listCommand.Parameters;

            parameters.Add("@benefit_id", SqlDbType.Int).Value = benefitID.Value;
            parameters.Add("@plan", SqlDbType.NVarChar, 50).Value = plan;
            parameters.Add("@provider", SqlDbType.NVarChar, 50).Value = provider;
            parameters.Add("@coverage", SqlDbType.NVarChar, 50).Value = coverage;

            return listCommand.ExecuteReader();
        }
        /// <summary>
        /// The using block closes the reader even if a row fails to convert; no rows gives an empty
        /// array.
        /// </summary>
        public static PremiumHistory[] ListPremiums(SqlConnection openConnection, NullableInt benefitID, string provider, string plan, string coverage)
        {
            ArrayList items = new ArrayList();

            using (IDataReader reader = ListPremiumsAsReader(openConnection, benefitID, provider, plan, coverage))
            {
                PremiumHistoryOrdinals ordinals = new PremiumHistoryOrdinals(reader);

                while (reader.Read())
                {
                    PremiumHistory item = new PremiumHistory();
                    ordinals.FillObjectFromReader(item, reader);
                    items.Add(item);
                }
            }

            return (PremiumHistory[])items.ToArray(typeof(PremiumHistory));
        }

        public static string GetInsuranceFromInsuranceID(SqlConnection openConnection, int insuranceID)
        {
            return Data.ExecuteCommandReturnString(openConnection, "spBenefitGetNameFromBenefitID", "@benefit_id", insuranceID,
                                                                    "@benefit");
        }

        /// <summary>
        /// The version is fetched before the reader is opened, since the ordinals need it to decide
        /// which columns to look up.
        /// </summary>
        public static InsuranceBenefitX[] List(SqlConnection openConnection)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            return MyList(ListAsReader(openConnection), serverVersion);
        }

        public static IDataReader ListAsReader(SqlConnection openConnection)
        {
            return Data.ExecuteCommandReturnReader(openConnection, "spBenefitList");
        }

        /// <summary>
        /// The finally block closes the reader whether conversion succeeds or throws.
        /// </summary>
        private static InsuranceBenefitX[] MyList(IDataReader reader, int serverVersion)
        {
            ArrayList items = new ArrayList();
            try
            {
                InsuranceBenefitXOrdinals ordinals = new InsuranceBenefitXOrdinals(reader, serverVersion);

                while (reader.Read())
                {
                    InsuranceBenefitX item = new InsuranceBenefitX();
                    ordinals.FillObjectFromReader(item, reader);
                    items.Add(item);
                }
            }
            finally
            {
                reader.Close();
            }

            return (InsuranceBenefitX[])items.ToArray(typeof(InsuranceBenefitX));
        }

        public static string[] ListUniquePlans(SqlConnection openConnection)
        {
            return Data.ExecuteCommandReturnStringArray(openConnection, "spBenefitListUniquePlans");
        }

        public static string[] ListUniqueCoverages(SqlConnection openConnection, NullableInt benefitID)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            SqlCommand command = Data.CreateSqlCommand("spBenefitListUniqueCoverages", openConnection);

            if (serverVersion >= 28)
            {
                command.Parameters.Add("@benefit_id", SqlDbType.Int).Value = benefitID.Value;
            }

            return Data.ExecuteCommandReturnStringArray(command);
        }

        public static string[] ListUniqueProviders(SqlConnection openConnection)
        {
            return Data.ExecuteCommandReturnStringArray(openConnection, "spBenefitListUniqueProviders");
        }

        public static string[] ListUniqueGroupPolicyNumbers(SqlConnection openConnection)
        {
            return Data.ExecuteCommandReturnStringArray(openConnection, "spBenefitListUniqueGPN");
        }

        public static string GetBenefitFromBenefitIDv28(SqlConnection openConnection, int benefitID)
        {
            return Data.ExecuteCommandReturnString(openConnection, "spBenefitGetBenefitFromBenefitID",
                                                    "@benefit_id", benefitID, "@benefit");
        }

        /// <summary>
        /// Returns null when no row matches the id; otherwise only the first row is used and the
        /// reader is closed either way.
        /// </summary>
        public static InsuranceBenefitX SelectV28(SqlConnection openConnection, int benefitID)
        {
            int serverVersion = Company.GetServerVersion(openConnection);

            IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spBenefitSelect", "@benefit_id", benefitID);
            try
            {
                // Ordinals are resolved before Read, which works because GetOrdinal depends only
                // on the result schema.
                InsuranceBenefitXOrdinals ordinals = new InsuranceBenefitXOrdinals(reader, serverVersion);

                if (reader.Read())
                {
                    InsuranceBenefitX benefit = new InsuranceBenefitX();
                    ordinals.FillObjectFromReader(benefit, reader);
                    return benefit;
                }

                return null;
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Deletes by key only; the transaction overload runs the delete inside the caller's
        /// transaction.
        /// </summary>
        public static void Delete(SqlConnection openConnection, int benefitID)
        {
            Data.ExecuteCommand(openConnection, "spBenefitDelete", "@benefit_id", benefitID);
        }

        public static void Delete(SqlTransaction transaction, int benefitID)
        {
            Data.ExecuteCommand(transaction, "spBenefitDelete", "@benefit_id", benefitID);
        }

        /// <summary>
        /// Each Update overload fetches the server version from its own connection or transaction
        /// before building the command, so the parameter set matches the server the command runs
        /// on.
        /// </summary>
        public static void Update(SqlConnection openConnection, InsuranceBenefit benefit, int benefitID)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            SqlCommand command = Data.CreateSqlCommand("spBenefitUpdate", openConnection);
            MyUpdate(command, benefit, benefitID, serverVersion);
        }

        public static void Update(SqlTransaction transaction, InsuranceBenefit benefit, int benefitID)
        {
            int serverVersion = Company.GetServerVersion(transaction);
            SqlCommand command = Data.CreateSqlCommand("spBenefitUpdate", transaction);
            MyUpdate(command, benefit, benefitID, serverVersion);
        }

        public static void Update(SqlConnection openConnection, InsuranceBenefitX benefit)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            SqlCommand command = Data.CreateSqlCommand("spBenefitUpdate", openConnection);
            MyUpdate(command, benefit, benefit.BenefitID, serverVersion);
        }

        public static void Update(SqlTransaction transaction, InsuranceBenefitX benefit)
        {
            int serverVersion = Company.GetServerVersion(transaction);
            SqlCommand command = Data.CreateSqlCommand("spBenefitUpdate", transaction);
            MyUpdate(command, benefit, benefit.BenefitID, serverVersion);
        }

        /// <summary>
        /// Version-dependent fields are added first, then the key, so the same FillParams serves
        /// both update and insert.
        /// </summary>
        private static void MyUpdate(SqlCommand command, InsuranceBenefit benefit, int benefitID, int serverVersion)
        {
            SqlParameterCollection parameters = command.Parameters;
            benefit.FillParams(parameters, serverVersion);

            parameters.Add("@benefit_id", SqlDbType.Int).Value = benefitID;

            command.ExecuteNonQuery();
        }

        public static int Insert(SqlConnection openConnection, InsuranceBenefit benefit)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            SqlCommand command = Data.CreateSqlCommand("spBenefitInsert", openConnection);

            return MyInsert(command, benefit, serverVersion);
        }

        public static int Insert(SqlTransaction transaction, InsuranceBenefit benefit)
        {
            int serverVersion = Company.GetServerVersion(transaction);
            SqlCommand command = Data.CreateSqlCommand("spBenefitInsert", transaction);

            return MyInsert(command, benefit, serverVersion);
        }

        private static int MyInsert(SqlCommand command, InsuranceBenefit benefit, int serverVersion)
        {
            SqlParameterCollection parameters = command.Parameters;
            benefit.FillParams(parameters, serverVersion);

            SqlParameter outputIdParam = parameters.Add("@benefit_id", SqlDbType.Int);
            outputIdParam.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();

            return (int)outputIdParam.Value;
        }

        /// <summary>
        /// Holds column positions for benefit rows, looking up only the columns present at the
        /// given server version.
        /// </summary>
        public class InsuranceBenefitXOrdinals
        {
            private int m_iBenefitOrdinal;
            private int m_iBenefitIDOrdinal;
            /// <summary>
            /// -1 marks a column the server version does not return, and the fill step then uses an
            /// empty string instead of reading it.
            /// </summary>
            private int m_iNoteOrdinal = -1;
            private int m_iDeductionCodeOrdinal = -1;

            public InsuranceBenefitXOrdinals(IDataReader reader, int serverVersion)
            {
                m_iBenefitOrdinal = reader.GetOrdinal("Benefit");
                m_iBenefitIDOrdinal = reader.GetOrdinal("BenefitID");

                if (serverVersion >= 28)
                {
                    m_iNoteOrdinal = reader.GetOrdinal("Note");
                }
                if (serverVersion >= 105)
                {
                    // The column name here contains a space, unlike the parameter name
                    // @deduction_code.
                    m_iDeductionCodeOrdinal = reader.GetOrdinal("Deduction Code");
                }
            }

            public void FillObjectFromReader(InsuranceBenefitX benefit, IDataReader reader)
            {
                benefit.Benefit = reader.GetString(m_iBenefitOrdinal);
                benefit.BenefitID = reader.GetInt32(m_iBenefitIDOrdinal);
                // For example, with version 30 the note is read from the reader while the
                // deduction code becomes an empty string.
                benefit.Note = (m_iNoteOrdinal < 0 ? "" : reader.GetString(m_iNoteOrdinal));
                benefit.DeductionCode = (m_iDeductionCodeOrdinal < 0 ? "" : reader.GetString(m_iDeductionCodeOrdinal));
            }
        }

        /// <summary>
        /// Resolves the six premium columns by name, some containing spaces, once per reader; each
        /// must exist or the constructor throws.
        /// </summary>
        public class PremiumHistoryOrdinals
        {
            private int m_iProviderOrdinal;
            private int m_iPlanOrdinal;
            private int m_iCoverageOrdinal;
            private int m_iHomeZIPOrdinal;
            private int m_iEmployeePremiumOrdinal;
            private int m_iEmployerPremiumOrdinal;

            public PremiumHistoryOrdinals(IDataReader reader)
            {
                m_iProviderOrdinal = reader.GetOrdinal("Provider");
                m_iPlanOrdinal = reader.GetOrdinal("Plan");
                m_iCoverageOrdinal = reader.GetOrdinal("Coverage");
                m_iHomeZIPOrdinal = reader.GetOrdinal("Home ZIP");
                m_iEmployeePremiumOrdinal = reader.GetOrdinal("Employee Premium");
                m_iEmployerPremiumOrdinal = reader.GetOrdinal("Employer Premium");
            }

            public void FillObjectFromReader(PremiumHistory item, IDataReader reader)
            {
                item.Coverage = reader.GetString(m_iCoverageOrdinal);
                item.Provider = reader.GetString(m_iProviderOrdinal);
                item.Plan = reader.GetString(m_iPlanOrdinal);
                item.HomeZIP = reader.GetString(m_iHomeZIPOrdinal);
                item.EmployeePremium = reader.GetDecimal(m_iEmployeePremiumOrdinal);
                item.EmployerPremium = reader.GetDecimal(m_iEmployerPremiumOrdinal);
            }
        }
    }
}
