using System;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Employee profile subreport of skills, laid out from its data: one column per field of the rows.
	/// </summary>
	public class PersonXSkillReport : rptMatrix
	{
		public PersonXSkillReport()
		{
			LayoutOnStart("Skills");
		}
	}
}
