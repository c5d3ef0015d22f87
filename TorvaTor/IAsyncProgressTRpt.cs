/*
 * Extends the progress contract with an authorization flag, a Load step and the report, typed two
 * ways.
 */
using DataDynamics.ActiveReports;

namespace TorvaTor
{
	/// <summary>
	/// Summary description for IAsyncProgressTRpt.
	/// </summary>
	public interface IAsyncProgressTRpt : WelleFen.IAsyncProgress
	{
		bool Authorized
		{
			get;
		}
		
		void Load();
		
		WelleFen.IAsyncProgress Report
		{
			get;
		}
		ActiveReport Report2
		{
			get;
		}
	}
}
