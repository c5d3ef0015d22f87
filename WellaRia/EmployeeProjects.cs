/*
 * Reads employee-to-project assignments through SQL Server stored procedures and deletes them by
 * item id. List and ListAsTable share one command builder, which adds the filter's parameters and
 * an @authorized output bit. List maps the rows into EmployeeProjectSelect objects, while
 * ListAsTable copies them into a DataTable. List and Select first look up the server version,
 * because the private ordinals class uses it to decide which columns the result set carries.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeProjects
	{
		/// <summary>
		/// Looks up each column's position once per result set, so every row is then read by index
		/// rather than by name. A position of -1 marks a column group that the given server version
		/// does not return, and FillObjectFromReader skips those groups.
		/// </summary>
		private class EmployeeProjectSelectOrdinals
		{
			private int m_iEmployeeIDOrdinal;
			private int m_iProjectIDOrdinal;
			private int m_iPayRateOrdinal;
			private int m_iBillingRateOrdinal;
			private int m_iStartOrdinal;
			private int m_iStopOrdinal;
			private int m_iPercentOrdinal;
			private int m_iItemIDOrdinal;
			private int m_iEmployeeOrdinal;
			private int m_iProjectOrdinal;
			private int m_iInheritedPayRateOrdinal;
			private int m_iInheritedBillingRateOrdinal;
			private int m_iCommentOrdinal;
			private int m_iFixedPayOrdinal;
			private int m_iFixedBillingOrdinal;
			private int m_iInheritedFixedPayOrdinal;
			private int m_iInheritedFixedBillingOrdinal;
			private int m_iFlagsOrdinal = -1;

			public EmployeeProjectSelectOrdinals (IDataReader reader, int serverVersion)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal ("EmployeeID");
				m_iProjectIDOrdinal = reader.GetOrdinal ("ProjectID");
				m_iPayRateOrdinal = reader.GetOrdinal ("Pay Rate");
				m_iBillingRateOrdinal = reader.GetOrdinal ("Billing Rate");
				m_iStartOrdinal = reader.GetOrdinal ("Start");
				m_iStopOrdinal = reader.GetOrdinal ("Stop");
				m_iPercentOrdinal = reader.GetOrdinal ("Percent of Time Allocated");
				m_iItemIDOrdinal = reader.GetOrdinal ("ItemID");
				m_iEmployeeOrdinal = reader.GetOrdinal ("Employee");
				m_iProjectOrdinal = reader.GetOrdinal ("Project");
				m_iInheritedPayRateOrdinal = reader.GetOrdinal ("Inherited Pay Rate");
				m_iInheritedBillingRateOrdinal = reader.GetOrdinal ("Inherited Billing Rate");
				m_iCommentOrdinal = reader.GetOrdinal ("Comment");
				// The fixed pay and billing columns exist only from server version 47. Asking for
				// them on an older result set would make GetOrdinal throw, so all four positions
				// are set to -1 instead.
				if (serverVersion >= 47) {
					m_iFixedPayOrdinal = reader.GetOrdinal ("Fixed Pay");
					m_iFixedBillingOrdinal = reader.GetOrdinal ("Fixed Billing");
					m_iInheritedFixedPayOrdinal = reader.GetOrdinal ("Inherited Fixed Pay");
					m_iInheritedFixedBillingOrdinal = reader.GetOrdinal ("Inherited Fixed Billing");
				} else {
					m_iFixedPayOrdinal = -1;
					m_iFixedBillingOrdinal = -1;
					m_iInheritedFixedPayOrdinal = -1;
					m_iInheritedFixedBillingOrdinal = -1;
				}
				// Flags arrives from version 116. For example, version 100 yields -1 here, and the
				// item's Flags keeps its default.
				if (serverVersion >= 116) {
					m_iFlagsOrdinal = reader.GetOrdinal ("Flags");
				} else {
					m_iFlagsOrdinal = -1;
				}
			}

			/// <summary>
			/// Copies the current row into item, so the reader must already be positioned on a row.
			/// Columns read with GetInt32, GetDateTime, GetString or GetDecimal must not be DBNull,
			/// while pay, billing and stop go through the Nullable helpers.
			/// </summary>
			public void FillObjectFromReader (EmployeeProjectSelect item, IDataReader reader)
			{
				item.EmployeeID = reader.GetInt32 (this.m_iEmployeeIDOrdinal);
				item.ProjectID = reader.GetInt32 (this.m_iProjectIDOrdinal);
				item.PayRate = NullableDecimal.Reader (reader, this.m_iPayRateOrdinal);
				item.BillingRate = NullableDecimal.Reader (reader, this.m_iBillingRateOrdinal);
				item.Start = reader.GetDateTime (this.m_iStartOrdinal);
				item.Stop = NullableDate.Read (reader, this.m_iStopOrdinal);
				item.Percent = reader.GetInt32 (this.m_iPercentOrdinal);
				item.ItemID = reader.GetInt32 (this.m_iItemIDOrdinal);
				item.Employee = reader.GetString (this.m_iEmployeeOrdinal);
				item.Project = reader.GetString (this.m_iProjectOrdinal);
				item.InheritedBillingRate = reader.GetDecimal (this.m_iInheritedBillingRateOrdinal);
				item.InheritedPayRate = reader.GetDecimal (this.m_iInheritedPayRateOrdinal);
				// A null comment becomes an empty string, so callers never get null for Comment.
				if (reader.IsDBNull (this.m_iCommentOrdinal)) {
					item.Comment = "";
				} else {
					item.Comment = reader.GetString (this.m_iCommentOrdinal);
				}
				// The four fixed columns are checked as a group through the fixed pay position
				// alone, because the constructor always sets all four together.
				if (this.m_iFixedPayOrdinal >= 0) {
					item.FixedPay = NullableDecimal.Reader (reader, this.m_iFixedPayOrdinal);
					item.FixedBilling = NullableDecimal.Reader (reader, this.m_iFixedBillingOrdinal);
					item.InheritedFixedPay = reader.GetDecimal (this.m_iInheritedFixedPayOrdinal);
					item.InheritedFixedBilling = reader.GetDecimal (this.m_iInheritedFixedBillingOrdinal);
				}
				if (this.m_iFlagsOrdinal >= 0) {
					item.Flags = (EmployeeProjectFlagEnum) reader.GetInt32 (this.m_iFlagsOrdinal);
				}
			}
		}

		/// <returns>all records filtered by the filter argument, including some join fields</returns>
		/// <param name="authorized">Am I authorized to see this.</param>
		public static EmployeeProjectSelect[] List (SqlConnection openConnection, EmployeeProjectFilter filter, out bool authorized)
		{
			Debug.AssertIfNull (filter, "filter");
			// the stored procedure that gets used is the same regardless of what sorting
			// I want so I'll use it to get the server version for where it doesn't change
			// from version to version.
			int serverVersion = Company.GetServerVersion (openConnection);
			SqlParameter authorizedParam;
			SqlCommand command = MyCreateListCommand (openConnection, filter, out authorizedParam);
			EmployeeProjectSelect[] ret = MyList (command.ExecuteReader (), serverVersion);
			// SqlClient fills output parameters only once the reader is closed, which MyList does
			// in its finally block, so this read must come after MyList returns.
			authorized = (bool) authorizedParam.Value;
			return ret;
		}
		/// <returns>all records as an unordered DataTable</returns>
		public static DataTable ListAsTable (SqlConnection openConnection, EmployeeProjectFilter filter, out bool authorized)
		{
			SqlParameter authorizedParam;
			SqlCommand command = MyCreateListCommand (openConnection, filter, out authorizedParam);
			DataTable ret;
			// The using block closes the reader before authorized is read, for the same
			// output-parameter reason as in List.
			using (IDataReader reader = command.ExecuteReader()) {
				ret = Data.ConvertDataReaderToDataTable (reader);
			}
			authorized = (bool) authorizedParam.Value;
			return ret;
		}
		/// <summary>
		/// Builds the list command without running it. The caller executes it and reads
		/// authorizedParam afterwards.
		/// </summary>
		private static SqlCommand MyCreateListCommand (SqlConnection openConnection, EmployeeProjectFilter filter, out SqlParameter authorizedParam)
		{
			SqlCommand command = Data.CreateSqlCommand ("spEmployeeProjectList", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			filter.FillParameters (parameters);
			authorizedParam = parameters.Add ("@authorized", SqlDbType.Bit);
			authorizedParam.Direction = ParameterDirection.Output;
			return command;
		}
		/// <summary>
		/// Drains the reader into an array and closes it even when the ordinal lookup or a row
		/// fails. An empty result gives an empty array, not null.
		/// </summary>
		private static EmployeeProjectSelect[] MyList (IDataReader reader, int serverVersion)
		{
			ArrayList ret = new ArrayList ();
			try {
				EmployeeProjectSelectOrdinals ordinals = new EmployeeProjectSelectOrdinals (reader, serverVersion);
				while (reader.Read ()) {
					EmployeeProjectSelect item = new EmployeeProjectSelect ();
					ordinals.FillObjectFromReader (item, reader);
					ret.Add (item);
				}
			} finally {
				reader.Close ();
			}
			return (EmployeeProjectSelect[]) ret.ToArray (typeof (EmployeeProjectSelect));
		}

		/// <summary>
		/// Returns one employee's assignment to one project as of the given date, or null when the
		/// procedure returns no row. Only the first row is read.
		/// </summary>
		public static EmployeeProjectSelect Select (SqlConnection openConnection, int EmployeeID, int ProjectID, DateTime asof)
		{
			int serverVersion = Company.GetServerVersion (openConnection);
			EmployeeProjectSelect ret;
			SqlCommand command = Data.CreateSqlCommand ("spEmployeeProjectSelect", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add ("@employee_id", SqlDbType.Int).Value = EmployeeID;
			parameters.Add ("@project_id", SqlDbType.Int).Value = ProjectID;
			// The date is passed to the procedure as an integer day count computed by
			// NullableDate.
			parameters.Add ("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900 (asof);
			IDataReader reader = command.ExecuteReader ();
			try {
				if (reader.Read ()) {
					ret = new EmployeeProjectSelect ();
					EmployeeProjectSelectOrdinals ordinals = new EmployeeProjectSelectOrdinals (reader, serverVersion);
					ordinals.FillObjectFromReader (ret, reader);
				} else {
					ret = null;
				}
			} finally {
				reader.Close ();
			}
			return ret;
		}

		/// <summary>
		/// Both overloads run the same delete procedure, one on an open connection and one inside
		/// the caller's transaction.
		/// </summary>
		public static void Delete (SqlConnection openConnection, int itemID)
		{
			Data.ExecuteCommand (openConnection, "spEmployeeProjectDelete", "@item_id", itemID);
		}

		public static void Delete (SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand (transaction, "spEmployeeProjectDelete", "@item_id", itemID);
		}
	}
}
