/*
 * Manages course types through stored procedures: insert, rename, delete with an optional target
 * for orphaned rows, a pre-delete check, and single or full lookups. Most operations come as a
 * pair of overloads, one on an open connection and one on a transaction, which differ only in what
 * the command is bound to.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using WelleFen;

namespace WellaRia
{
	public class CourseTypes
	{
		public static int Insert(SqlConnection connection, string courseType)
		{
			return Data.ExecuteCommandReturnInt (connection, "spCourseTypeInsert", "@type", courseType, "@type_id");
		}

		public static int Insert(SqlTransaction transaction, string courseType)
		{
			return Data.ExecuteCommandReturnInt (transaction, "spCourseTypeInsert", "@type", courseType, "@type_id");
		}

		public static void Update(SqlConnection connection, int typeID, string courseType)
		{
			Data.ExecuteCommand (connection, "spCourseTypeUpdate", "@type_id", typeID, "@type", courseType);
		}

		public static void Update(SqlTransaction transaction, int typeID, string courseType)
		{
			Data.ExecuteCommand (transaction, "spCourseTypeUpdate", "@type_id", typeID, "@type", courseType);
		}

		public static void Delete(SqlConnection openConnection, int typeID, NullableInt assignOrphansToCourseTypeID)
		{
			MyDelete (Data.CreateSqlCommand ("spCourseTypeDelete", openConnection)
				, Company.GetServerVersion (openConnection)
				, typeID, assignOrphansToCourseTypeID);
		}

		public static void Delete(SqlTransaction transaction, int typeID, NullableInt assignOrphansToCourseTypeID)
		{
			MyDelete (Data.CreateSqlCommand ("spCourseTypeDelete", transaction)
				, Company.GetServerVersion (transaction)
				, typeID, assignOrphansToCourseTypeID);
		}

		private static void MyDelete(SqlCommand command, int version, int typeID, NullableInt assignOrphansToTypeID)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add ("@type_id", SqlDbType.Int).Value = typeID;
			parameters.Add ("@assign_orphans_to_type_id", SqlDbType.Int).Value = assignOrphansToTypeID.Value;

			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Returns the text from TALLETRAUtilities.DeleteTest for this course type, so a caller can
		/// check before calling Delete.
		/// </summary>
		public static string DeleteTest(SqlConnection openConnection, int typeID)
		{
			return TALLETRAUtilities.DeleteTest(openConnection, DeleteObjectEnum.CourseType, typeID);
		}

		/// <summary>
		/// ListItems maps the Type column to the item text and the TypeID column to its key.
		/// </summary>
		public static ListItem Select(SqlConnection connection, int typeID)
		{
			return ListItems.Select (connection, "Type", "TypeID", "spCourseTypeSelect"
				, "@type_id", typeID);
		} 

		public static IListItem[] List(SqlConnection connection)
		{
			return ListItems.List (connection, "Type", "TypeID", "spCourseTypeList");
		}

		public static string GetCourseTypeFromCourseTypeID(SqlConnection openConnection, int typeID)
		{
			return Data.ExecuteCommandReturnString (openConnection, "spCourseTypeGetTypeFromTypeID", "@type_id", typeID, "@type");
		}
	
	}
}
