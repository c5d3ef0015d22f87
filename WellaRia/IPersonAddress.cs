/*
 * Defines the six address text properties and copies them from a data reader row.
 * PersonAddressOrdinals resolves the column positions once from a name prefix, then
 * FillObjectFromReader fills any IPersonAddress for each row.
 */
using System.Data;

namespace WellaRia
{
	public interface IPersonAddress
	{
		string Address
		{
			get;
			set;
		}
		string Address2
		{
			get;
			set;
		}
		string City
		{
			get;
			set;
		}
		string State
		{
			get;
			set;
		}
		string Zip
		{
			get;
			set;
		}
		string Country
		{
			get;
			set;
		}
	}

	internal class PersonAddressOrdinals
	{
		private int m_iAddressOrdinal;
		private int m_iAddress2Ordinal;
		private int m_iCityOrdinal;
		private int m_iStateOrdinal;
		private int m_iZipOrdinal;
		private int m_iCountryOrdinal;

		/// <summary>
		/// Each column name is the prefix, a space and a fixed suffix, so the prefix "home" gives
		/// "home Address", "home Address (cont.)" and "home ZIP". GetOrdinal throws when one of
		/// them is absent.
		/// </summary>
		public PersonAddressOrdinals(IDataReader reader, string fieldPrefix)
		{
			m_iAddressOrdinal = reader.GetOrdinal(fieldPrefix + " Address");
			m_iAddress2Ordinal = reader.GetOrdinal(fieldPrefix + " Address (cont.)");
			m_iCityOrdinal = reader.GetOrdinal(fieldPrefix + " City");
			m_iStateOrdinal = reader.GetOrdinal(fieldPrefix + " State");
			m_iZipOrdinal = reader.GetOrdinal(fieldPrefix + " ZIP");
			m_iCountryOrdinal = reader.GetOrdinal(fieldPrefix + " Country");
		}

		/// <summary>
		/// The reader must already be on a row, and every column is read with GetString.
		/// </summary>
		public virtual void FillObjectFromReader(IPersonAddress person, IDataReader reader)
		{
			person.Address = reader.GetString(m_iAddressOrdinal);
			person.Address2 = reader.GetString(m_iAddress2Ordinal);
			person.City = reader.GetString(m_iCityOrdinal);
			person.State = reader.GetString(m_iStateOrdinal);
			person.Zip = reader.GetString(m_iZipOrdinal);
			person.Country = reader.GetString(m_iCountryOrdinal);
		}
	}
}
