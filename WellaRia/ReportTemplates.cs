/*
 * Persists report templates through stored procedures. Inserts and updates run inside a caller's
 * transaction: they write the template row first, then replace its child rows of field IDs and,
 * for the advanced subtype, person IDs. Select reads one row through a private ordinal cache,
 * picks the concrete type from the Advanced flag, and then loads field IDs and person IDs with
 * separate list calls on the same connection. The company's server version decides whether the
 * employment status column is read, and it is passed to FillParameters so the parameter set
 * matches the procedure.
 */
namespace WellaRia
{
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using System.DirectoryServices;
	using System.Windows.Forms;
	using WelleFen;

	public class ReportTemplates
    {
        #region Static

        /// <summary>
        /// Looks up column positions once so each row is filled by index, not by name; it must be
        /// built from the same reader whose rows it fills.
        /// </summary>
        private class ReportTemplateOrdinals
		{
			private int m_iTemplateOrdinal;
            private int m_iNoManagerOrdinal;
            private int m_iManagerIDOrdinal;
            private int m_iDivisionIDOrdinal;
            private int m_iDepartmentIDOrdinal;
			private int m_iLocationIDOrdinal;
			private int m_iShiftIDOrdinal;
			/// <summary>
			/// Starts at -1 so that on servers where this column is never looked up,
			/// FillObjectFromReader skips it; a found column never has a negative ordinal.
			/// </summary>
			private int m_iEmploymentStatusIDOrdinal = -1;
			public int AdvancedOrdinal;

			/// <summary>
			/// GetOrdinal throws if a column is missing, so the result set must contain every
			/// listed column, plus EmploymentStatusID when serverVersion is 20 or higher.
			/// </summary>
			public ReportTemplateOrdinals(IDataReader reader, int serverVersion)
			{
				m_iTemplateOrdinal = reader.GetOrdinal("TemplateName");
                m_iNoManagerOrdinal = reader.GetOrdinal("NoManager");
                m_iManagerIDOrdinal = reader.GetOrdinal("ManagerID");
                m_iDivisionIDOrdinal = reader.GetOrdinal("DivisionID");
                m_iDepartmentIDOrdinal = reader.GetOrdinal("DepartmentID");
				m_iLocationIDOrdinal = reader.GetOrdinal("LocationID");
				m_iShiftIDOrdinal = reader.GetOrdinal("ShiftID");
				if(serverVersion >= 20)	//New with 2.0 build 20
				{
					m_iEmploymentStatusIDOrdinal = reader.GetOrdinal("EmploymentStatusID");
				}
				// Public because Select reads the Advanced flag before it chooses which
				// ReportTemplate type to create and fill.
				AdvancedOrdinal = reader.GetOrdinal("Advanced");
			}

			public void FillObjectFromReader(ReportTemplate item, IDataReader reader)
			{
				item.Template = reader.GetString(m_iTemplateOrdinal);
				// Each ID member reads itself from the reader at the given ordinal, so its
				// handling of database nulls lives in its own Read method.
				item.DepartmentID.Read(reader, m_iDepartmentIDOrdinal);
                item.ManagerID.Read(reader, m_iManagerIDOrdinal);
                item.DivisionID.Read(reader, m_iDivisionIDOrdinal);
				item.LocationID.Read(reader, m_iLocationIDOrdinal);
				item.ShiftID.Read(reader, m_iShiftIDOrdinal);
				item.NoManager = reader.GetBoolean(m_iNoManagerOrdinal);
				if(m_iEmploymentStatusIDOrdinal >= 0)	//New with 2.0 build 20
				{
					item.EmploymentStatusID.Read(reader, m_iEmploymentStatusIDOrdinal);
				}
			}
		}

        internal static void Update(SqlTransaction transaction, ReportTemplate item, int templateID)
            =>MyUpdate(transaction, item, templateID);

