using System;

namespace PrisaTia
{
	/// <summary>
	/// A text column for a phone extension: short, and limited to the length an extension takes.
	/// </summary>
	public class DataGridPhoneExtColumnStyle : DataGridTextBoxColumnStyle
	{
		public DataGridPhoneExtColumnStyle(string mappingNameAndHeaderText)
			: base(mappingNameAndHeaderText)
		{
			this.MaxLength = 10;
			SetShortWidth();
		}
	}
}
