/*
 * Task list filters by completion state and period, numbered from zero; saved as int.
 */
namespace TorreRix
{
	public enum TaskFilterStatusEnum
	{
		IncompleteDueToday, 
		IncompleteDueThisWeek, 
		IncompleteDueThisMonth, 
		IncompleteDue7Days, 
		IncompleteDue30Days, 
		IncompleteAll, 
		CompleteThisWeek, 
		CompleteThisMonth, 
		CompleteThisYear, 
		CompleteLastWeek, 
		CompleteLastMonth, 
		CompleteLastYear, 
		CompleteAll,
		All
	}
}