        /// <summary>
        /// Overload resolution picks this one only when the static type is ReportTemplateAdvanced;
        /// through a ReportTemplate variable the plain overload runs, which still sets the advanced
        /// bit but leaves person rows untouched.
        /// </summary>
        internal static void Update(SqlTransaction transaction, ReportTemplateAdvanced item, int templateID)
        {
            MyUpdate(transaction, item, templateID);
            // Person rows are replaced wholesale: every existing row for the template is deleted,
            // then each ID in PersonIDs is inserted, so an empty list leaves the template with
            // none.
            Data.ExecuteCommand(transaction, "spReportTemplateAdvancedDelete", "@template_id", templateID);
            SqlCommand oCommand = Data.CreateSqlCommand("spReportTemplateAdvancedInsert", transaction);
            InsertPersonIDs(oCommand, item.PersonIDs, templateID);
        }
		
		private static void MyUpdate(SqlTransaction transaction, ReportTemplate item, int templateID)
		{
			// The version is fetched inside the same transaction and handed to FillParameters so
			// the parameters match what that server's procedure accepts.
			int serverVersion = Company.GetServerVersion(transaction);
			SqlCommand oCommand = Data.CreateSqlCommand("spReportTemplateUpdate", transaction);
			SqlParameterCollection oNames = oCommand.Parameters;
			item.FillParameters(oNames, serverVersion);
			// The bit comes from the runtime type, which lets Select later recreate the same
			// subclass.
			oNames.Add("@advanced_bit", SqlDbType.Bit).Value = item is ReportTemplateAdvanced;
			// This Add overload infers the SQL type from templateID, and the Value assignment then
			// sets the same number again.
			oNames.Add("@template_id", templateID).Value = templateID;
			oCommand.ExecuteNonQuery();

			// Field rows follow the same delete-then-insert pattern, so the stored field list ends
			// up equal to FieldIDs.
			Data.ExecuteCommand(transaction, "spReportTemplateFieldDelete", "@template_id", templateID);

			oCommand = Data.CreateSqlCommand("spReportTemplateFieldInsert", transaction);
			InsertFieldIDs(oCommand, item.FieldIDs, templateID);
		}
		
		internal static int Insert(SqlTransaction transaction, ReportTemplate item)
			=>MyInsert(transaction, item);

        internal static int Insert(SqlTransaction transaction, ReportTemplateAdvanced item)
        {
            int iTemplateID = MyInsert(transaction, item);

            // No delete is needed here, because the template ID was just created and has no person
            // rows yet.
            SqlCommand oCommand = Data.CreateSqlCommand("spReportTemplateAdvancedInsert", transaction);
            InsertPersonIDs(oCommand, item.PersonIDs, iTemplateID);

            return iTemplateID;
        }

        private static int MyInsert(SqlTransaction transaction, ReportTemplate item)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			SqlCommand oCommand = Data.CreateSqlCommand("spReportTemplateInsert", transaction);
			SqlParameterCollection oNames = oCommand.Parameters;
			item.FillParameters(oNames, serverVersion);
			oNames.Add("@advanced_bit", SqlDbType.Bit).Value = item is ReportTemplateAdvanced;
			// The procedure returns the new ID through this output parameter; it is read after
			// ExecuteNonQuery and cast to int, which throws if the procedure leaves it null.
			SqlParameter oTemplateIDParam = oNames.Add("@template_id", SqlDbType.Int);
			oTemplateIDParam.Direction = ParameterDirection.Output;
			oCommand.ExecuteNonQuery();
			int iTemplateID = (int)oTemplateIDParam.Value;

			oCommand = Data.CreateSqlCommand("spReportTemplateFieldInsert", transaction);
			InsertFieldIDs(oCommand, item.FieldIDs, iTemplateID);

			return iTemplateID;
		}

