/*
 * Holds a read-only summary of an employee's latest compensation, defaulting to zero or an empty
 * string for any column not read.
 */
namespace WellaRia
{
    public class EmployeeLastCompensationRO
    {
        public decimal HourlyCompensation = 0;
        public decimal AnnualizedCompensation = 0;
        public string PayStep = "";
        public string PayGrade = "";
        public string JobTitle = "";
        public string EmploymentStatus = "";
        public string PositionStatus = "";
    }
}
