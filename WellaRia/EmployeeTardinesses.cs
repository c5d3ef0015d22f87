/*
 * Saves and loads single tardiness records through stored procedures on an open connection. Unlike
 * the position and status classes, EmployeeTardy carries the employee id as a field and sends it
 * with its own parameters. The new row's key comes back through a @tardy_id output. The date is
 * stored as a day count past 1900 and is converted by DateUtilities on both write and read.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	public class EmployeeTardy
	{
		public DateTime Date;
		public string Note;
		public bool Excused;
		public int EmployeeID;

		/// <summary>
		/// Note is declared as varchar(4000) and Excused as a bit; the date travels as an int day
		/// count.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@employee_id", SqlDbType.Int).Value = EmployeeID;
			parameters.Add("@date", SqlDbType.Int).Value = DateUtilities.ConvertDateTimeToDaysPast1900(Date);
			parameters.Add("@note", SqlDbType.VarChar, 4000).Value = Note;
			parameters.Add("@excused", SqlDbType.Bit).Value = Excused;
		}

		public int Insert(SqlConnection openConnection)
		{
			return EmployeeTardies.Insert(openConnection, this);
		}

		public void Update(SqlConnection openConnection, int tardyID)
		{
			EmployeeTardies.Update(openConnection, this, tardyID);
		}
	}
	public class EmployeeTardyX : EmployeeTardy
	{
		public int TardyID;

		/// <summary>
		/// Uses the object's own TardyID as the key.
		/// </summary>
		public void Update(SqlConnection openConnection)
		{
			EmployeeTardies.Update(openConnection, this, TardyID);
		}
	}
	public class EmployeeTardySelect : EmployeeTardyX
	{
		public string Employee;
		public string EmployeeFullName;
	}
	public class EmployeeTardies
	{
		public static int Insert(SqlConnection openConnection, EmployeeTardy tardiness)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeTardyInsert", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			tardiness.FillParameters(parameters);
			SqlParameter tardyIDParameter = parameters.Add("@tardy_id", SqlDbType.Int);
			tardyIDParameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)tardyIDParameter.Value;
		}
		public static void Update(SqlConnection openConnection, EmployeeTardy tardiness, int tardyID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeTardyUpdate", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			tardiness.FillParameters(parameters);
			parameters.Add("@tardy_id", SqlDbType.Int).Value = tardyID;
			command.ExecuteNonQuery();
		}
		public static EmployeeTardySelect Select(SqlConnection openConnection, int tardyID)
		{
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeTardySelect", "@tardy_id", tardyID);
			return Select(reader);
		}

		/// <summary>
		/// Takes over the reader and closes it in finally. Returns null when no row is found;
		/// otherwise only the first row is read.
		/// </summary>
		private static EmployeeTardySelect Select(IDataReader reader)
		{
			EmployeeTardySelect T;
			try
			{
				if (reader.Read())
				{
					T = new EmployeeTardySelect();
					EmployeeTardySelectOrdinals ordinals = new EmployeeTardySelectOrdinals(reader);
					ordinals.FillObjectFromReader(T, reader);
				}
				else
					T = null;
			}
			finally
			{
				reader.Close();
			}
			return T;
		}

		private class EmployeeTardyOrdinals
		{
			private int m_iDateOrdinal;
			private int m_iNoteOrdinal;
			private int m_iExcusedOrdinal;
			private int m_iEmployeeIDOrdinal;

			public EmployeeTardyOrdinals(IDataReader reader)
			{
				m_iDateOrdinal = reader.GetOrdinal("Day past 1900");
				m_iNoteOrdinal = reader.GetOrdinal("Note");
				m_iExcusedOrdinal = reader.GetOrdinal("Excused");
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
			}

			public void FillObjectFromReader(EmployeeTardy item, IDataReader reader)
			{
				// The stored int day count is turned back into a DateTime, the reverse of the
				// conversion in FillParameters.
				item.Date = DateUtilities.ConvertDaysPast1900ToDateTime(reader.GetInt32(m_iDateOrdinal));
				item.Note = reader.GetString(m_iNoteOrdinal);
				item.Excused = reader.GetBoolean(m_iExcusedOrdinal);
				item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
			}
		}
		private class EmployeeTardyXOrdinals : EmployeeTardyOrdinals
		{
			private int m_iTardyIDOrdinal;

			public EmployeeTardyXOrdinals(IDataReader reader):
				base(reader)
			{
				m_iTardyIDOrdinal = reader.GetOrdinal("TardyID");
			}

			public void FillObjectFromReader(EmployeeTardyX item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.TardyID = reader.GetInt32(m_iTardyIDOrdinal);
			}
		}
		private class EmployeeTardySelectOrdinals : EmployeeTardyXOrdinals
		{
			private int m_iEmployeeOrdinal;
			private int m_iEmployeeFullNameOrdinal;

			public EmployeeTardySelectOrdinals(IDataReader reader):
				base(reader)
			{
				m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
				m_iEmployeeFullNameOrdinal = reader.GetOrdinal("Employee Full Name");
			}

			/// <summary>
			/// Adds the two employee name columns after the parent classes fill the base fields and
			/// TardyID.
			/// </summary>
			public void FillObjectFromReader(EmployeeTardySelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.Employee = reader.GetString(m_iEmployeeOrdinal);
				item.EmployeeFullName = reader.GetString(m_iEmployeeFullNameOrdinal);
			}
		}
	}
}
