/*
 * Maps each help topic to an anchor in a local HTML help page and shows that page in a reused
 * Internet Explorer window; it also supplies fixed tip texts for the user interface. The
 * constructor reads an embedded XML resource into m_oLinkKeyedByTopic and refuses to finish unless
 * every value of HelpTopicEnum has an entry, so GetHelpURL can look topics up without checks.
 * ShowHelp builds the URL and starts the browser once, keeping it in m_oIE for later calls. It
 * then raises the browser window over the handle given through HMain.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using SHDocVw;
using System.Xml;
using System.IO;
using WelleFen;
using WellaRia;

namespace QuaroTo
{
	public class ApexHelp
	{
		/// <summary>
		/// Maps each topic to an anchor string. It is filled only by the constructor, and after
		/// that returns it holds a key for every defined HelpTopicEnum value.
		/// </summary>
		public Hashtable m_oLinkKeyedByTopic;

		/// <summary>
		/// Created on the first ShowHelp call and then reused, so repeated help requests navigate
		/// the same browser window.
		/// </summary>
		private InternetExplorer m_oIE;
		/// <summary>
		/// Owner window handle. The default IntPtr.Zero makes ShowHelp skip bringing the browser
		/// forward.
		/// </summary>
		private IntPtr m_gHMain;

		public IntPtr HMain {set{m_gHMain = value;}}

		public ApexHelp()
		{
			m_oLinkKeyedByTopic = new Hashtable();

			Assembly assembly = Assembly.GetExecutingAssembly();

			// Load HelpTopic.xml into helpTopicDoc

			Stream helpTopicStream = assembly.GetManifestResourceStream("QuaroTo.HelpTopics.xml");
			XmlDocument helpTopicDoc = new XmlDocument();
			helpTopicDoc.Load(helpTopicStream);
			helpTopicStream.Close();

			// Each child element's name must parse as a HelpTopicEnum name, and the element must
			// carry a link attribute. Enum.Parse throws on an unknown name, and a missing
			// attribute leaves item null so item.Value throws. A repeated element overwrites the
			// earlier link.
			foreach(XmlElement element in helpTopicDoc.DocumentElement.ChildNodes)
			{
				XmlNode item;
				item = element.Attributes.GetNamedItem("link");
				HelpTopicEnum topic = (HelpTopicEnum)Enum.Parse(typeof(HelpTopicEnum), element.Name);
				m_oLinkKeyedByTopic[topic] = item.Value;
			}

			// Check to see that enumeration and xml match

			string tFind = "";
			// Each missing topic is appended with a leading separator, so missing topics A and B
			// give ", A, B", and Substring(2) trims this to "A, B" for the message.
			foreach(object obj in Enum.GetValues(typeof(HelpTopicEnum)))
			{
				HelpTopicEnum iTopic = (HelpTopicEnum)obj;
				if(!m_oLinkKeyedByTopic.Contains(iTopic)) {tFind = tFind + ", " + iTopic;}
			}
			if(tFind.Length > 0) {throw new ApplicationException("HelpTopics.xml does not include " + tFind.Substring(2));}
		}

		/// <summary>
		/// Returns the full URL with its anchor and hands back the bare file path through path so
		/// the caller can check that the file exists. With StartupPath C:\App and an anchor of
		/// "Leave", path is C:\App\Help\help.htm and the URL ends in #Leave. An empty link
		/// attribute falls back to #TableOfContents.
		/// </summary>
		private string GetHelpURL(HelpTopicEnum topic, out string path)
		{
			string tURL;
			path = Path.Combine(Path.Combine(Application.StartupPath, "Help"), "help.htm");
			tURL = path;
			string anchor = (string)m_oLinkKeyedByTopic[topic];
			if(anchor.Length == 0)
				tURL = tURL + "#TableOfContents";
			else 
				tURL = tURL + "#" + anchor;
			return tURL;
		}

		public void ShowHelp(HelpTopicEnum topic)
		{
			string tPath;
			object o = null;
			object gURL = GetHelpURL(topic, out tPath);
			// Any failure creating the browser COM object is rewrapped with a user-facing message,
			// and the original is kept as the inner exception.
			if(m_oIE == null)
			{
				try 
				{
					m_oIE = new InternetExplorerClass();
				} 
				catch(Exception z)
				{
					throw new ApplicationException(
						"An error occurred while opening Internet Explorer to display the help documentation. Anti-spyware may have blocked the request or Internet Explorer may not be registered correctly.", z);
				}
			}
			// This check comes after the browser exists, so a missing help file still leaves the
			// created instance in m_oIE for the next call.
			if(!File.Exists(tPath))
			{
				throw new ApplicationException("The help files have been deleted from " + tPath + ".");
			}
			// If navigating the held instance throws, a fresh instance replaces it and navigation
			// is retried once. A failure on the retry propagates to the caller.
			try {m_oIE.Navigate((string)gURL, ref o, ref o, ref o, ref o);} 
			catch {m_oIE = new InternetExplorerClass(); m_oIE.Navigate((string)gURL, ref o, ref o, ref o, ref o);}
			m_oIE.Visible = true;
			if(m_gHMain != IntPtr.Zero) {WindowUtilities.BringWindowToFront(m_gHMain, (IntPtr)m_oIE.HWND);}
		}

		/// <summary>
		/// The Tip properties are static and return fixed strings, so they can be read without an
		/// ApexHelp instance.
		/// </summary>
		public static string TipPayGrade {get 
											{
												return "Organizations use pay grades and pay steps to standardize pay structure. Each pay grade is associated with one or more positions and has several pay steps. For example, consider a pay grade named GS1 that is associated with all clerical staff and starts at $20,000 with a step increment of $500. An employee who is in a GS1 pay grade and has achieved a pay step of 4 (GS1-4) would earn $21,500 ($20,000 + $500 x 3). Note that each position is assigned a pay grade, and an employee's pay grade is determined by his position. Also note that one pay grade may be assigned to many positions. To see examples of different pay grade setups close this tip and click HELP.";
											}}
		public static string TipEffectiveDate {get 
											{
												return "An effective date of 6/1 would prevent the system from automatically crediting leave before 6/1. For seniority-based accrual, the accrual rate is always based on the employee’s \"Seniority Begins\" field, never on the effective date of his leave plan. When you first enter existing employees, you typically enter a starting balance (as of 5/31 for example), and then you set the effective date to the next day (6/1). To learn more about how to use effective dates close this tip and click HELP.";
											}}
		public static string TipFilterSave {get 
											{
												return "Whenever you run a report that uses an advanced filter, you can now load this filter. To list and edit filters, click Report > Filters on the main menu.";
											}}
		public static string TipFTE {get 
											{
												return "FTE stands for \"Full Time Equivalency\". FTE=1.000 for full time employees. FTE=0.500 for employees who work exactly half time. FTE=0.200 for employees who work 1 day per 5 day work week. FTE=0.875 for employees who work 35 hours per 40 hour work week.";
											}}
		public static string TipOrgClass {get 
											{
												return "Org class is short for organizational classification. In this software, the primary org class is always \"Department\". By default, the secondary org class is \"Division\". You can change \"Division\" to \"Subdepart\" or \"Silo\" or whatever term your organization uses to group and classify employees. Once you change the secondary org class, all reports, labels, and menu items will reflect your change.";
											}}
		public static string TipPayrollDelay {get 
											{
												return "A \"Payroll Delay\" affects the Timecard Summary report. Normally, a Timecard summary from 1/1 to 1/14 would include time dated 1/1 to 1/14. With a payroll delay of 7 days, that report would include time dated 12/26 to 1/7 (a delay of 7 days).";
											}}
		public static string TipAvailableVsAccumulated {get 
													{
														return "Available leave accounts for future scheduled leave. Accumulated leave does not. For example, today Tom accumulated 12 hours of unused vacation. Because he scheduled 4 hours for next week, only 8 hours are available. Today Tom accumulated 12 hours but only 8 hours are available.";
													}}
		public static string TipNoLeaveSummary {get 
													{
														return "The software subtracts used leave from earned leave and gives an \"Available Leave\" total for banked types like vacation and FMLA. Typically, unpaid leave is not banked.";
													}}
		public static string TipFLSAExempt {get 
												{
													return "FLSA stands for the Federal Labor Standards Act, and among other things, it dictates overtime pay for individuals who work more than 40 hours in a week. Generally, salaried employees and contractors are exempt from FLSA. But, of course the legal criteria that must be met to exempt an individual are complicated and open to interpretation. To be safe you should consult a lawyer who specializes in labor law before exempting anyone.";
												}}
		
		public static string TipSupportExpired {get 
											{
												return "You can no longer receive automatic database updates because your support agreement expired. To renew your agreement, e-mail orders@hrvendor.example or call (555) 010-0100.";
											}}
	}
}
