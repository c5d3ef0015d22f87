using System;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	// Business Object - An object which holds information related to real world entity(s).
	// EmployeePosition - Used for select, insert and update operations.
	public class EmployeePosition
	{
		public int PositionID;
		public DateTime Start;
		public WelleFen.NullableDate Stop;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@position_id", SqlDbType.Int).Value = PositionID;
			// Dates are stored as a day count past 1900 and not as SQL dates, so both columns use
			// the same conversion.
			parameters.Add("@start_day_past_1900", SqlDbType.Int).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900(Start);
			// Stop is nullable; an open-ended position is sent through ToDaysPast1900 on the empty
			// date.
			parameters.Add("@stop_day_past_1900", SqlDbType.Int).Value = Stop.ToDaysPast1900();
		}

		public int Insert(SqlConnection openConnection, int employeeID)
		{
			return EmployeePositions.Insert(openConnection, this, employeeID);
		}

		public int Insert(SqlTransaction transaction, int employeeID)
		{
			return EmployeePositions.Insert(transaction, this, employeeID);
		}

		/// <summary>
		/// itemID is the position row's own key, unlike Insert, which takes the employee's ID.
		/// </summary>
		public void Update(SqlConnection openConnection, int itemID)
		{
			EmployeePositions.Update(openConnection, this, itemID);
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			EmployeePositions.Update(transaction, this, itemID);
		}
	}

	// Business Object Extended From the Base Business Object
	// EmployeePositionX - Usually adds the primary key associated with the business object.
	public class EmployeePositionX : EmployeePosition
	{
		/// <summary>
		/// ItemID is the primary key of the position row and is used by the parameterless Update
		/// overloads.
		/// </summary>
		public int ItemID;

		public void Update(SqlConnection openConnection)
		{
			EmployeePositions.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			EmployeePositions.Update(transaction, this);
		}
	}
}
