/*
 * Extends a course credit with display text for its credit type and course, and exposes it as a
 * list item keyed by ItemID whose text is the abbreviated credit type.
 */
using System;
using System.Data.SqlClient;

namespace WellaRia
{
	public class CourseCreditSelect : CourseCreditX, WelleFen.IListItem
	{
		public string AbbreviatedCreditType;
		public string CreditType;
		public string Course;
		public string AbbreviatedCourse;
		public int CourseID;
		public int CourseFlags;
		public CourseCreditFlagEnum Flags;

		#region IListItem
		int WelleFen.IListItem.Key { get { return ItemID; } }
		string WelleFen.IListItem.Text 
		{ 
			get 
			{ 
				return AbbreviatedCreditType; 
			} 
			set 
			{ 
				AbbreviatedCreditType = value; 
			} 
		}
		#endregion
	}
}
