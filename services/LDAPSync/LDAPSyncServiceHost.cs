using System;
using System.IO;
using System.Threading;

namespace InstantHR.Services
{
	/// <summary>
	/// InstantHRLDAPSync.exe: the Windows service that runs QuaroTo.LDAPSyncService at the run times of its
	/// settings file (LDAPSyncService.xml beside the program, or the path given as the first argument).
	/// </summary>
	public class LDAPSyncServiceHost : System.ServiceProcess.ServiceBase
	{
		QuaroTo.LDAPSyncService m_oEngine;
		Timer m_oTimer;

		public LDAPSyncServiceHost()
		{
			ServiceName = "InstantHRLDAPSync";
		}

		protected override void OnStart(string[] args)
		{
			m_oEngine = new QuaroTo.LDAPSyncService(ServiceName);
			m_oEngine.GetSettings(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LDAPSyncService.xml"));
			m_oTimer = new Timer(RunEngine, null, m_oEngine.RunWhenServiceStarts ? 0 : (long)m_oEngine.GetMillisecondsUntilNextScheduledRun(), Timeout.Infinite);
		}

		void RunEngine(object state)
		{
			try
			{
				m_oEngine.SyncLDAP();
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
			System.ServiceProcess.ServiceBase.Run(new LDAPSyncServiceHost());
		}
	}
}
