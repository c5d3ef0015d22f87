/*
 * Holds the settings of a reminder e-mail service, read from an XML document. A config node
 * supplies connection strings, and a sendEmails node inside it supplies the SMTP server, verbose
 * and enable flags, a test recipient address and the run times. Results are reported through the
 * error and warning builders.
 */
using System;
using System.Xml;
using System.Text;
using System.DirectoryServices;
using WellaRia;
using WelleFen;

namespace QuaroTo
{
	[Serializable()]
	public class ReminderEmailServiceSettings : ServiceBase
	{
		public string SMTPServer;
		public string TestRouteAllEmailsToRecipient;

		/// <summary>
		/// The parameterless constructor passes the service name "unspecified" to the base class.
		/// </summary>
		public ReminderEmailServiceSettings() : base("unspecified")
        {
        }
        public ReminderEmailServiceSettings(string serviceName) : base(serviceName)
        {
        }

        /// <summary>
        /// Blanks both string fields, then lets the base class reset its own settings.
        /// </summary>
        public override void Reset()
        {
			this.SMTPServer = "";
			this.TestRouteAllEmailsToRecipient = "";
			base.Reset ();
		}

        /// <summary>
        /// Within sendEmails, smtpServer falls back to an empty string, verbose to false, enable to
        /// true and the test recipient to empty; runTimes is read only when sendEmails exists.
        /// </summary>
        public override bool Parse(XmlDocument document, StringBuilder parseErrors, StringBuilder parseWarnings)
        {
			XmlNode config;
			if (StringUtilities.GetNode(document, "config", true, parseErrors, out config))
			{
                this.ConnectionStrings = this.ParseConnectionStrings(config, parseErrors);
                XmlNode sendEmails;
				if (StringUtilities.GetNode(config, "sendEmails", false, parseErrors, out sendEmails))
				{
					StringUtilities.GetAttributeValue(sendEmails, "smtpServer", true, "", parseErrors, out this.SMTPServer);
					StringUtilities.GetAttributeValue(sendEmails, "verbose", false, false, parseErrors, out this.Verbose);
					StringUtilities.GetAttributeValue(sendEmails, "enable", false, true, parseErrors, out this.Enable);
					StringUtilities.GetAttributeValue(sendEmails, "testRouteAllEmailsToRecipient", false, "", parseErrors, out this.TestRouteAllEmailsToRecipient);
					XmlNode runTimes;
					if (StringUtilities.GetNode(sendEmails, "runTimes", true, parseErrors, out runTimes))
					{
						this.RunTimes = ParseRunTimes(runTimes, parseErrors, parseWarnings);
					}
				}
			}
			// The logged details are key=value pairs joined by "&", followed by the base settings
			// text.
			if (this.Verbose)
			{
				string details = "SMTPServer=" + SMTPServer + "&TestRouteAllEmailsToRecipient=" + this.TestRouteAllEmailsToRecipient + "&" + this.GetSettingsText();
				this.LogInformation(details);
			}
			// The result reflects the whole builder, so errors already in parseErrors when Parse
			// is called also make it return false.
			return (parseErrors.Length == 0);
		}
	}
}
