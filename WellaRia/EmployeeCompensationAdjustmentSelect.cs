/*
 * Extends a compensation adjustment with an optional CompensationID and an Adjustment string.
 */
using WelleFen;

namespace WellaRia
{	public class EmployeeCompensationAdjustmentSelect : EmployeeCompensationAdjustment
	{	public NullableInt						CompensationID;
		public string									Adjustment;
		public EmployeeCompensationAdjustmentSelect()
		{
		}
	}
}
