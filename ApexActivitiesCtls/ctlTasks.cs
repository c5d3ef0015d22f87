using WelleFen;
using WellaRia;

namespace ApexActivitiesCtls
{
	/// <summary>
	/// The task list of one person's window: ctlTasksX keeping the filter and title it was
	/// given, so Requery reloads the same tasks.
	/// </summary>
	public class ctlTasks : ApexActivitiesCtls.ctlTasksX
	{
		private TaskFilter m_oTaskFilter;
		private string m_tTitle;

		public void Init(QuaroTo.Global global, TaskColumnEnum columns, TaskFilter filter, string title)
		{
			Init(global, columns);
			m_oTaskFilter = filter;
			m_tTitle = title;
		}

		public override void Requery()
		{
			if (m_oTaskFilter == null)
				base.Requery();
			else
				Requery(m_oTaskFilter, m_tTitle);
		}
	}
}
