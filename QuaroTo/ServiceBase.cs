/*
 * Base for scheduled services. It holds shared settings, parses the common parts of an XML config,
 * and logs both to the Windows event log and to an in-memory result buffer. GetSettings loads the
 * file through LoadDocument and calls the virtual Parse, which subclasses override because the
 * base version returns false. It logs any warnings and throws when parsing fails. Run times are
 * stored as seconds after midnight, and GetMillisecondsUntilNextScheduledRun turns them into a
 * wait before the next run. Both constructors call the virtual Reset, so a subclass override runs
 * before the subclass constructor body.
 */
using System;

using System.IO;
using System.Xml;
using System.Text;
using System.Web.Mail;
using System.Data.SqlClient;
using System.Collections;
using System.Diagnostics;
using WelleFen;

namespace QuaroTo
{
	[Serializable]
	public class ServiceBase
	{
		/// <summary>
		/// Collects every logged message and exception text, read back through Result. Reset
		/// replaces it with an empty builder.
		/// </summary>
		protected StringBuilder m_oResult;
		protected string m_tServiceName;

		public bool Verbose;
		public bool Test;
		public string[] ConnectionStrings;
		/// <summary>
		/// Seconds after midnight, kept ascending by ParseRunTimes. The Reset defaults 32400, 43200
		/// and 57600 are 09:00, 12:00 and 16:00.
		/// </summary>
		public int[] RunTimes;
		public bool Enable;
		public bool RunWhenServiceStarts;

		/// <summary>
		/// Builds an ampersand-separated summary that includes each connection string as written in
		/// the config.
		/// </summary>
		public string GetSettingsText()
		{
			string t = "Verbose="+this.Verbose;
			foreach(string c in this.ConnectionStrings)
			{
				t += "&ConnectionString="+c;
			}
			t += "&Enable="+this.Enable+"&RunWhenServiceStarts="+this.RunWhenServiceStarts+"&RunTimesCount="+this.RunTimes.Length;
			return t;
		}

		public string Result
		{
			get
			{
				return this.m_oResult.ToString();
			}
		}

		public bool UseEventLog = true;

		/// <summary>
		/// Joins values with commas and writes NULL for null entries. For example, [1, null, "x"]
		/// gives "1,NULL,x".
		/// </summary>
		protected string EnumerateStrings(object[] values)
		{
			StringBuilder b = new StringBuilder();
			foreach(object o in values)
			{
				if(b.Length>0)
				{b.Append(",");}
				if(o==null)
					{b.Append("NULL");}
				else
					{b.Append(o.ToString());}
			}
			return b.ToString();
		}
 
		public ServiceBase(string serviceName) : base()
		{
			m_tServiceName = serviceName;
			Reset();
		}

		public ServiceBase() : base()
		{
			m_tServiceName = "unspecified";
			Reset();
		}

		public virtual void Reset()
		{
			this.RunTimes = new int[] {32400,43200,57600};
			this.Enable = false;
			this.Verbose = false;
			this.ConnectionStrings = new string[] {};
			this.m_oResult = new StringBuilder();
			this.RunWhenServiceStarts = true;
		}

		/// <summary>
		/// Unlike LogInformation, this ignores Verbose and always appends to the result. It writes
		/// to the event log with event id 1001 when UseEventLog is set.
		/// </summary>
		public void LogException(Exception e)
		{
			if(this.UseEventLog)
			{
				EventLog.WriteEntry(this.m_tServiceName,e.ToString(),EventLogEntryType.Error,1001);
			}
			this.m_oResult.Append(e.ToString());
			this.m_oResult.Append(System.Environment.NewLine);
		}

		public void LogInformation(string message)
		{
			LogInformation(message,EventLogEntryType.Information);
		}

		/// <summary>
		/// Does nothing when Verbose is false, whatever the entry type, so parse warnings from
		/// GetSettings are recorded only in verbose mode.
		/// </summary>
		public void LogInformation(string message,EventLogEntryType type)
		{
			if(!this.Verbose) {return;}
			if(this.UseEventLog)
			{
				EventLog.WriteEntry(this.m_tServiceName,message,type);
			}
			this.m_oResult.Append(message);
			this.m_oResult.Append(System.Environment.NewLine);
		}

		/// <summary>
		/// Takes the first run time later than now, which relies on the ascending order. For
		/// example, with [32400, 43200] at 13:00 no time remains today, so the result is tomorrow
		/// 09:00 (32400 + 86400 seconds from today). Any wait under 30 seconds is raised to 30000
		/// ms, and an exception gives one hour (3,600,000 ms).
		/// </summary>
		public double GetMillisecondsUntilNextScheduledRun()
		{
			try
			{
				DateTime t=DateTime.MaxValue;
				foreach(int seconds in this.RunTimes)
				{
					DateTime d = DateTime.Today.AddSeconds((double)seconds);
					if(DateTime.Now<d)
					{
						t=d;
						break;
					}
				}
				if(t == DateTime.MaxValue && this.RunTimes.Length>0) // No time today so specify the  first time tomorrow
				{
					t=DateTime.Today.AddSeconds((double)this.RunTimes[0] + 86400);
				}
				this.LogInformation("Next time calculated at "+t.ToShortDateString()+" "+t.ToShortTimeString());
				double dt = t.Subtract(DateTime.Now).TotalMilliseconds;
				if(dt<30000)
				{
					dt = 30000;	// Minimum of 30 seconds between runs
				}
				return dt;
			}
			catch(Exception ex)
			{
				this.LogException(ex);
				return 60*60*1000;
			}
			
		}

