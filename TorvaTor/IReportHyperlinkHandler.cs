/*
 * Contract for answering a viewer hyperlink with an ActiveReport, plus tip text and report ID.
 */
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Viewer;

namespace TorvaTor
{
	/// <summary>
	/// Summary description for IReportHyperlinkHandler.
	/// </summary>
	public interface IReportHyperLinkHandler
	{
		ActiveReport OnHyperLink( HyperLinkEventArgs e);

		string Tip
		{
			get;
		}
		WellaRia.ReportEnum ReportID
		{
			get;
		}
	}
}
