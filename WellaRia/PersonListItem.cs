/*
 * Carries a person's key, display text and identifying details for lists, on top of the home
 * address fields from PersonAddress.
 */
namespace WellaRia
{
	using System;
	using WelleFen;
	using System.Data.SqlClient;

	/// <summary>
	/// Contains just enough info to produce lists, and can also contain complete lists of "Found" persons
	/// </summary>
	public class PersonListItem : PersonAddress, IListItem
	{
		public PersonListItem() : base("home")
		{}

		public int Key;
		public string Text;
		public string SSN = "";
		public NullableDate DOB = NullableDate.Null;
		public string EmployeeNumber = "";
		public PersonRoleEnum ActiveRoleMask;
		public PersonRoleEnum RoleMask;
		public string FullName = "";
		
		/// <summary>
		/// Resets the address part and the detail fields but leaves Key and Text unchanged.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			this.SSN = "";
			this.DOB = NullableDate.Null;
			this.EmployeeNumber = "";
			this.FullName = "";
			this.ActiveRoleMask = 0;
			this.RoleMask = 0;
		} // Clear

		#region IListItem Members

		/// <summary>
		/// The explicit IListItem members simply read and write the public Key and Text fields.
		/// </summary>
		int WelleFen.IListItem.Key
		{
			get
			{
				return this.Key;
			}
		}

		string WelleFen.IListItem.Text
		{
			get
			{
				return this.Text;
			}
			set
			{
				this.Text = value;
			}
		}
		#endregion

		public override string ToString()
		{
			return this.Text;
		} // ToString

		/// <summary>
		/// Copies the address part through the base CopyTo, then every field declared in this
		/// class.
		/// </summary>
		public void CopyTo(PersonListItem target)
		{
			base.CopyTo(target);
			target.Key = this.Key;
			target.Text = this.Text;
			target.SSN = this.SSN;
			target.DOB = this.DOB;
			target.EmployeeNumber = this.EmployeeNumber;
			target.FullName = this.FullName;
			target.ActiveRoleMask = this.ActiveRoleMask;
			target.RoleMask = this.RoleMask;
		} // CopyTo
	} // PersonListItem
} // WellaRia
