/*
 * Stores a second form of report template in which the sort field, field list and filter are
 * serialized with BinaryFormatter into one image column, and migrates templates from the older
 * column-based store into it. ReportTemplate2 builds its own parameters by serializing a copy of
 * itself. ReportTemplates2 runs the insert, update, select and delete procedures, and it
 * deserializes the blob back into a ReportTemplateX2 that also carries the row's ID. Listing and
 * selecting return empty results when the company's server version is below 70. Upgrade converts
 * every old template in memory, then inserts the new ones and deletes the old ones in one
 * transaction.
 */
namespace WellaRia
{
	using System;
	using System.Collections;
    using System.IO;
	using System.Data;
	using System.Data.SqlClient;
    using System.Runtime.Serialization.Formatters.Binary;
	using WelleFen;

	/// <summary>
	/// Serializable is required because BinaryFormatter writes instances of this type, with its
	/// fields and filter, into the stored blob.
	/// </summary>
	[Serializable()]
	public class ReportTemplate2
	{
		public string Template;
		public ReportTemplateField SortBy;
		public ReportTemplateField[] Fields;
		public FilterCriteriaEmployees Filter;

		/// <summary>
		/// The defaults are an empty name, sorting by last name, no fields and a fresh filter, so a
		/// new template serializes without null members.
		/// </summary>
		public ReportTemplate2()
		{
			Template = "";
			SortBy = new ReportTemplateField(PeopleFieldEnum.LastName);
			ReportTemplateField[] fields = new ReportTemplateField[0];
			Fields = fields;
			Filter = new FilterCriteriaEmployees();
		}
		
		/// <summary>
		/// Copies references only: afterwards target shares the same SortBy, Fields array and
		/// Filter objects with this instance.
		/// </summary>
		public void CopyTo(ReportTemplate2 target)
		{
			target.Template = Template;
			target.SortBy = SortBy;
			target.Fields = Fields;
			target.Filter = Filter;
		}
		
		internal void FillParameters(SqlParameterCollection parameters)
		{
			// Only the name gets its own parameter, so it can be listed from the Template column
			// without deserializing anything; everything else travels in the blob.
			parameters.Add("@template", SqlDbType.NVarChar, 50).Value = Template;

			MemoryStream stream = new MemoryStream(1024);
			BinaryFormatter serializer = new BinaryFormatter();
			// Serializing a fresh ReportTemplate2 rather than this keeps the blob to the base type
			// even when this is a ReportTemplateX2. ReportTemplateX2 lacks the Serializable
			// attribute, so serializing it directly would throw, and TemplateID never enters the
			// blob.
			ReportTemplate2 copy = new ReportTemplate2();
			CopyTo(copy);
			serializer.Serialize(stream, copy);
			// ToArray returns only the bytes written; 1024 is just the initial capacity.
			parameters.Add("@fields_stream", SqlDbType.Image).Value = stream.ToArray();
			stream.Close();
		}

		public void Update(SqlConnection openConnection, int templateID)
			=>ReportTemplates2.Update(openConnection, this, templateID);

		public int Insert(SqlConnection openConnection)
			=>ReportTemplates2.Insert(openConnection, this);

		public int Insert(SqlTransaction trans)
			=>ReportTemplates2.Insert(trans, this);
	}

	/// <summary>This is an enhancement of the ReportTemplate for extensibility reasons.</summary>
	public class ReportTemplateX2 : ReportTemplate2
	{
		/// <summary>
		/// Set from the row's TemplateID column on select, and used as the key by the Update
		/// overload that takes no ID.
		/// </summary>
		public int TemplateID = 0;
	}

	/// <summary>
	/// Serializable because field entries are stored inside the template blob.
	/// </summary>
	[Serializable()]
	public class ReportTemplateField
	{
		public int FieldID = 0;
		public ReportTemplateFieldTypeEnum TypeID = ReportTemplateFieldTypeEnum.Standard;
			
		public ReportTemplateField()
		{
		}
			
		public ReportTemplateField(ReportTemplateFieldTypeEnum typeID, int fieldID)
		{
			TypeID = typeID;
			FieldID = fieldID;
		}

