/*
 * Holds one employee compensation record as public fields and writes it to SQL Server through
 * EmployeeCompensations, over either an open connection or a transaction. Insert passes the object
 * with an employee ID and returns that call's int result, while Update passes it with a
 * compensation ID. FillParameters turns the fields into stored-procedure parameters, adding the
 * two event IDs only for server versions of 97 or higher. EmployeeCompensationX carries its own
 * CompensationID so Update needs no separate key, and EmployeeCompensationSelect and
 * EmployeeGrossPay extend it with display values such as names, titles, statuses and pay figures.
 */
namespace WellaRia
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using WelleFen;

    public class EmployeeCompensation
    {
        public int PeriodID;
        /// <summary>
        /// Stop starts as NullableDate.Null and StopEventID as NullableInt.Null, so a new record
        /// begins with no stop date and no stop event.
        /// </summary>
        public NullableDate Stop = NullableDate.Null;
        public DateTime Start;
        public string Note = "";
        public decimal BasePay;
        public string OtherCompensation = "";
        public int PositionID;
        public int EmploymentStatusID;
        public int PayStepID;
        public bool Budgeted;
        public int StartEventID;
        public NullableInt StopEventID = NullableInt.Null;

        /// <summary>
        /// Dates are sent as day counts past 1900: Start through the static NullableDate converter
        /// and Stop through its own ToDaysPast1900, since Stop may be null. With serverVersion 96
        /// ten parameters are added; with 97 or more, twelve.
        /// </summary>
        internal void FillParameters(int serverVersion, SqlParameterCollection parameters)
        {
            parameters.Add("@employment_status_id", System.Data.SqlDbType.Int).Value = EmploymentStatusID;
            parameters.Add("@period_id", System.Data.SqlDbType.Int).Value = PeriodID;
            parameters.Add("@budgeted", System.Data.SqlDbType.Bit).Value = Budgeted;
            parameters.Add("@start_day_past_1900", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Start);
            parameters.Add("@stop_day_past_1900", System.Data.SqlDbType.Int).Value = Stop.ToDaysPast1900();
            parameters.Add("@note", System.Data.SqlDbType.VarChar, 4000).Value = Note;
            SqlParameter output_parameter = parameters.Add("@base_pay", System.Data.SqlDbType.Money);
            output_parameter.Value = BasePay;
            parameters.Add("@other_compensation", System.Data.SqlDbType.VarChar, 4000).Value = OtherCompensation;
            parameters.Add("@position_id", System.Data.SqlDbType.Int).Value = PositionID;
            parameters.Add("@step_id", System.Data.SqlDbType.Int).Value = PayStepID;

            if ( serverVersion >= 97 )
            {
                parameters.Add("@start_event_id", System.Data.SqlDbType.Int).Value = StartEventID;
                parameters.Add("@stop_event_id", System.Data.SqlDbType.Int).Value = StopEventID.Value;
            }
        }

        public int Insert(SqlConnection openConnection, int employeeID)
        {
            return ( EmployeeCompensations.Insert(openConnection, this, employeeID) );
        }

        public int Insert(SqlTransaction transaction, int employeeID)
        {
            return ( EmployeeCompensations.Insert(transaction, this, employeeID) );
        }

        public void Update(SqlConnection openConnection, int compensationID)
        {
            EmployeeCompensations.Update(openConnection, this, compensationID);
        }

        public void Update(SqlTransaction transaction, int compensationID)
        {
            EmployeeCompensations.Update(transaction, this, compensationID);
        }
    }

    /// <summary>
    /// Keeps CompensationID on the object so the parameterless Update overloads can hand the whole
    /// object to EmployeeCompensations.Update, unlike the base overloads, which take the ID as an
    /// argument.
    /// </summary>
    public class EmployeeCompensationX : EmployeeCompensation
    {
        public int CompensationID;

        public void Update(SqlConnection openConnection)
        {
            EmployeeCompensations.Update(openConnection, this);
        }

        public void Update(SqlTransaction transaction)
        {
            EmployeeCompensations.Update(transaction, this);
        }
    }

    /// <summary>
    /// FillParameters does not send any of these fields; they carry extra values such as names, job
    /// title, status strings and pay rates.
    /// </summary>
    public class EmployeeCompensationSelect : EmployeeCompensationX
    {
        public int EmployeeID;
        public string Period;
        public decimal AnnualizedPay;
        public decimal HourlyPay;
        public string Employee;
        public string EmployeeFullName;
        public string JobTitle;
        public bool FLSAExempt;
        public string PositionStatus;
        public string EmploymentStatus;
        public string FLSAStatus;
        public string StartEvent = "";
        public string StopEvent = "";
    }

    public class EmployeeGrossPay : EmployeeCompensationSelect
    {
        public decimal GrossPay;
    }
}
