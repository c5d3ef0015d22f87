using System;
using System.IO;
using System.Threading;

namespace InstantHR.Services
{
	/// <summary>
	/// InstantHRReminderEmail.exe: the Windows service that runs QuaroTo.ReminderEmailService at the run times of its
	/// settings file (ReminderEmailService.xml beside the program, or the path given as the first argument).
	/// </summary>
	public class ReminderEmailServiceHost : System.ServiceProcess.ServiceBase
	{
		QuaroTo.ReminderEmailService m_oEngine;
		Timer m_oTimer;

		public ReminderEmailServiceHost()
		{
			ServiceName = "InstantHRReminderEmail";
		}

		protected override void OnStart(string[] args)
		{
			m_oEngine = new QuaroTo.ReminderEmailService(ServiceName);
			m_oEngine.GetSettings(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReminderEmailService.xml"));
			m_oTimer = new Timer(RunEngine, null, m_oEngine.RunWhenServiceStarts ? 0 : (long)m_oEngine.GetMillisecondsUntilNextScheduledRun(), Timeout.Infinite);
		}

		void RunEngine(object state)
		{
			try
			{
				m_oEngine.EmailTasks();
				m_oEngine.SaveResult();
			}
			catch (Exception e)
			{
				m_oEngine.LogException(e);
			}
			m_oTimer.Change((long)m_oEngine.GetMillisecondsUntilNextScheduledRun(), Timeout.Infinite);
		}

		protected override void OnStop()
		{
			m_oTimer.Dispose();
		}

		static void Main()
		{
			System.ServiceProcess.ServiceBase.Run(new ReminderEmailServiceHost());
		}
	}
}