		public ReportTemplateField(PeopleFieldEnum fieldID)
		{
			TypeID = ReportTemplateFieldTypeEnum.Standard;
			FieldID = (int)fieldID;
		}

		/// <summary>
		/// Combines the type and ID with XOR, so type 1 with field 3 and type 3 with field 1 hash
		/// alike (1^3 = 2 = 3^1). Equals is not overridden, so equality stays by reference.
		/// </summary>
		public override int GetHashCode()
		{
			return ((int)TypeID) ^ FieldID;
		}

		/// <summary>
		/// Packs the type into the upper 32 bits and the field ID into the lower 32; for example,
		/// type 2 and field 5 give (2 &lt;&lt; 32) + 5 = 8589934597. Distinct pairs give distinct
		/// keys as long as field IDs are non-negative.
		/// </summary>
		public long Key
		{
			get
			{
				long key = (int)TypeID;
				return FieldID
					+ (key << 32);
			}
		}
	}

	/// <summary>
	/// Adds display text and an order so a field can appear in lists; the list key is the field ID
	/// alone, without the type.
	/// </summary>
	[Serializable()]
	public class ReportTemplateFieldX : ReportTemplateField, IListItem
	{
		public string Text;
		public int Order;

		int IListItem.Key
		{
			get { return FieldID; }
		}

		string IListItem.Text
		{
			get { return Text; }
			set { Text = value; }
		}

		public override string ToString()
		{
			return Text;
		}
	}

	public class ReportTemplates2
	{
		#region Helper classes
		/// <summary>
		/// Resolves the blob and ID columns once per reader; note that the blob column's name
		/// contains a space.
		/// </summary>
		private class ReportTemplateOrdinals
		{
			private int m_iTemplateIDOrdinal;
			private int m_iFieldsStreamOrdinal;

			public ReportTemplateOrdinals(IDataReader reader)
			{
				m_iFieldsStreamOrdinal = reader.GetOrdinal("Fields Stream");
				m_iTemplateIDOrdinal = reader.GetOrdinal("TemplateID");
			}

			/// <summary>
			/// Deserializes the blob into a ReportTemplate2, copies its members into item, then
			/// sets TemplateID from its own column. A null blob fails the byte-array cast.
			/// </summary>
			public void FillObjectFromReader(ReportTemplateX2 item, IDataReader reader)
			{
				object oStream = reader.GetValue(m_iFieldsStreamOrdinal);
				MemoryStream stream = new MemoryStream((byte[])oStream);
				BinaryFormatter binarySerializer = new BinaryFormatter();
				ReportTemplate2 template = (ReportTemplate2)binarySerializer.Deserialize(stream);
				stream.Close();
				template.CopyTo(item);
				item.TemplateID = reader.GetInt32(m_iTemplateIDOrdinal);
			}
		}
		#endregion Helper classes

        #region Static

        public static void Delete(SqlConnection openConnection, int templateID)
			=>Data.ExecuteCommand(openConnection,
				"spReportTemplate2Delete",
				"@template_id", templateID);
		
		/// <summary>Delete the specified ReportTemplate in the database</summary>
		public static void Delete(SqlTransaction transaction, int templateID)
			=>Data.ExecuteCommand(transaction,
				"spReportTemplate2Delete",
				"@template_id", templateID);

		/// <summary>
		/// Below server version 70 the procedure is never called and an empty array comes back.
		/// </summary>
		public static IListItem[] List(SqlConnection openConnection)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			if(serverVersion < 70)
				return new ListItem[0];
			return ListItems.List(openConnection, "Template", "TemplateID", "spReportTemplate2List");
		}

