/*
 * Static data access for saved report templates, done through stored procedures on a connection
 * the caller has opened. On servers below version 111, List returns an empty array and Select
 * returns null, so no saved templates are visible there. A selected row carries the settings as a
 * binary-serialized blob. FillObjectFromReader deserializes the blob through a binder that limits
 * the loadable types, copies it into a new ReportTemplate4, and then overwrites the identity
 * fields from the row's columns. The settings classes pass the result, possibly null, to their
 * constructors.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using WelleFen;

namespace WellaRia
{
	public class ReportTemplates3
	{
		public static void RenameAndRelocate(SqlConnection openConnection, int templateID, string name, CustomReportMenuEnum parentMenuID)
		{
			// The menu is sent as its integer value and the name as NVarChar sized 50.
			SqlCommand command = Data.CreateSqlCommand("spReportTemplate3UpdateNameAndParentMenuID", openConnection);
			SqlParameterCollection collection = command.Parameters;
			collection.Add("@template_id", SqlDbType.Int).Value = templateID;
			collection.Add("@parent_menu_id", SqlDbType.Int).Value = (int) parentMenuID;
			collection.Add("@template", SqlDbType.NVarChar, 50).Value = name;
			command.ExecuteNonQuery();
		}

		public static void Delete(SqlConnection openConnection, int templateID)
		{
			Data.ExecuteCommand(openConnection, "spReportTemplate3Delete", "@template_id", templateID);
		}

		public static ReportTemplate4ListItem[] List(SqlConnection openConnection, CustomReportBasisEnum basisID)
		{
			SqlCommand command = Data.CreateSqlCommand("spReportTemplate3List", openConnection);
			// Casting through ushort keeps the low 16 bits of the enum value, matching how BasisID
			// is read back from rows.
			command.Parameters.Add("@basis_id", SqlDbType.Int).Value = (int) (ushort) basisID;
			return MyList(Company.GetServerVersion(openConnection), command);
		}

		public static ReportTemplate4ListItem[] List(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spReportTemplate3List2", openConnection);
			return MyList(Company.GetServerVersion(openConnection), command);
		}
		
		private static ReportTemplate4ListItem[] MyList(int version, SqlCommand command)
		{
			// Below version 111 the command is never executed, and the result is an empty array
			// rather than null.
			if (version < 111) return new ReportTemplate4ListItem[0];
			
			ArrayList list =new ArrayList();
			using(IDataReader reader= command.ExecuteReader())
			{
				// Ordinals are resolved once per result set, not per row. A missing column makes
				// GetOrdinal throw before any row is read.
				ReportTemplate4ListItemOrdinals ordinals = new ReportTemplate4ListItemOrdinals(reader);
				while (reader.Read())
				{
					ReportTemplate4ListItem item = new ReportTemplate4ListItem();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			// Passing the element type yields a typed array, and zero rows give an empty one.
			return (ReportTemplate4ListItem[]) list.ToArray(typeof (ReportTemplate4ListItem));
		}
		private class ReportTemplate4ListItemOrdinals:ListItemOrdinals
		{
			private int m_iBasisIDOrdinal;
			private int m_iFlagsOrdinal;
			private int m_iParentMenuIDOrdinal;

			public ReportTemplate4ListItemOrdinals(IDataReader reader) : base(reader, "Template", "TemplateID")
			{
				m_iFlagsOrdinal=reader.GetOrdinal("Flags");
				m_iBasisIDOrdinal = reader.GetOrdinal("BasisID");
				this.m_iParentMenuIDOrdinal = reader.GetOrdinal("ParentMenuID");
			}

			public void FillObjectFromReader(ReportTemplate4ListItem item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				// The column value is cut to its low 16 bits before becoming the enum, so for
				// example 65537 becomes 1.
				item.BasisID = (CustomReportBasisEnum)(ushort)reader.GetInt32(m_iBasisIDOrdinal);
				item.Flags = (CustomReportFlagEnum)reader.GetInt32(m_iFlagsOrdinal);
				item.ParentMenuID=(CustomReportMenuEnum) reader.GetInt32(this.m_iParentMenuIDOrdinal);
			}
		}

		public static ReportTemplate4 SelectDefault(SqlConnection openConnection, CustomReportBasisEnum basisID)
		{
			SqlCommand command = Data.CreateSqlCommand("spReportTemplate3SelectDefault", openConnection);
			command.Parameters.Add("@basis_id", SqlDbType.Int).Value = basisID;
			ReportTemplate4 item = MySelect(Company.GetServerVersion(openConnection), command);
			return item;
		}

		public static ReportTemplate4 Select(SqlConnection openConnection, int templateID)
		{
			SqlCommand command = Data.CreateSqlCommand("spReportTemplate3Select", openConnection);
			command.Parameters.Add("@template_id", SqlDbType.Int).Value = templateID;
			return MySelect(Company.GetServerVersion(openConnection), command);
		}

		private static ReportTemplate4 MySelect(int version, SqlCommand command)
		{
			// Below version 111 this returns null without running the command.
			if (version < 111) return null;
			ReportTemplate4 item;
			using(IDataReader reader= command.ExecuteReader())
			{
				// Only the first row is used, and any later rows are ignored.
				if (reader.Read())
				{
					item = new ReportTemplate4();
					ReportTemplate4Ordinals ordinals = new ReportTemplate4Ordinals(reader);
					ordinals.FillObjectFromReader(item, reader);
				}
				else
				{
					item = null;
				}
			}
			// A template that fails validation is treated like a missing row, so callers get null
			// in both cases. Since item is a plain ReportTemplate4, this runs that class's check
			// rather than a subclass override.
			if(item==null  || !item.IsValid()) return null;
			return item;
		}
		private class ReportTemplate4Ordinals
		{
			private int m_iBasisIDOrdinal;
			private int m_iFlagsOrdinal;
			private int m_iFieldsStreamOrdinal;
			private int m_iTemplateOrdinal;
			private int m_iParentMenuIDOrdinal;
			private int m_iTemplateIDOrdinal;

			public ReportTemplate4Ordinals(IDataReader reader)
			{
				m_iBasisIDOrdinal = reader.GetOrdinal("BasisID");
				m_iFlagsOrdinal = reader.GetOrdinal("Flags");
				m_iFieldsStreamOrdinal = reader.GetOrdinal("Fields Stream");
				this.m_iTemplateOrdinal=reader.GetOrdinal("Template");
				this.m_iTemplateIDOrdinal=reader.GetOrdinal("TemplateID");
				this.m_iParentMenuIDOrdinal=reader.GetOrdinal("ParentMenuID");
			}

			public void FillObjectFromReader(ReportTemplate4 item, IDataReader reader)
			{
				
				object fieldsObject;
				// The blob is cast straight to byte[], so a DBNull value throws
				// InvalidCastException here.
				object streamValue = reader.GetValue(m_iFieldsStreamOrdinal);
				using(MemoryStream stream = new MemoryStream((byte[]) streamValue))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					// Every type named in the stream goes through SavedReportBinder before it is
					// created. A rejected type aborts the whole read with a
					// SerializationException.
					formatter.Binder = new SavedReportBinder();
					fieldsObject=formatter.Deserialize(stream);
				}

				// Both ReportTemplate4 and ReportTemplate3 payloads are copied into the same
				// ReportTemplate4, and any other type throws.
				if(fieldsObject is ReportTemplate4)
				{
					((ReportTemplate4) fieldsObject).CopyTo(item);
				}
				else if(fieldsObject is ReportTemplate3)
				{
					((ReportTemplate3) fieldsObject).CopyTo(item);
				}
				else
				{
					throw new ApplicationException("Type on saved report was not recognized. ("+fieldsObject.ToString()+")");
				}
				// These columns are applied after CopyTo, so the row's values take precedence over
				// the same fields stored in the blob.
				item.BasisID = (CustomReportBasisEnum)(ushort)reader.GetInt32(m_iBasisIDOrdinal);
				item.Flags = (CustomReportFlagEnum) reader.GetInt32(m_iFlagsOrdinal);
				item.Name = reader.GetString(m_iTemplateOrdinal);
				item.ReportID = reader.GetInt32(m_iTemplateIDOrdinal);
				item.ParentMenuID=(CustomReportMenuEnum) reader.GetInt32(this.m_iParentMenuIDOrdinal);
			}
		}

		private class SavedReportBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Only types from this assembly, from the assembly that holds ListItemOrdinals, or
				// from mscorlib or System may load. Within those, type names under the delegate
				// holder, System.Security and System.Runtime.Remoting are refused. The check
				// compares short names only, ignoring the version and key in assemblyName.
				string shortName = new AssemblyName(assemblyName).Name;
				bool allowedAssembly = shortName == typeof(ReportTemplates3).Assembly.GetName().Name
					|| shortName == typeof(ListItemOrdinals).Assembly.GetName().Name
					|| shortName == "mscorlib" || shortName == "System";
				if (!allowedAssembly
					|| typeName.StartsWith("System.DelegateSerializationHolder", StringComparison.Ordinal)
					|| typeName.StartsWith("System.Security.", StringComparison.Ordinal)
					|| typeName.StartsWith("System.Runtime.Remoting.", StringComparison.Ordinal))
				{
					throw new SerializationException("Type on saved report is not allowed. (" + typeName + ")");
				}
				// The true argument makes GetType throw when the type cannot be found, instead of
				// returning null to the formatter.
				return Type.GetType(typeName + ", " + assemblyName, true);
			}
		}
	}
}
