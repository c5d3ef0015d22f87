/*
 * Holds one injury report and writes it to the database. Insert and Update each wrap a
 * stored-procedure command built from a connection or a transaction, and both share
 * FillParameters, so both send the same field set. Insert adds an output ID that the procedure
 * fills, while Update passes the target ID as input. InjuryX adds the record ID, and InjurySelect
 * adds display text that no write method sends.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{	
	public class Injury
	{
		/// <summary>
		/// Both booleans are views over bits of Flags. The getter masks the bit, and the setter
		/// passes the current flags, the bit and the new state to MathUtilities.SetFlag, then
		/// stores the result, so Flags holds the only state.
		/// </summary>
		public bool HospitalizedOvernight{get{return (this.Flags&InjuryFlagEnum.HospitalizedOvernight)>0;}set{this.Flags=(InjuryFlagEnum)MathUtilities.SetFlag((int)this.Flags,(int)InjuryFlagEnum.HospitalizedOvernight, value);}}
		public bool EmergencyRoom{get{return (this.Flags&InjuryFlagEnum.EmergencyRoom)>0;}set{this.Flags=(InjuryFlagEnum)MathUtilities.SetFlag((int)this.Flags,(int)InjuryFlagEnum.EmergencyRoom, value);}}
		/// <summary>
		/// Nullable fields start as Null. FillParameters still adds a parameter for each of them,
		/// using its converted or Value form.
		/// </summary>
		public NullableDate TargetModifiedDutyRTW=NullableDate.Null;
		public NullableDate ModifiedDutyRTW=NullableDate.Null;
		public NullableDate TargetFullDutyRTW=NullableDate.Null;
		public NullableDate FullDutyRTW=NullableDate.Null;
		public string HealthCareProvider="";
		public decimal TTDPerWeek;
		public NullableDate DOD=NullableDate.Null;
		public string PlaceOfInjury="";
		public string PlaceOfInjuryNarrative="";
		public string HarmfulObject="";
		public string HarmfulObjectNarrative="";
		public string DescriptionOfInjury="";
		public string DescriptionOfInjuryNarrative="";
		public string PreinjuryActivity="";
		public string PreinjuryActivityNarrative="";
		public NullableDate EmployeeBeganWork=NullableDate.Null;
		/// <summary>
		/// DOI and Completed are set when the object is constructed, so a new report defaults to
		/// today's date and the current time unless they are overwritten.
		/// </summary>
		public DateTime DOI=DateTime.Today;
		public NullableInt ResultID=NullableInt.Null;
		public NullableInt MedicalFacilityID=NullableInt.Null;
		public NullableInt CreatorPositionID=NullableInt.Null;
		public NullableInt PositionID=NullableInt.Null;
		public InjuryFlagEnum Flags;
		public NullableInt ShiftID=NullableInt.Null;
		public NullableInt ManagerID=NullableInt.Null;
		public NullableInt DivisionID=NullableInt.Null;
		public NullableInt LocationID=NullableInt.Null;
		public NullableInt DepartmentID=NullableInt.Null;
		public int TypeID;
		public int InjuredEmployeeID;
		public int CreatorEmployeeID;
		public DateTime Completed=DateTime.Now;
		public int DaysOffWork;
		public int DaysModifiedDuty;
		
		/// <summary>
		/// Returns the new record's ID taken from the procedure's output parameter. The transaction
		/// overload lets the insert join the caller's other work.
		/// </summary>
		public int Insert(SqlConnection openConnection)
		{
			return MyInsert(Data.CreateSqlCommand("spEmployeeInjuryInsert",openConnection));
		}
		public int Insert(SqlTransaction transaction)
		{
			return MyInsert(Data.CreateSqlCommand("spEmployeeInjuryInsert",transaction));
		}
		private int MyInsert(SqlCommand command)
		{
			SqlParameterCollection parameters=command.Parameters;
			// The input fields are added first and the output slot after them. SqlClient matches
			// parameters by name, so the order of the Add calls does not matter.
			FillParameters(parameters);
			SqlParameter idParameter=parameters.Add("@injury_id",SqlDbType.Int);
			idParameter.Direction=ParameterDirection.Output;
			command.ExecuteNonQuery();
			// The output value can only be read after ExecuteNonQuery returns. The cast expects
			// the procedure to have set it to an integer.
			return (int)idParameter.Value;
		}
		public void Update(SqlConnection openConnection,int injuryID)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeInjuryUpdate",openConnection),injuryID);
		}
		public void Update(SqlTransaction transaction,int injuryID)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeInjuryUpdate",transaction),injuryID);
		}
		private void MyUpdate(SqlCommand command,int injuryID)
		{
			SqlParameterCollection parameters=command.Parameters;
			FillParameters(parameters);
			// Here the ID parameter is an input that names the row to overwrite with this object's
			// fields.
			parameters.Add("@injury_id",SqlDbType.Int).Value=injuryID;
			command.ExecuteNonQuery();
		}
		/// <summary>
		/// Every writable field is sent on every insert and update. A field added to Injury reaches
		/// the database only once it is also added here.
		/// </summary>
		private void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@completed",SqlDbType.DateTime).Value=this.Completed;
			parameters.Add("@position_id",SqlDbType.Int).Value=this.PositionID.Value;
			parameters.Add("@creator_position_id",SqlDbType.Int).Value=this.CreatorPositionID.Value;
			parameters.Add("@creator_employee_id",SqlDbType.Int).Value=this.CreatorEmployeeID;
			// Date-only fields go as integer day counts from ToDaysPast1900, while Completed,
			// EmployeeBeganWork and DOI are sent as DateTime.
			parameters.Add("@modified_duty_rtw_day_past_1900",SqlDbType.Int).Value=this.ModifiedDutyRTW.ToDaysPast1900();
			parameters.Add("@target_modified_duty_rtw_day_past_1900",SqlDbType.Int).Value=this.TargetModifiedDutyRTW.ToDaysPast1900();
			parameters.Add("@target_full_duty_rtw_day_past_1900",SqlDbType.Int).Value=this.TargetFullDutyRTW.ToDaysPast1900();
			parameters.Add("@full_duty_rtw_day_past_1900",SqlDbType.Int).Value=this.FullDutyRTW.ToDaysPast1900();
			// The Size on each VarChar parameter caps the text sent: 50 characters for short
			// fields and 400 for narratives.
			parameters.Add("@healthcare_provider",SqlDbType.VarChar,50).Value=this.HealthCareProvider;
			parameters.Add("@dod_day_past_1900",SqlDbType.Int).Value=this.DOD.ToDaysPast1900();
			parameters.Add("@place_of_injury",SqlDbType.VarChar,50).Value=this.PlaceOfInjury;
			parameters.Add("@harmful_object",SqlDbType.VarChar,50).Value=this.HarmfulObject;
			parameters.Add("@description_of_injury",SqlDbType.VarChar,50).Value=this.DescriptionOfInjury;
			parameters.Add("@preinjury_activity",SqlDbType.VarChar,50).Value=this.PreinjuryActivity;
			parameters.Add("@place_of_injury_narrative",SqlDbType.VarChar,400).Value=this.PlaceOfInjuryNarrative;
			parameters.Add("@harmful_object_narrative",SqlDbType.VarChar,400).Value=this.HarmfulObjectNarrative;
			parameters.Add("@description_of_injury_narrative",SqlDbType.VarChar,400).Value=this.DescriptionOfInjuryNarrative;
			parameters.Add("@preinjury_activity_narrative",SqlDbType.VarChar,400).Value=this.PreinjuryActivityNarrative;
			parameters.Add("@employee_began_work",SqlDbType.DateTime).Value=this.EmployeeBeganWork.Value;
			parameters.Add("@doi",SqlDbType.DateTime).Value=this.DOI;
			parameters.Add("@result_id",SqlDbType.Int).Value=this.ResultID.Value;
			parameters.Add("@type_id",SqlDbType.Int).Value=this.TypeID;
			parameters.Add("@injured_employee_id",SqlDbType.Int).Value=this.InjuredEmployeeID;
			parameters.Add("@medical_facility_id",SqlDbType.Int).Value=this.MedicalFacilityID.Value;
			// All flag bits travel together as one integer.
			parameters.Add("@flags",SqlDbType.Int).Value=(int)this.Flags;
			parameters.Add("@days_off",SqlDbType.Int).Value=this.DaysOffWork;
			parameters.Add("@days_modified",SqlDbType.Int).Value=this.DaysModifiedDuty;
			// Money is SQL Server's fixed-point currency type, which fits the decimal field.
			parameters.Add("@ttd",SqlDbType.Money).Value=this.TTDPerWeek;
			parameters.Add("@department_id",SqlDbType.Int).Value=this.DepartmentID.Value;
			parameters.Add("@division_id",SqlDbType.Int).Value=this.DivisionID.Value;
			parameters.Add("@shift_id",SqlDbType.Int).Value=this.ShiftID.Value;
			parameters.Add("@location_id",SqlDbType.Int).Value=this.LocationID.Value;
			parameters.Add("@manager_id",SqlDbType.Int).Value=this.ManagerID.Value;
		}
	}
	public class InjuryX:Injury
	{
		/// <summary>
		/// Carries the database ID that Insert returns and that Update takes as an argument.
		/// </summary>
		public int InjuryID;
	}
	public class InjurySelect:InjuryX
	{
		/// <summary>
		/// Adds joined display values such as names, addresses, phone numbers and dates to the base
		/// fields. FillParameters sends none of them.
		/// </summary>
		public string LastUpdatedBy;
		public string CreatorInitials="";
		public string Position="";
		public DateTime LastUpdated;
		public string Shift="";
		public string Manager="";
		public string Location="";
		public string Division="";
		public string Department="";
		public string CreatorPosition="";
		public string InjuredEmployee="";
		public string Type="";
		public string Result="";
		public string MedicalFacility="";
		public string MedicalFacilityAddress="";
		public string MedicalFacilityAddress2="";
		public string MedicalFacilityCity="";
		public string MedicalFacilityState="";
		public string MedicalFacilityZIP="";
		public string InjuredEmployeeAddress="";
		public string InjuredEmployeeAddress2="";
		public string InjuredEmployeeAddressCity="";
		public string InjuredEmployeeAddressState="";
		public string InjuredEmployeeAddressZIP="";
		public DateTime Created;
		public string CreatorExtendedWorkPhone="";
		public DateTime SeniorityBegins;
		public string MedicalFacilityPhone="";
		public string MedicalFacilityHours="";
	}
}
