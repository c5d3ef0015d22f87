/*
 * Holds a person's education record and turns its fields into stored procedure parameters. Insert
 * and Update pass this object on to PersonXEducations. The X subclass carries the EducationID key
 * so its Update needs no argument, and the Select subclass adds person fields for display.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	public class PersonXEducation
	{
		public int Years;
		public NullableDate Completed;
		public string Location;
		public string Degree;
		public string University;
		public decimal MajorGPA;
		public bool MajorGPAIsNull;
		public decimal GPA;
		public decimal Scale;
		public bool GPAIsNull;
		public string Comment;
		public bool Verified;
		
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@years", SqlDbType.Int).Value = Years;
			// Completed is a NullableDate here and is converted by its own ToDaysPast1900.
			parameters.Add("@completed_day_past_1900", SqlDbType.Int).Value = Completed.ToDaysPast1900();
			parameters.Add("@location", SqlDbType.VarChar, 50).Value = Location;
			parameters.Add("@degree", SqlDbType.VarChar, 50).Value = Degree;
			parameters.Add("@university", SqlDbType.VarChar, 50).Value = University;
			// Each IsNull flag decides whether DBNull or the number is sent, and the object cast
			// lets both branches of the conditional share one type. Scale has no such flag and is
			// always sent as a number.
			parameters.Add("@major_gpa", SqlDbType.Decimal, 5).Value = MajorGPAIsNull ? DBNull.Value : (object) MajorGPA;
			parameters.Add("@gpa", SqlDbType.Decimal, 5).Value = GPAIsNull ? DBNull.Value : (object) GPA;
			parameters.Add("@scale", SqlDbType.Decimal, 5).Value = Scale;
			parameters.Add("@comment", SqlDbType.VarChar, 50).Value = Comment;
			// Verified is a bool sent under a TinyInt parameter type.
			parameters.Add("@verified", SqlDbType.TinyInt).Value = Verified;
		}
		
		public int Insert(SqlConnection openConnection, int personID)
		{
			return PersonXEducations.Insert(openConnection, this, personID);
		}
		public int Insert(SqlTransaction transaction, int personID)
		{
			return PersonXEducations.Insert(transaction, this, personID);
		}
		public void Update(SqlConnection openConnection, int educationID)
		{
			PersonXEducations.Update(openConnection, this, educationID);
		}
		public void Update(SqlTransaction transaction, int educationID)
		{
			PersonXEducations.Update(transaction, this, educationID);
		}
	}
	
	public class PersonXEducationX : PersonXEducation
	{
		public int EducationID;
		
		public void Update(SqlConnection openConnection)
		{
			PersonXEducations.Update(openConnection, this);
		}
		public void Update(SqlTransaction transaction)
		{
			PersonXEducations.Update(transaction, this);
		}
	}
	
	public class PersonXEducationSelect : PersonXEducationX
	{
		public int PersonID;
		public string PersonListAs;
	}
}
