using System;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Employee profile subreport of licenses, laid out from its data: one column per field of the rows.
	/// </summary>
	public class PersonXLicenseReport : rptMatrix
	{
		public PersonXLicenseReport()
		{
			LayoutOnStart("Licenses");
		}
	}
}
