/*
 * Plain data records: one describes an extra person column, and the other holds one value for it
 * along with its permission.
 */
using System;
using WelleFen;

namespace WellaRia
{
	public class SecondaryPersonColumn
	{
		public ReportTemplateFieldTypeEnum TypeID;
		public int FieldID;
		public string ColumnName;
		public Type Type;
	}

	public class SecondaryPersonValue
	{
		public ReportTemplateFieldTypeEnum TypeID;
		public int FieldID;
		public object Value;
		public ReadWriteCreateDeleteEnum Permission;
	}
}
