/*
 * Reads project rows into ProjectSelect objects and deletes projects. Select and List run a stored
 * procedure, then build a ProjectSelectOrdinals from the reader and the server version. That
 * object resolves column positions once and copies each row into a ProjectSelect. Columns from
 * later server versions are looked up only when the version has them, and -1 marks an absent
 * column so its field keeps its default. ListAsReader exposes the raw reader that List consumes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Summary description for Projects.
	/// </summary>
	public class Projects
	{
		#region Selecting
		/// <summary>
		/// Returns null when the procedure yields no row. The using block disposes the reader on
		/// both return paths.
		/// </summary>
		static public ProjectSelect Select(SqlConnection openConnection, int projectID)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			using(IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, 
					   "spProjectSelect", "@project_id", projectID))
			{
				if(reader.Read())
				{
					ProjectSelect project = new ProjectSelect();
					ProjectSelectOrdinals ords = new ProjectSelectOrdinals(reader, serverVersion);
					ords.FillObjectFromReader(project, reader);
					return project;
				}
				return null;
			}
		}
		#endregion
		#region Enumerating selections
		static public ProjectSelect[] List(SqlConnection openConnection, ProjectFilter filter)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// MyList closes this reader, not this method.
			IDataReader reader = ListAsReader(openConnection, filter);
			return MyList(reader, serverVersion);
		}
		/// <summary>
		/// The caller owns the returned reader and must close it. The filter fills the parameters
		/// using the same open connection.
		/// </summary>
		static public IDataReader ListAsReader(SqlConnection openConnection, ProjectFilter filter)
		{
			SqlCommand command = Data.CreateSqlCommand("spProjectList", openConnection);
			filter.FillParameters(openConnection, command.Parameters);
			return command.ExecuteReader();
		}

		static public string GetProjectNameFromProjectID(SqlConnection openConnection, int projectID)
		{
			if(Company.GetServerVersion(openConnection) < 154)
			{
				return Projects.Select(openConnection, projectID).ProjectText;
			}
			return Data.ExecuteCommandReturnString(openConnection, 
				"spProjectGetNameFromProjectID", "@project_id", projectID, "@project");
		}
		
		/// <summary>
		/// Ordinals are resolved once per reader and reused for every row. A missing required
		/// column therefore fails in the constructor instead of on each row.
		/// </summary>
		private class ProjectSelectOrdinals
		{
			private int m_iProjectOrdinal;
			private int m_iProjectManagerIDOrdinal;
			private int m_iActiveOrdinal;
			private int m_iPayRateOrdinal;
			private int m_iBillingRateOrdinal;
			private int m_iProjectIDOrdinal;
			private int m_iNoteOrdinal;
			private int m_iLocationIDOrdinal;
			private int m_iLocationOrdinal;
			private int m_iManagerOrdinal;
			private int m_iClassIDOrdinal	;
			private int m_iClassOrdinal;
			/// <summary>
			/// Version-gated columns start at -1, meaning the column is absent and its field is not
			/// read.
			/// </summary>
			private int m_iFixedBillingOrdinal = -1;
			private int m_iFixedPayOrdinal = -1;
			private int m_iNumberOrdinal = -1;
			private int m_iOrderOrdinal = -1;
			private int m_iDefaultTimeTypeIDOrdinal = -1;
			private int m_iDefaultTimeTypeOrdinal = -1;
			private int m_iTerminalWorkCodeOrdinal = -1;

			public ProjectSelectOrdinals(IDataReader reader, int serverVersion)
			{
				m_iProjectOrdinal      = reader.GetOrdinal("Project");
				m_iProjectManagerIDOrdinal   = reader.GetOrdinal("ProjectManagerID");
				m_iActiveOrdinal       = reader.GetOrdinal("Active");
				m_iPayRateOrdinal = reader.GetOrdinal("Pay Rate");
				m_iBillingRateOrdinal  = reader.GetOrdinal("Billing Rate");
				m_iProjectIDOrdinal   = reader.GetOrdinal("ProjectID");
				m_iNoteOrdinal         = reader.GetOrdinal("Note");
				m_iLocationIDOrdinal   = reader.GetOrdinal("LocationID");
				m_iLocationOrdinal     = reader.GetOrdinal("Location");
				m_iManagerOrdinal = reader.GetOrdinal("Project Manager");
				m_iClassOrdinal = reader.GetOrdinal("Class");
				m_iClassIDOrdinal = reader.GetOrdinal("ClassID");
				// These thresholds match the ones Project uses when writing: 47 for fixed amounts,
				// 101 for number and order, 116 for default time type and 219 for terminal work
				// code.
				if(serverVersion >= 47)
				{
					m_iFixedBillingOrdinal = reader.GetOrdinal("Fixed Billing");
					m_iFixedPayOrdinal = reader.GetOrdinal("Fixed Pay");
				}
				if(serverVersion >= 101)
				{
					m_iNumberOrdinal = reader.GetOrdinal("Number");
					m_iOrderOrdinal = reader.GetOrdinal("Order");
				}
				if(serverVersion >= 116)
				{
					m_iDefaultTimeTypeIDOrdinal = reader.GetOrdinal("DefaultTimeTypeID");
					m_iDefaultTimeTypeOrdinal = reader.GetOrdinal("Default Time Type");
				}
				if(serverVersion >= 219)
				{
					m_iTerminalWorkCodeOrdinal = reader.GetOrdinal("Terminal Work Code");
				}
			}

			/// <summary>
			/// stage records the last step reached. Any exception is rethrown as an
			/// ApplicationException that keeps the original as its inner exception. The message
			/// ends with the stage, e.g. a failure while reading the note ends with " (l=70).".
			/// </summary>
			public void FillObjectFromReader(ProjectSelect project, IDataReader reader)
			{
				int stage = 0;
				try
				{
					stage = 10;
					project.Active	= 
						(bool)Data.ProtectAgainstDBNull(reader.GetBoolean(m_iActiveOrdinal), 
						reader, m_iActiveOrdinal, true);
					stage = 20;
					project.BillingRate      = NullableDecimal.Reader(reader, m_iBillingRateOrdinal);
					stage = 30;
					project.PayRate	= NullableDecimal.Reader(reader, m_iPayRateOrdinal);
					stage = 40;
					project.ProjectText	= 
						(string)Data.ProtectAgainstDBNull(reader.GetString(m_iProjectOrdinal), 
						reader, m_iProjectOrdinal, "");
					stage = 50;
					project.ProjectID	= 
						(int)Data.ProtectAgainstDBNull(reader.GetInt32(m_iProjectIDOrdinal), 
						reader, m_iProjectIDOrdinal, -1);
					stage = 60;
					project.ProjectManagerID = NullableInt.Reader(reader, 
						m_iProjectManagerIDOrdinal);
					stage = 70;
					project.Note	= (string)Data.ProtectAgainstDBNull(reader.GetString(m_iNoteOrdinal), 
						reader, m_iNoteOrdinal, "");
					stage = 80;
					project.LocationID = 
						(int)Data.ProtectAgainstDBNull(reader.GetInt32(m_iLocationIDOrdinal), 
						reader, m_iLocationIDOrdinal, -1);
					stage = 80;
					project.Manager = reader.IsDBNull(m_iManagerOrdinal) ? "" : 
						reader.GetString(m_iManagerOrdinal);
					stage = 100;
					project.Location = 
						(string)Data.ProtectAgainstDBNull(reader.GetString(m_iLocationOrdinal), 
						reader, m_iLocationOrdinal, "");
					stage = 110;
					project.ClassID = (int)Data.ProtectAgainstDBNull(
						reader.GetInt32(m_iClassIDOrdinal), 
						reader, m_iClassIDOrdinal, -1);
					stage = 120;
					project.Class	= (string)Data.ProtectAgainstDBNull(reader.GetString(m_iClassOrdinal), 
						reader, m_iClassOrdinal, "");
					stage = 130;
					if(m_iFixedBillingOrdinal >= 0)
					{
						project.FixedBilling = NullableDecimal.Reader(reader, 
							m_iFixedBillingOrdinal);
					}
					stage = 140;
					if(m_iFixedPayOrdinal >= 0)
					{
						project.FixedPay = NullableDecimal.Reader(reader, m_iFixedPayOrdinal);
					}
					stage = 150;
					// Number must be filled before the terminal work code below, because older
					// servers derive that code from it.
					if(m_iNumberOrdinal >= 0)
					{
						project.Number = (string)Data.ProtectAgainstDBNull(
							reader.GetString(m_iNumberOrdinal), reader, m_iNumberOrdinal, "");
					}
					stage = 160;
					if(m_iOrderOrdinal >= 0)
					{
						project.Order = (int)Data.ProtectAgainstDBNull(
							reader.GetInt32(m_iOrderOrdinal),
							reader, m_iOrderOrdinal, -1);
					}
					stage = 170;
					if(m_iDefaultTimeTypeIDOrdinal >= 0)
					{
						project.DefaultTimeTypeID = NullableInt.Reader(reader, 
							m_iDefaultTimeTypeIDOrdinal);
					}
					stage = 180;
					if(m_iDefaultTimeTypeOrdinal >= 0)
					{
						project.DefaultTimeType = (string)Data.ProtectAgainstDBNull(
							reader.GetString(m_iDefaultTimeTypeOrdinal), reader, 
							m_iDefaultTimeTypeOrdinal, "");
					}
					if(m_iTerminalWorkCodeOrdinal >= 0)
					{
						stage = 190;
						project.TerminalWorkCode = reader.GetInt16(m_iTerminalWorkCodeOrdinal);
					}
					else
					{
						// Without the column (servers below 219) the code is parsed from Number.
						// "123" gives 123, while "", "A12" or "40000" (beyond the short range)
						// fail to parse and give 0.
						try
						{
							stage = 200;
							project.TerminalWorkCode = short.Parse(project.Number);
						}
						catch
						{
							stage = 210;
							project.TerminalWorkCode = 0;
						}
					}
				}
				catch(Exception ex)
				{
					throw new System.ApplicationException(
						ex.Message + " (l=" + stage.ToString() + ").", ex);
				}
			}
		}

		/// <summary>
		/// Closes the reader in finally even when a row fails to fill. With no rows the result is
		/// an empty array.
		/// </summary>
		private static ProjectSelect[] MyList(System.Data.IDataReader reader, int serverVersion)
		{
			ArrayList results = new ArrayList();
			try 
			{
				// GetOrdinal works from the result schema, so ordinals can be taken before the
				// first Read.
				ProjectSelectOrdinals ordinals = new ProjectSelectOrdinals(reader, serverVersion);
				while(reader.Read())
				{
					ProjectSelect project = new ProjectSelect();
					ordinals.FillObjectFromReader(project, reader);
					results.Add(project);
				}
			}
			finally
			{
				reader.Close();
			}
			return (ProjectSelect[])results.ToArray(typeof(ProjectSelect));
		}
		#endregion

		#region Deleting
		static public void Delete(SqlConnection openConnection, int projectID)
		{
			Data.ExecuteCommand(openConnection, "spProjectDelete", "@project_id", projectID);
		}
		/// <summary>
		/// This overload lets the delete join a caller's transaction.
		/// </summary>
		static public void Delete(SqlTransaction transaction, int projectID)
		{
			Data.ExecuteCommand(transaction, "spProjectDelete", "@project_id", projectID);
		}
		#endregion
	}
}
