// Stand-in for the aspNetEmail component: the message is sent through System.Net.Mail to the SMTP
// server named in Server.
using System;
using System.Net.Mail;

namespace aspNetEmail
{
	public enum MailFormat
	{
		Text,
		Html
	}

	public enum MailPriority
	{
		Normal
	}

	public class HtmlUtility
	{
		/// <summary>Makes a message whose body is the given HTML page.</summary>
		public EmailMessage ToEmailMessage(string html)
		{
			EmailMessage message = new EmailMessage();
			message.Body = html;
			message.BodyFormat = MailFormat.Html;
			return message;
		}
	}

	public class EmailMessage
	{
		public string Server = "";
		public MailFormat BodyFormat;
		public string FromAddress = "";
		public string Subject = "";
		public MailPriority Priority;
		public bool ValidateAddress = true;
		public string To = "";
		public string Cc = "";
		public string Body = "";

		/// <summary>Sends the message; a failure is thrown.</summary>
		public void Send()
		{
			using (MailMessage m = new MailMessage())
			{
				m.From = new MailAddress(FromAddress);
				m.To.Add(To.Replace(';', ','));
				if (Cc.Trim().Length > 0) {m.CC.Add(Cc.Replace(';', ','));}
				m.Subject = Subject;
				m.Body = Body;
				m.IsBodyHtml = BodyFormat == MailFormat.Html;
				m.Priority = System.Net.Mail.MailPriority.Normal;
				using (SmtpClient client = new SmtpClient(Server))
				{
					client.Send(m);
				}
			}
		}
	}
}