		/// <summary>Select the specified ReportTemplate from the database</summary>
		public static ReportTemplateX2 Select(SqlConnection openConnection, int templateID)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// An old server gives the same null result as a missing row.
			if(serverVersion < 70)
			{
				return null;
			}
			using(IDataReader oReader = Data.ExecuteCommandReturnReader(openConnection,
				"spReportTemplate2Select",
				"@template_id", templateID))
			{
				ReportTemplateOrdinals ordinals = new ReportTemplateOrdinals(oReader);
				if(oReader.Read())
				{
					ReportTemplateX2 item = new ReportTemplateX2();
					ordinals.FillObjectFromReader(item, oReader);
					return item;
				}
				else
				{
					return null;
				}
			}
		}
		
		public static void Update(SqlConnection openConnection, ReportTemplate2 template, int templateID)
			=>MyUpdate(Data.CreateSqlCommand("spReportTemplate2Update", openConnection), template, templateID);

		/// <summary>
		/// Takes the target ID from the object itself, while the overload above lets the caller
		/// name the row.
		/// </summary>
		public static void Update(SqlConnection openConnection, ReportTemplateX2 template)
			=>MyUpdate(Data.CreateSqlCommand("spReportTemplate2Update", openConnection), template, template.TemplateID);

		/// <summary>
		/// The command decides the procedure and the connection or transaction; the template's
		/// parameters are added first, then the target ID.
		/// </summary>
		public static void MyUpdate(SqlCommand command, ReportTemplate2 template, int templateID)
		{
			SqlParameterCollection parameters = command.Parameters;
			template.FillParameters(parameters);
			parameters.Add("@template_id", SqlDbType.Int).Value = templateID;
			command.ExecuteNonQuery();
		}

		public static int Insert(SqlTransaction trans, ReportTemplate2 template)
			=>MyInsert(Data.CreateSqlCommand("spReportTemplate2Insert", trans), template);

		public static int Insert(SqlConnection openConnection, ReportTemplate2 template)
			=>MyInsert(Data.CreateSqlCommand("spReportTemplate2Insert", openConnection), template);

		/// <summary>
		/// Returns the new row's ID, read from the output parameter after execution.
		/// </summary>
		public static int MyInsert(SqlCommand command, ReportTemplate2 template)
		{
			SqlParameterCollection parameters = command.Parameters;
			template.FillParameters(parameters);
			SqlParameter tid = parameters.Add("@template_id", SqlDbType.Int);
			tid.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)tid.Value;
		}

		/// <summary>Returns true if something was upgraded, as false if the company is too old or there was nothing to upgrade.</summary>
		public static bool Upgrade(SqlConnection openConnection)
		{
			// Both an old server and an empty old store return false before anything is read or
			// written.
			int serverVersion = Company.GetServerVersion(openConnection);
			if(serverVersion < 70)
				return false;
			ArrayList templates = new ArrayList();
			IListItem[] oldTemplates = ReportTemplates.ListAsItems(openConnection);
			if(oldTemplates.Length == 0)
				return false;
			ArrayList names = new ArrayList();
			// Names already used by new-style templates are collected so that converted templates
			// never reuse one.
			IListItem[] newTemplates = ReportTemplates2.List(openConnection);
			foreach(IListItem newTemplate in newTemplates)
			{
				names.Add(newTemplate.Text);
			}
			foreach(IListItem oldTemplate in oldTemplates)
			{
				// Select returns null for a listed ID with no row, and reading Template on the
				// next lines would then throw before anything is written.
				ReportTemplate oldTemplate2 = ReportTemplates.Select(openConnection, oldTemplate.Key);
				ReportTemplate2 newTemplate = new ReportTemplate2();
				string name = oldTemplate2.Template;
				// An empty name becomes BLANK, then "2" is appended until the name is unique; for
				// example, Sales, with Sales and Sales2 taken, becomes Sales22.
				if(name.Length == 0)
					name = "BLANK";
				while(names.Contains(name))
				{
					name += "2";
				}
				newTemplate.Template = name;
				// Recording the chosen name makes later old templates with the same name receive
				// suffixes too.
				names.Add(name);
				// This list is reused: first for field entries, then, for simple templates,
				// cleared and refilled with filter criteria.
				ArrayList fields = new ArrayList();
				foreach(PeopleFieldEnum oldField in oldTemplate2.FieldIDs)
				{
					fields.Add(new ReportTemplateField(oldField));
				}
				newTemplate.Fields = (ReportTemplateField[])fields.ToArray(typeof(ReportTemplateField));
				ReportTemplateAdvanced oldAdvanced = oldTemplate2 as ReportTemplateAdvanced;
				if(oldAdvanced != null)
				{
					// Advanced templates become a filter on their explicit employee list; their
					// department and other ID values are not carried over.
					newTemplate.Filter.Employees = (int[])oldAdvanced.PersonIDs.ToArray(typeof(int));
				}
				else	// simple
				{
					// Clearing does not affect newTemplate.Fields, which already holds its own
					// array.
					fields.Clear();
					if(!oldTemplate2.DepartmentID.IsNull)
					{
						// Each non-null ID of a simple template becomes an AND-ed Is criterion on
						// the matching person field.
						FilterCriterionPerson crit = new FilterCriterionPerson();
						crit.And = true;
						crit.Operation = FilterCriterionOperationEnum.Is;
						crit.FieldID = PeopleFieldEnum.Department;
                        crit.Value = oldTemplate2.DepartmentID.ID;
						fields.Add(crit);
					}
					if(!oldTemplate2.LocationID.IsNull)
					{
						FilterCriterionPerson crit = new FilterCriterionPerson();
						crit.And = true;
						crit.Operation = FilterCriterionOperationEnum.Is;
						crit.FieldID = PeopleFieldEnum.Location;
						crit.Value = oldTemplate2.LocationID.ID;
						fields.Add(crit);
					}
					if(!oldTemplate2.DivisionID.IsNull)
					{
						FilterCriterionPerson crit = new FilterCriterionPerson();
						crit.And = true;
						crit.Operation = FilterCriterionOperationEnum.Is;
						crit.FieldID = PeopleFieldEnum.Division;
						crit.Value = oldTemplate2.DivisionID.ID;
						fields.Add(crit);
					}
					if(!oldTemplate2.EmploymentStatusID.IsNull)
					{
						FilterCriterionPerson crit = new FilterCriterionPerson();
						crit.And = true;
						crit.Operation = FilterCriterionOperationEnum.Is;
						crit.FieldID = PeopleFieldEnum.EmploymentStatus;
						crit.Value = oldTemplate2.EmploymentStatusID.ID;
						fields.Add(crit);
					}
					if(!oldTemplate2.ShiftID.IsNull)
					{
						FilterCriterionPerson crit = new FilterCriterionPerson();
						crit.And = true;
						crit.Operation = FilterCriterionOperationEnum.Is;
						crit.FieldID = PeopleFieldEnum.Shift;
						crit.Value = oldTemplate2.ShiftID.ID;
						fields.Add(crit);
					}
					// NoManager takes precedence: it becomes a Manager Is DBNull criterion, and
					// ManagerID is used only when NoManager is false.
					if(oldTemplate2.NoManager)
					{
						FilterCriterionPerson crit = new FilterCriterionPerson();
						crit.And = true;
						crit.Operation = FilterCriterionOperationEnum.Is;
						crit.FieldID = PeopleFieldEnum.Manager;
						crit.Value = DBNull.Value;
						fields.Add(crit);
					}
					else if(!oldTemplate2.ManagerID.IsNull)
					{
						FilterCriterionPerson crit = new FilterCriterionPerson();
						crit.And = true;
						crit.Operation = FilterCriterionOperationEnum.Is;
						crit.FieldID = PeopleFieldEnum.Manager;
                        crit.Value = oldTemplate2.ManagerID.ID;
						fields.Add(crit);
					}
					// A template with no IDs set gets an empty criteria array.
					newTemplate.Filter.Items = (FilterCriterion[])fields.ToArray(typeof(FilterCriterion));
				}
				templates.Add(newTemplate);
			}
			// All reads and conversions finish before the transaction opens, so a failure during
			// conversion writes nothing; inside the transaction, the inserts precede the deletes
			// and both commit together.
			using(SqlTransaction trans = openConnection.BeginTransaction())
			{
				try
				{
					foreach(ReportTemplate2 newTemplate in templates)
					{
						newTemplate.Insert(trans);
					}
					foreach(IListItem oldTemplate in oldTemplates)
					{
						ReportTemplates.Delete(trans, oldTemplate.Key);
                    }
                    trans.Commit();
				}
				catch
				{
                    // A failure during rollback is swallowed so that the original exception is the
                    // one rethrown.
                    try
                    {
                        trans.Rollback();
                    }
                    catch {}
					throw;
				}
			}
			// True means at least one old template was converted, because the empty case returned
			// earlier.
			return true;
		}

        #endregion
    }
}
