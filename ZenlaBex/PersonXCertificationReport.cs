using System;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Employee profile subreport of certifications, laid out from its data: one column per field of the rows.
	/// </summary>
	public class PersonXCertificationReport : rptMatrix
	{
		public PersonXCertificationReport()
		{
			LayoutOnStart("Certifications");
		}
	}
}