		private static void InsertPersonIDs(SqlCommand oCommand, ArrayList personIDs, int templateID)
		{
			SqlParameterCollection oNames = oCommand.Parameters;
			SqlParameter personIDParam = oNames.Add("@person_id", SqlDbType.Int);
			oNames.Add("@template_id", SqlDbType.Int).Value = templateID;

			foreach(int id in personIDs)
			{
				personIDParam.Value = id;
				oCommand.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Works like InsertPersonIDs, with one execution per entry of fieldIDs against the fixed
		/// template ID.
		/// </summary>
		private static void InsertFieldIDs(SqlCommand oCommand, ArrayList fieldIDs, int templateID)
		{
			SqlParameterCollection oNames = oCommand.Parameters;
			SqlParameter fieldIDParam = oNames.Add("@field_id", SqlDbType.Int);
			oNames.Add("@template_id", SqlDbType.Int).Value = templateID;

			foreach(int id in fieldIDs)
			{
				fieldIDParam.Value = id;
				oCommand.ExecuteNonQuery();
			}
		}
		
		/// <summary>Delete the specified ReportTemplate in the database</summary>
		public static void Delete(SqlConnection openConnection, int templateID)
            => Data.ExecuteCommand(openConnection,
				"spReportTemplateDelete",
				"@template_id", templateID);

        /// <summary>Delete the specified ReportTemplate in the database</summary>
        public static void Delete(SqlTransaction transaction, int templateID)
            => Data.ExecuteCommand(transaction,
				"spReportTemplateDelete",
				"@template_id", templateID);
		
		/// <summary>Select the specified ReportTemplate from the database</summary>
		internal static ReportTemplate Select(SqlConnection openConnection, int templateID)
		{
			// Declared outside the reader block because the flag decides, after the reader closes,
			// whether person IDs are loaded.
			bool bAdvanced = false;
			ReportTemplate item = null;

			int serverVersion = Company.GetServerVersion(openConnection);
			using(IDataReader oReader = Data.ExecuteCommandReturnReader(openConnection,
				"spReportTemplateSelect",
				"@template_id", templateID))
			{
				// Ordinals are resolved from the reader's schema before Read, so a missing column
				// throws even when no row matches.
				ReportTemplateOrdinals ordinals = new ReportTemplateOrdinals(oReader, serverVersion);
				if(oReader.Read())
				{
					bAdvanced = oReader.GetBoolean(ordinals.AdvancedOrdinal);
					if(bAdvanced)
					{
						item = new ReportTemplateAdvanced();
					}
					else
					{
						item = new ReportTemplate();
					}
					ordinals.FillObjectFromReader(item, oReader);
				}
				else
				{
					// No matching row: null is returned and no child list is queried.
					item = null;
				}
			}

			if(item != null)
			{
				ArrayList personIDs;
				// The child lists are queried only after the reader is disposed, since every
				// command runs on the same connection.
				ArrayList fieldIDs = Data.ExecuteCommandReturnArrayListOfInts(openConnection,
					"spReportTemplateFieldList",
					"@template_id", templateID);
				// Clearing first makes the list hold exactly the stored field IDs, whatever the
				// constructor put there.
				item.FieldIDs.Clear();
				foreach(int id in fieldIDs)
				{
					item.FieldIDs.Add((PeopleFieldEnum)id);
				}

				if(bAdvanced)
				{
					personIDs = ((ReportTemplateAdvanced)item).PersonIDs;
					// The fieldIDs variable is reused here to hold the person IDs returned for the
					// template.
					fieldIDs = Data.ExecuteCommandReturnArrayListOfInts(openConnection,
						"spReportTemplateAdvancedList",
						"@template_id", templateID);
					personIDs.Clear();
					personIDs.AddRange(fieldIDs);
				}
			}

			return item;
		}

		/// <summary>
		/// Keys are TemplateID and the text is TemplateName; Upgrade uses this list to enumerate
		/// the old templates.
		/// </summary>
		public static IListItem[] ListAsItems(SqlConnection openConnection)
			=>ListItems.List(openConnection, "TemplateName", "TemplateID", "spReportTemplateList");

        #endregion
    }
}
