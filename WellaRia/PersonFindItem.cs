/*
 * Holds one person search result. DOBIsNull tells whether DOB holds a real date, because a
 * DateTime cannot be null.
 */
using System;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class PersonFindItem
	{
		public int PersonID;
		public string ListAs;
		public string SSN;
		public DateTime DOB;
		public bool DOBIsNull;
		public string Roles;
		public string FullName;
	}
}
