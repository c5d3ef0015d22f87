/*
 * Moves plan records and template records between plain field objects and SQL Server stored
 * procedures. For each record kind, the instance classes hold the column values and write them
 * into a command's parameter collection. The static companion classes create the command on a
 * connection or a transaction, add the key parameter, run the command and, for inserts, read the
 * new key back from an output parameter. Reads go the other way: a private ordinals helper looks
 * up each column's position once per reader, then copies every row into a new object. For plan
 * records, the server version decides whether the three deduction code columns are written and
 * read.
 */
namespace WellaRia
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Collections;
	using System.Text;
    using System.Web;

	/// <summary>
	/// Column values of a plan record without its key. TDRPs writes instances through
	/// FillParameters and its ordinals helpers fill them from rows; TDRPX adds the key.
	/// </summary>
	public class TDRP
	{
		/// <summary>
		/// Adds every value parameter except the key, which MyUpdate and MyInsert append after this
		/// returns, so the same method serves both update and insert.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters, int serverVersion)
		{
			SqlParameter maxEmployeeContributionPercentParam =
				parameters.Add("@max_employee_contribution_percent", SqlDbType.Decimal, 5);
			// A decimal with precision 9 and scale 4 has five digits before the point and four
			// after, so the largest value it holds is 99999.9999; the size of 5 is the byte width
			// SQL Server uses for that precision.
			maxEmployeeContributionPercentParam.Precision = 9;
			maxEmployeeContributionPercentParam.Scale = 4;
			maxEmployeeContributionPercentParam.Value =
				MaxEmployeeContributionPercent;
			parameters.Add("@tdrp", SqlDbType.VarChar, 50).Value = TDRPName;
			parameters.Add("@note", SqlDbType.VarChar, 4000).Value = Note;
			parameters.Add("@account_number", SqlDbType.VarChar, 50).Value = AccountNumber;

			// The deduction codes are sent only from server version 105 on. With version 104 the
			// command gets four value parameters and with 105 it gets seven; TDRPOrdinals uses the
			// same threshold when reading.
			if (serverVersion >= 105)
			{
				parameters.Add("@deduction_code", SqlDbType.VarChar, 50).Value = DeductionCode;
				parameters.Add("@deduction_code_loan_repay", SqlDbType.VarChar, 50).Value = DeductionCodeLoanRepay;
				parameters.Add("@deduction_code_catch_up", SqlDbType.VarChar, 50).Value = DeductionCodeCatchUp;
			}
		}
		/// <summary>
		/// Delegates to TDRPs.Insert and returns the new key that the procedure wrote to its output
		/// parameter.
		/// </summary>
		public int Insert(SqlTransaction transaction)
		{
			return TDRPs.Insert(transaction, this);
		}
		public void Update(SqlTransaction transaction, int tdrpID)
		{
			TDRPs.Update(transaction, this, tdrpID);
		}
		public decimal MaxEmployeeContributionPercent;
		public string TDRPName;
		public string Note;
		public string AccountNumber;
		/// <summary>
		/// These default to empty, so a record read from a server below version 105, where these
		/// columns are not read, still holds empty codes rather than null.
		/// </summary>
		public string DeductionCode = "";
		public string DeductionCodeLoanRepay = "";
		public string DeductionCodeCatchUp = "";
	}

	/// <summary>
	/// Plan record with its key, as built by TDRPs.List and TDRPs.Select.
	/// </summary>
	public class TDRPX : TDRP
	{
		public int TDRPID = 0;

		public void Update(SqlTransaction transaction)
		{
			TDRPs.Update(transaction, this, TDRPID);
		}
	}

	/// <summary>
	/// Static data access for plan records. Each public Update or Insert overload only picks the
	/// connection or transaction to run on and reads the server version there, then funnels into
	/// MyUpdate or MyInsert, which share the parameter filling.
	/// </summary>
	public class TDRPs
	{
		public static void Update(
			SqlTransaction transaction,
			TDRP tdrp,
			int tdrpID)
		{
			// The server version is read on the same transaction the command runs on, so the
			// parameter set follows that server's version.
			MyUpdate(
				WelleFen.Data.CreateSqlCommand("spTDRPUpdate", transaction),
                tdrp, tdrpID, Company.GetServerVersion(transaction));
		}
		public static void Update(SqlConnection openConnection, TDRP tdrp, int tdrpID)
		{
			MyUpdate(
				WelleFen.Data.CreateSqlCommand("spTDRPUpdate", openConnection),
                tdrp, tdrpID, Company.GetServerVersion(openConnection));
		}
		/// <summary>
		/// Takes the key from the record's own TDRPID instead of from a separate argument.
		/// </summary>
		public static void Update(SqlTransaction transaction, TDRPX tdrp)
		{
			MyUpdate(
				WelleFen.Data.CreateSqlCommand("spTDRPUpdate", transaction),
                tdrp, tdrp.TDRPID, Company.GetServerVersion(transaction));
		}
		public static void Update(SqlConnection openConnection, TDRPX tdrp)
		{
			MyUpdate(
				WelleFen.Data.CreateSqlCommand("spTDRPUpdate", openConnection),
                tdrp, tdrp.TDRPID, Company.GetServerVersion(openConnection));
		}
		private static void MyUpdate(
			SqlCommand command,
			TDRP tdrp,
			int tdrpID,
            int serverVersion)
		{
			SqlParameterCollection parameters = command.Parameters;
			tdrp.FillParameters(parameters, serverVersion);
			parameters.Add("@tdrp_id", SqlDbType.Int).Value = tdrpID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Has the stored procedure compute the employer contribution for a given employee
		/// contribution under one plan. The amount goes in and the result comes back through an
		/// output parameter, and both are decimal(9,4).
		/// </summary>
		public static decimal GetEmployerContribution(
			SqlConnection openConnection,
			int tdrpID,
			decimal employeeContribution)
		{
			SqlCommand command = WelleFen.Data.CreateSqlCommand(
				"spTDRPGetEmployerContribution", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@tdrp_id", SqlDbType.Int).Value = tdrpID;
			SqlParameter employeeContributionParam =
				parameters.Add("@employee_contribution",
				SqlDbType.Decimal, 5);
			employeeContributionParam.Precision = 9;
			employeeContributionParam.Scale = 4;
			employeeContributionParam.Value = employeeContribution;

			SqlParameter employerContributionParam =
				parameters.Add("@employer_contribution",
				SqlDbType.Decimal, 5);
			employerContributionParam.Precision = 9;
			employerContributionParam.Scale = 4;
			// Marked as output so the procedure can write to it; its Value is read only after the
			// command has run.
			employerContributionParam.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();
			// If the procedure leaves the output unset, Value holds DBNull and this unboxing cast
			// throws InvalidCastException.
			return (decimal) employerContributionParam.Value;
		}

		public static int Insert(SqlTransaction transaction, TDRP tdrp)
		{
			return MyInsert(
				WelleFen.Data.CreateSqlCommand("spTDRPInsert", transaction),
                tdrp, Company.GetServerVersion(transaction));
		}
		public static int Insert(SqlConnection openConnection, TDRP tdrp)
		{
			return MyInsert(
				WelleFen.Data.CreateSqlCommand("spTDRPInsert", openConnection),
                tdrp, Company.GetServerVersion(openConnection));
		}
		private static int MyInsert(
			SqlCommand command,
			TDRP tdrp,
            int serverVersion)
		{
			SqlParameterCollection parameters = command.Parameters;
			tdrp.FillParameters(parameters, serverVersion);
			SqlParameter tdrpIDParam = parameters.Add("@tdrp_id",
				SqlDbType.Int);
			tdrpIDParam.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) tdrpIDParam.Value;
		}
		public static int Count(SqlConnection openConnection)
		{
			return WelleFen.Data.ExecuteCommandReturnInt(openConnection,
				"spTDRPCount", "@count");
		}
		public static void Delete(SqlConnection openConnection,
			int tdrpID)
		{
			WelleFen.Data.ExecuteCommand(openConnection,
				"spTDRPDelete", "@tdrp_id", tdrpID);
		}
        public static WelleFen.IListItem[] ListAsItems(SqlConnection openConnection)
		{
			return WelleFen.ListItems.List(openConnection, "TDRP", "TDRPID",
				"spTDRPListAsitems");
		}
		public static string GetNameFromTDRPID(SqlConnection openConnection,
			int tdrpID)
		{
			return WelleFen.Data.ExecuteCommandReturnString(openConnection, "spTDRPGetName",
				"@tdrp_id", tdrpID, "@tdrp");
		}
		/// <summary>
		/// Reads the server version before opening the reader, because the ordinals helper needs it
		/// to decide whether to look up the deduction code columns. A result with no rows gives an
		/// empty array, not null.
		/// </summary>
		public static TDRPX[] List(SqlConnection openConnection)
		{
            int serverVersion = Company.GetServerVersion(openConnection);
			ArrayList resultList = new ArrayList();
			using (IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spTDRPList"))
			{
				// Column positions are resolved once, before the first Read, and then reused for
				// every row.
				TDRPXOrdinals ordinals = new TDRPXOrdinals(reader, serverVersion);
				while (reader.Read())
				{
					TDRPX benefitX = new TDRPX();
					ordinals.FillObjectFromReader(benefitX, reader);
					resultList.Add(benefitX);
				}
			}
			// ToArray with the element type gives a typed TDRPX array instead of an object array.
			return (TDRPX[]) resultList.ToArray(typeof(TDRPX));
		}
		/// <summary>
		/// Returns null when no row matches the key; if several rows come back, only the first is
		/// read.
		/// </summary>
		public static TDRPX Select(SqlConnection openConnection, int tdrpID)
		{
			TDRPX result;
            int serverVersion = Company.GetServerVersion(openConnection);
			using (IDataReader reader =
			WelleFen.Data.ExecuteCommandReturnReader(openConnection,
				"spTDRPSelect", "@tdrp_id", tdrpID))
			{
				TDRPXOrdinals ordinals = new TDRPXOrdinals(reader, serverVersion);
				if (reader.Read())
				{
					result = new TDRPX();
					ordinals.FillObjectFromReader(result, reader);
				}
				else
				{
					result = null;
				}
			}
			return result;
		}
		/// <summary>
		/// Caches column positions for one reader, so each row is copied by index instead of by
		/// name. GetOrdinal throws when a named column is missing, so the result set must carry
		/// every column that this server version expects.
		/// </summary>
		private class TDRPOrdinals
		{
			public TDRPOrdinals(IDataReader reader, int version)
			{
				m_iMaxEmployeeContributionPercentOrdinal =
					reader.GetOrdinal("Max Employee Contribution Percent");
				m_iTDRPOrdinal = reader.GetOrdinal("TDRP");
				m_iNoteOrdinal = reader.GetOrdinal("Note");
				m_iAccountNumberOrdinal = reader.GetOrdinal("Account Number");
				// Below version 105 the three deduction ordinals keep their -1 default.
				// FillObjectFromReader then skips those columns and leaves the object's empty
				// defaults in place.
				if (version >= 105)
				{
					m_iDeductionCodeOrdinal = reader.GetOrdinal("Deduction Code");
					m_iDeductionCodeCatchUpOrdinal = reader.GetOrdinal("Deduction Code Catch Up");
					m_iDeductionCodeLoanRepayOrdinal = reader.GetOrdinal("Deduction Code Loan Repay");
				}
			}
			public void FillObjectFromReader(TDRP tdrp, IDataReader reader)
			{
				tdrp.MaxEmployeeContributionPercent =
					reader.GetDecimal(
					m_iMaxEmployeeContributionPercentOrdinal);
				tdrp.TDRPName = reader.GetString(m_iTDRPOrdinal);
				tdrp.Note = reader.GetString(m_iNoteOrdinal);
				tdrp.AccountNumber = reader.GetString(m_iAccountNumberOrdinal);
				if (m_iDeductionCodeOrdinal >= 0)
				{
					tdrp.DeductionCode = reader.GetString(m_iDeductionCodeOrdinal);
				}
				if (m_iDeductionCodeCatchUpOrdinal >= 0)
				{
					tdrp.DeductionCodeCatchUp = reader.GetString(m_iDeductionCodeCatchUpOrdinal);
				}
				if (m_iDeductionCodeLoanRepayOrdinal >= 0)
				{
					tdrp.DeductionCodeLoanRepay = reader.GetString(m_iDeductionCodeLoanRepayOrdinal);
				}
			}
			private int m_iMaxEmployeeContributionPercentOrdinal;
			private int m_iTDRPOrdinal;
			private int m_iNoteOrdinal;
			private int m_iAccountNumberOrdinal;
			/// <summary>
			/// -1 marks a column that was not looked up; real ordinals start at 0.
			/// </summary>
			private int m_iDeductionCodeOrdinal = -1;
			private int m_iDeductionCodeCatchUpOrdinal = -1;
			private int m_iDeductionCodeLoanRepayOrdinal = -1;
		}
		/// <summary>
		/// Adds the key column on top of the base columns.
		/// </summary>
		private class TDRPXOrdinals : TDRPOrdinals
		{
			public TDRPXOrdinals(IDataReader reader, int serverVersion) : base(reader, serverVersion)
			{
				m_iTDRPIDOrdinal = reader.GetOrdinal("TDRPID");
			}
			/// <summary>
			/// Hides the base method rather than overriding it, so the key is filled only when the
			/// caller holds a TDRPXOrdinals; the base columns are copied first.
			/// </summary>
			public void FillObjectFromReader(TDRPX tdrp, IDataReader reader)
			{
				base.FillObjectFromReader(tdrp, reader);
				tdrp.TDRPID = reader.GetInt32(m_iTDRPIDOrdinal);
			}
			private int m_iTDRPIDOrdinal;
		}
	}

    public class Template
    {
        public string Text;
        public string PartialPath;
 		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@template", SqlDbType.VarChar, 50).Value = Text;
			parameters.Add("@path", SqlDbType.VarChar, 128).Value = PartialPath;
		}
        public void Update(SqlConnection openConnection, int detailID)
        {
            Templates.Update(openConnection, this, detailID);
        }
        public void Update(SqlTransaction transaction, int detailID)
        {
            Templates.Update(transaction, this, detailID);
        }
        public int Insert(SqlConnection openConnection)
        {
            return Templates.Insert(openConnection, this);
        }
        public int Insert(SqlTransaction transaction, int detailID)
        {
            return Templates.Insert(transaction, this);
        }
    }

    /// <summary>
    /// Template with its key. As a list item, its Key is the template key and its Text reads and
    /// writes the same Text field.
    /// </summary>
    public class TemplateX : Template, WelleFen.IListItem
    {
        public int TemplateID;

        #region IListItem Members

        int WelleFen.IListItem.Key
        {
            get
            {
                return TemplateID;
            }
        }

        string WelleFen.IListItem.Text
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        #endregion

        public void Update(SqlConnection openConnection)
        {
            Templates.Update(openConnection, this, TemplateID);
        }
        public void Update(SqlTransaction transaction)
        {
            Templates.Update(transaction, this, TemplateID);
        }
    }

    /// <summary>
    /// Template as read back by Select and List. It adds the Path column, which writes never send.
    /// </summary>
    public class TemplateSelect : TemplateX
    {
        public string Path;
    }
    
    /// <summary>
    /// Static data access for templates, built like TDRPs but with no server version check.
    /// </summary>
    public class Templates
    {
        public static void Update(
            SqlConnection openConnection,
            TemplateX template)
        {
            MyUpdate(WelleFen.Data.CreateSqlCommand("spTemplateUpdate",
                openConnection), template, template.TemplateID);
        }
        public static void Update(
            SqlTransaction transaction,
            TemplateX template)
        {
            MyUpdate(WelleFen.Data.CreateSqlCommand("spTemplateUpdate",
                transaction), template, template.TemplateID);
        }
        public static void Update(
            SqlConnection openConnection,
            Template template,
            int detailID)
        {
            MyUpdate(WelleFen.Data.CreateSqlCommand("spTemplateUpdate",
                openConnection), template, detailID);
        }
        public static void Update(
            SqlTransaction transaction,
            Template template,
            int detailID)
        {
            MyUpdate(WelleFen.Data.CreateSqlCommand("spTemplateUpdate",
                transaction), template, detailID);
        }
        private static void MyUpdate(
            SqlCommand command,
            Template template,
            int detailID)
        {
            SqlParameterCollection parameters = command.Parameters;
            template.FillParameters(parameters);
            parameters.Add("@Template_id", SqlDbType.Int).Value = detailID;
            command.ExecuteNonQuery();
        }
        public static int Insert(SqlConnection openConnection, Template template)
        {
            return MyInsert(WelleFen.Data.CreateSqlCommand("spTemplateInsert",
                openConnection), template);
        }
        public static int Insert(SqlTransaction transaction, Template template)
        {
            return MyInsert(WelleFen.Data.CreateSqlCommand("spTemplateInsert",
                transaction), template);
        }
        private static int MyInsert(SqlCommand command, Template template)
        {
            SqlParameterCollection parameters = command.Parameters;
            template.FillParameters(parameters);
            SqlParameter TemplateIDParam = parameters.Add("@Template_id",
                SqlDbType.Int);
            TemplateIDParam.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            return (int)TemplateIDParam.Value;
        }
        public static void Delete(SqlConnection openConnection, int TemplateID)
        {
            WelleFen.Data.ExecuteCommand(openConnection,
                "spTemplateDelete", "@Template_id", TemplateID);
        }
        public static void Delete(SqlTransaction transaction, int TemplateID)
        {
            WelleFen.Data.ExecuteCommand(transaction,
                "spTemplateDelete", "@Template_id", TemplateID);
        }
        public static TemplateSelect Select(SqlConnection openConnection,
            int TemplateID)
        {
            return MySelect(WelleFen.Data.ExecuteCommandReturnReader(openConnection,
                "spTemplateSelect", "@Template_id", TemplateID));
        }
        public static TemplateSelect Select(SqlTransaction transaction,
            int TemplateID)
        {
            return MySelect(WelleFen.Data.ExecuteCommandReturnReader(transaction,
                "spTemplateSelect", "@Template_id", TemplateID));
        }
        /// <summary>
        /// Takes ownership of the reader and closes it in the finally block, even when reading or
        /// filling throws. Ordinals are looked up only after a row is found, so an empty result
        /// returns null without resolving any column names.
        /// </summary>
        private static TemplateSelect MySelect(IDataReader reader)
        {
            TemplateSelect result;
            try
            {
                if (reader.Read())
                {
                    result = new TemplateSelect();
                    TemplateSelectOrdinals ordinals =
                        new TemplateSelectOrdinals(reader);
                    ordinals.FillObjectFromReader(result, reader);
                }
                else
                {
                    result = null;
                }
            }
            finally
            {
                reader.Close();
            }
            return result;
        }
        /// <summary>
        /// Returns an open reader on the caller's connection; the caller must close or dispose it,
        /// as List does with its using block.
        /// </summary>
        public static IDataReader ListAsReader(SqlConnection openConnection)
        {
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spTemplateList",
                openConnection);
            return command.ExecuteReader();
        }
        public static TemplateSelect[] List(SqlConnection openConnection)
        {
            ArrayList resultList = new ArrayList();
            using (IDataReader reader = ListAsReader(openConnection))
            {
                // Ordinals are resolved before the first Read, so the result set must have every
                // named column even when it has no rows.
                TemplateSelectOrdinals ordinals = new TemplateSelectOrdinals(reader);
                while (reader.Read())
                {
                    TemplateSelect TemplateSelect = new TemplateSelect();
                    ordinals.FillObjectFromReader(TemplateSelect, reader);
                    resultList.Add(TemplateSelect);
                }
            }
            return (TemplateSelect[])resultList.ToArray(typeof(TemplateSelect));
        }
        /// <summary>
        /// Column positions for the template result set; all four columns are looked up on every
        /// construction.
        /// </summary>
        private class TemplateSelectOrdinals
        {
            public TemplateSelectOrdinals(IDataReader reader)
            {
                m_iTextOrdinal = reader.GetOrdinal("Template");
                m_iPartialPathOrdinal = reader.GetOrdinal("Partial Path");
                m_iPathOrdinal = reader.GetOrdinal("Path");
                m_iTemplateIDOrdinal = reader.GetOrdinal("TemplateID");
            }
            public void FillObjectFromReader(TemplateSelect template,
                IDataReader reader)
            {
                template.TemplateID = reader.GetInt32(m_iTemplateIDOrdinal);
                template.PartialPath = reader.GetString(m_iPartialPathOrdinal);
                template.Path = reader.GetString(m_iPathOrdinal);
                template.Text = reader.GetString(m_iTextOrdinal);
            }
            private int m_iTextOrdinal;
            private int m_iPartialPathOrdinal;
            private int m_iPathOrdinal;
            private int m_iTemplateIDOrdinal;
        }
    }
}
