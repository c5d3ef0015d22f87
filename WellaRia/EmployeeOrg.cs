/*
 * Holds an employee's organisational placement, copies it onto another instance and binds it as
 * stored-procedure parameters. The user field and sync ID parameters are added only for newer
 * server versions. Update passes the object and the employee ID to Employees.Update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	[Serializable]
	public class EmployeeOrg
	{
		public NullableInt		ManagerID=NullableInt.Null;
		public int				ShiftID;
		public int				DivisionID;
		public int				LocationID;
		public int				DepartmentID;
		public bool				ActiveEmployee;
		public DateTime 		SeniorityBegins;
		public string			EmployeeNumber;
		public NullableInt		UserField1=NullableInt.Null;
		public string			SyncID=null;

		public void CopyTo(EmployeeOrg o)
		{
			o.ShiftID=this.ShiftID;
			o.DivisionID=this.DivisionID;
			o.LocationID=this.LocationID;
			o.ActiveEmployee=this.ActiveEmployee;
			o.SeniorityBegins=this.SeniorityBegins;
			o.EmployeeNumber=this.EmployeeNumber;
			o.ManagerID=this.ManagerID;
			o.UserField1=this.UserField1;

			// A null SyncID here leaves the target's ID alone, unless the target has none, in
			// which case it becomes "".
			if(this.SyncID != null)
				o.SyncID=this.SyncID;
			else if(o.SyncID==null)
				o.SyncID="";

			// Normalises the target so it ends with no null ManagerID, UserField1 or
			// EmployeeNumber. For example, a null EmployeeNumber copied in becomes "".
			if(o.ManagerID==null)
				o.ManagerID=NullableInt.Null;
			if(o.UserField1==null)
				o.UserField1=NullableInt.Null;
			if(o.EmployeeNumber==null)
				o.EmployeeNumber="";
		}
		internal void FillParameters(int version, SqlParameterCollection parameters)
		{
			parameters.Add("@manager_id",SqlDbType.Int).Value=ManagerID.Value;
			parameters.Add("@shift_id",SqlDbType.Int).Value=ShiftID;
			parameters.Add("@location_id",SqlDbType.Int).Value=LocationID;
			parameters.Add("@division_id",SqlDbType.Int).Value=DivisionID;
			parameters.Add("@department_id",SqlDbType.Int).Value=DepartmentID;
			parameters.Add("@active_employee",SqlDbType.Bit).Value=ActiveEmployee;
			parameters.Add("@seniority_begins",SqlDbType.Int).Value=
												NullableDate.ConvertDateTimeToDaysPast1900(
													SeniorityBegins);
			parameters.Add("@employee_number",SqlDbType.NVarChar,50).Value=EmployeeNumber;

			// The user field pair is sent only from version 148, with @user_field1_defined set to
			// true alongside it.
			if(version >= 148)
			{
				parameters.Add("@user_field1",SqlDbType.Int).Value=UserField1.Value;
				parameters.Add("@user_field1_defined",SqlDbType.Bit).Value=true;
			}
			// A null SyncID leaves @sync_id out of the command entirely rather than sending NULL.
			if(version >= 221 && SyncID != null)
			{
				parameters.Add("@sync_id",SqlDbType.NVarChar,50).Value=SyncID;
			}
		}
		public void Update(SqlTransaction transaction,int employeeID)
		{
			Employees.Update(transaction,this,employeeID);
		}
	}
}
