/*
 * Holds a project's editable fields and writes them to the database through stored procedures.
 * ProjectX adds the row key, and ProjectSelect adds display-only columns that the listing code
 * reads back. Insert and Update each fetch the server version first and pass it to FillParams,
 * which adds only the parameters that version accepts. Sorting goes through the explicit
 * IComparable implementation, which orders by project number, numerically where possible.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	/// <summary>
	/// Summary description for Project.
	/// </summary>
	public class Project : IComparable
	{
		public string Number = "";
		public string ProjectText = "";
		public NullableInt ProjectManagerID = NullableInt.Null;
		public bool Active = true;
		public NullableDecimal PayRate = NullableDecimal.Null;
		public NullableDecimal FixedPay = NullableDecimal.Null;
		public NullableDecimal BillingRate = NullableDecimal.Null;
		public NullableDecimal FixedBilling = NullableDecimal.Null;
		public string Note = "";
		public int LocationID;
		public int ClassID;
		public NullableInt DefaultTimeTypeID = NullableInt.Null;
		public short TerminalWorkCode = 0;

		/// <summary>
		/// Empty numbers sort first. Otherwise numbers compare as integers when both parse, else as
		/// trimmed strings, and equal numbers fall back to ProjectText. Example: "9" and "10" parse
		/// to 9 and 10, so "9" sorts before "10", where plain string order would put "10" first.
		/// </summary>
		int IComparable.CompareTo(object o)
		{
			Project project = o as Project;
			// Any object that is not a Project, including null, sorts before this one.
			if(project == null) return 1;
			string number = this.Number.Trim(), projectNumber = project.Number.Trim();
			if(number == "" && projectNumber != "") return -1;
			if(number != "" && projectNumber == "") return 1;
			if(number == projectNumber) return this.ProjectText.CompareTo(project.ProjectText);
			try
			{
				// int.Parse accepts surrounding white space, so the untrimmed Number parses the
				// same as the trimmed one. "007" and "7" are numerically equal and reach the
				// ProjectText comparison below.
				int num = int.Parse(this.Number);
				int pNum = int.Parse(project.Number);
				if(num == pNum) return this.ProjectText.CompareTo(project.ProjectText);
				return num.CompareTo(pNum);
			}
			catch
			{
				// Reached when either number is not an integer or overflows int, e.g. "A10"
				// against "B2", which then compare as text.
				return number.CompareTo(projectNumber);
			}
		}

		public override string ToString()
		{
			return this.ProjectText;
		}

		private void FillParams(SqlParameterCollection parameters, int serverVersion)
		{
			parameters.Add("@project", System.Data.SqlDbType.VarChar,50).Value = this.ProjectText;
			parameters.Add("@project_manager_id",System.Data.SqlDbType.Int).Value 
				= this.ProjectManagerID.Value;
			parameters.Add("@active", System.Data.SqlDbType.Bit).Value = this.Active;
			parameters.Add("@pay_rate", System.Data.SqlDbType.Money).Value = this.PayRate.Value;
			parameters.Add("@billing_rate", System.Data.SqlDbType.Money).Value 
				= this.BillingRate.Value;
			parameters.Add("@note", System.Data.SqlDbType.Text).Value = this.Note;
			parameters.Add("@location_id", System.Data.SqlDbType.Int).Value = this.LocationID;
			parameters.Add("@class_id", System.Data.SqlDbType.Int).Value = this.ClassID;
			if(serverVersion >= 47)
			{
				parameters.Add("@fixed_pay", System.Data.SqlDbType.Money).Value 
					= this.FixedPay.Value;
				parameters.Add("@fixed_billing", System.Data.SqlDbType.Money).Value 
					= this.FixedBilling.Value;
			}
			if(serverVersion >= 101)
			{
				parameters.Add("@number", System.Data.SqlDbType.VarChar, 50).Value = this.Number;
			}
			if(serverVersion >= 116)
			{
				parameters.Add("@default_time_type_id",System.Data.SqlDbType.Int).Value 
					= this.DefaultTimeTypeID.Value;
			}
			if(serverVersion >= 219)
			{
				parameters.Add("@terminal_work_code",System.Data.SqlDbType.SmallInt).Value 
					= this.TerminalWorkCode;
			}
		}

		#region Updating
		#region Update overloads
		public void Update(SqlConnection openConnection, int projectID)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			MyUpdate(Data.CreateSqlCommand("spProjectUpdate", openConnection), 
				projectID, serverVersion);
		}

		public void Update(SqlTransaction transaction, int projectID)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spProjectUpdate", transaction), projectID, 
				serverVersion);
		}

		private void MyUpdate(SqlCommand command, int projectID, int serverVersion)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParams(parameters, serverVersion);
			parameters.Add("@project_id", System.Data.SqlDbType.Int).Value = projectID;
			command.ExecuteNonQuery();
		}
		#endregion
		#endregion

		#region Inserting
		#region Insert overloads
		public int Insert(SqlConnection openConnection)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			return MyInsert(Data.CreateSqlCommand("spProjectInsert", openConnection), 
				serverVersion);
		}

		public int Insert(SqlTransaction transaction)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			return MyInsert(Data.CreateSqlCommand("spProjectInsert", transaction), serverVersion);
		}

		private int MyInsert(SqlCommand command, int serverVersion)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParams(parameters, serverVersion);
			SqlParameter parameter = parameters.Add("@project_id", System.Data.SqlDbType.Int);
			parameter.Direction = System.Data.ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)parameter.Value;
		}
		#endregion
		#endregion
	}
	/// <summary>
	/// Adds the database key, exposed as IListItem.Key, with ProjectText as the list text, so
	/// setting the list text changes ProjectText.
	/// </summary>
	public class ProjectX : Project, IListItem
	{
		public int ProjectID;
		#region IListItem Members
		int IListItem.Key
		{
			get
			{
				return this.ProjectID; 
			}
		}

		string IListItem.Text
		{
			get
			{
				return this.ProjectText;
			}
			set
			{
				this.ProjectText = value;
			}
		}
		#endregion
		#region Updating
		#region Update overloads
		/// <summary>
		/// Uses this object's own ProjectID as the row to update.
		/// </summary>
		public void Update(SqlConnection openConnection)
		{
			this.Update(openConnection, this.ProjectID);
		}

		public void Update(SqlTransaction transaction)
		{
			this.Update(transaction, this.ProjectID);
		}
		#endregion
		#endregion

	}
	/// <summary>
	/// Display values filled from spProjectSelect and spProjectList rows. FillParams never sends
	/// them, so Insert and Update do not write them back.
	/// </summary>
	public class ProjectSelect : ProjectX
	{
		public int Order;
		public string Location	= "";
		public string Manager = "";
		public string Class = "";
		public string DefaultTimeType = "";
	}
}