		/// <summary>
		/// The plural connectionStrings wrapper is checked first. When it is absent, a single
		/// connectionString node is read instead. Values whose attribute read fails are left out of
		/// the array.
		/// </summary>
		protected string[] ParseConnectionStrings(XmlNode config,StringBuilder parserErrors)
		{
			
			ArrayList d = new ArrayList();
			string t;
			XmlNode xmlCSpool;
			if(StringUtilities.GetNode(config,"connectionStrings",false,parserErrors,out xmlCSpool))
			{
				XmlNodeList xmlConnectionStrings = xmlCSpool.SelectNodes("connectionString");
				if(xmlConnectionStrings == null || xmlConnectionStrings.Count ==0)
				{parserErrors.Append("Found <connectionStrings> (with an s). Expected at least one child <connectionString> (no s). "+System.Environment.NewLine);}
				foreach(XmlNode cs in xmlConnectionStrings)
				{
					if(StringUtilities.GetAttributeValue(cs,"value",true,"",parserErrors,out t))
					{
						d.Add(t);
					}
				}
			}
			else
			{
				XmlNode xmlCS;
				if(StringUtilities.GetNode(config,"connectionString",true,parserErrors,out xmlCS))
				{
					if(StringUtilities.GetAttributeValue(xmlCS,"value",true,"",parserErrors,out t))
					{
						d.Add(t);
					}
				}
			}
			return (string[])d.ToArray(typeof(string));
		}

		/// <summary>
		/// Only the time of day is kept. For example, "14:30" gives 52200. With no runTime
		/// children, a single 0 (midnight) is used and a warning is added. An unparseable value
		/// adds an error and is skipped.
		/// </summary>
		protected int[] ParseRunTimes(XmlNode oSyncLDAPRunTimes,StringBuilder parseErrors,StringBuilder parseWarrnings)
		{
			ArrayList d = new ArrayList();
			StringUtilities.GetAttributeValue(oSyncLDAPRunTimes,"runWhenServiceStarts",false, true ,parseErrors, out this.RunWhenServiceStarts);
			XmlNodeList runTimes = oSyncLDAPRunTimes.SelectNodes("runTime"); // Prefer to have just the, attribute value.
			if(runTimes==null || runTimes.Count==0)
			{
				d.Add(0);
				parseWarrnings.Append("XML parsing warning. Expected at least one runTime\\value child in the "+oSyncLDAPRunTimes.Name+" node."+System.Environment.NewLine);
			}
			else
			{
				foreach(XmlNode oRunTime in runTimes)
				{
					string value;
					StringUtilities.GetAttributeValue(oRunTime,"value",true,"",parseErrors,out value);
					try
					{
						DateTime t = DateTime.Parse(value);
						int s = t.Hour*3600 + t.Minute*60 + t.Second;
						d.Add(s);
					}
					catch
					{
						parseErrors.Append("XML parsing error. Time could not be parsed from "+value+" in "+oRunTime.Name+"."+System.Environment.NewLine);
					}
				}
			}
			// The sort keeps the ascending order that the next-run search depends on.
			d.Sort();
			return (int[])d.ToArray(typeof(int));
		}

		public virtual bool Parse(XmlDocument document,StringBuilder parseErrors,StringBuilder parseWarnings)
		{
			return false;	// Base class has no specific settings to parse
		}

		/// <summary>
		/// Parsing errors become an ApplicationException. Warnings are logged as a Warning entry,
		/// subject to Verbose.
		/// </summary>
		public virtual void GetSettings(string tXMLPath)
		{
			XmlDocument doc = this.LoadDocument(tXMLPath);
			StringBuilder e = new StringBuilder();
			StringBuilder w = new StringBuilder();
			bool success = this.Parse(doc,e,w);
			if(w.Length>0)
			{
				this.LogInformation("Warning encountered while parsing file="+tXMLPath+System.Environment.NewLine+w.ToString(),EventLogEntryType.Warning);
			}
			if(!success)
			{
				throw new ApplicationException("Service could not start because of an invalid config file entry. File="+tXMLPath+System.Environment.NewLine+e.ToString());
			}
		}

		/// <summary>
		/// A missing file and an unparseable file both throw an ApplicationException that includes
		/// the path.
		/// </summary>
		public XmlDocument LoadDocument(string tXMLPath)
		{
			if(File.Exists(tXMLPath))
			{
				XmlDocument doc = new XmlDocument();
				try
				{
					doc.Load(tXMLPath);
					return doc;
				}
				catch
				{
					throw new ApplicationException("Config file is not a valid XML file. Double-click the file and open it in a browser like Internet Explorer or Firefox to find the problem. Path="+tXMLPath);
				}
			}
			else
			{
				throw new ApplicationException("Service could not start. "+tXMLPath+" not found.");
			}
		}

	}
}
