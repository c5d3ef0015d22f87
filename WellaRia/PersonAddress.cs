/*
 * Stores the six parts of a postal address behind properties. It formats them as plain-text or
 * HTML lines and binds them as SQL parameters whose names come from a prefix given at
 * construction. PersonHome fixes that prefix to home and adds home fax, phone and email parameters
 * before passing itself to People.Update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using WelleFen;

namespace WellaRia
{
	[Serializable]
	public class PersonAddress : IPersonAddress
	{
		private string m_tParameterPrefix;
		private string m_tAddress = "";
		private string m_tAddress2 = "";
		private string m_tCity = "";
		private string m_tState = "";
		private string m_tZip = "";
		private string m_tCountry = "";

		public string Address
		{
			set
			{
				m_tAddress = value;
			}
			get
			{
				return m_tAddress;
			}
		}

		public string Address2
		{
			set
			{
				m_tAddress2 = value;
			}
			get
			{
				return m_tAddress2;
			}
		}

		public string City
		{
			set
			{
				m_tCity = value;
			}
			get
			{
				return m_tCity;
			}
		}

		public string State
		{
			set
			{
				m_tState = value;
			}
			get
			{
				return m_tState;
			}
		}

		public string Zip
		{
			set
			{
				m_tZip = value;
			}
			get
			{
				return m_tZip;
			}
		}

		public string Country
		{
			set
			{
				m_tCountry = value;
			}
			get
			{
				return m_tCountry;
			}
		}

		public PersonAddress(string parameterPrefix)
		{
			m_tParameterPrefix = parameterPrefix;
		}

		public virtual void Clear()
		{
			m_tAddress = "";
			m_tAddress2 = "";
			m_tCity = "";
			m_tState = "";
			m_tZip = "";
			m_tCountry = "";
		}

		/// <summary>
		/// Counts Country even though neither formatting method prints it. An address holding only
		/// a country is therefore not empty, yet it formats as an empty string.
		/// </summary>
		public virtual bool IsEmpty()
		{
			return m_tAddress.Length == 0
				&& m_tAddress2.Length == 0
				&& m_tCity.Length == 0
				&& m_tState.Length == 0
				&& m_tZip.Length == 0
				&& m_tCountry.Length == 0;
		}

		public string GetExtendedAddress()
		{
			return GetExtendedAddress(Environment.NewLine);
		}

		/// <summary>
		/// Each part gets its separator only when it is non-empty: newLine after each address line,
		/// a comma and space after the city, two spaces after the state, and nothing after the zip.
		/// For example, A, empty, C, S, Z gives A, newLine, then "C, S  Z". Country is never
		/// included.
		/// </summary>
		public string GetExtendedAddress(string newLine)
		{
			StringBuilder sb = new StringBuilder(m_tAddress, 400);

			if (m_tAddress.Length > 0)
			{
				sb.Append(newLine);
			}
				
			sb.Append(m_tAddress2);

			if (m_tAddress2.Length > 0)
			{
				sb.Append(newLine);
			}

			sb.Append(m_tCity);

			if (m_tCity.Length > 0)
			{
				sb.Append(", ");
			}

			sb.Append(m_tState);

			if (m_tState.Length > 0)
			{
				sb.Append("  ");
			}

			sb.Append(m_tZip);
			return sb.ToString();
		}

		/// <summary>
		/// Encodes each part before replacing spaces with &amp;nbsp;, so the inserted entities are
		/// not encoded again. Separators mirror GetExtendedAddress, with &lt;BR&gt; for line
		/// breaks.
		/// </summary>
		public string GetExtendedAddressHTML()
		{
			StringBuilder sb =
				new StringBuilder(
				    System.Web.HttpUtility.HtmlEncode(m_tAddress).Replace(" ", "&nbsp;")
					, 400
                    );

			if (m_tAddress.Length > 0)
			{
				sb.Append("<BR>");
			}

            sb.Append(System.Web.HttpUtility.HtmlEncode(m_tAddress2).Replace(" ", "&nbsp;"));

			if (m_tAddress2.Length > 0)
			{
				sb.Append("<BR>");
			}

            sb.Append(System.Web.HttpUtility.HtmlEncode(m_tCity).Replace(" ", "&nbsp;"));

			if (m_tCity.Length > 0)
			{
				sb.Append(",&nbsp;");
			}

            sb.Append(System.Web.HttpUtility.HtmlEncode(m_tState).Replace(" ", "&nbsp;"));

			if (m_tState.Length > 0)
			{
				sb.Append("&nbsp;&nbsp;");
			}

            sb.Append(System.Web.HttpUtility.HtmlEncode(m_tZip).Replace(" ", "&nbsp;"));
			return sb.ToString();
		}

		protected void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@" + m_tParameterPrefix + "_address", SqlDbType.NVarChar, 50).Value = m_tAddress;
			parameters.Add("@" + m_tParameterPrefix + "_address2", SqlDbType.NVarChar, 50).Value = m_tAddress2;
			parameters.Add("@" + m_tParameterPrefix + "_city", SqlDbType.NVarChar, 50).Value = m_tCity;
			parameters.Add("@" + m_tParameterPrefix + "_state", SqlDbType.NVarChar, 50).Value = m_tState;
			parameters.Add("@" + m_tParameterPrefix + "_zip", SqlDbType.NVarChar, 50).Value = m_tZip;
			parameters.Add("@" + m_tParameterPrefix + "_country", SqlDbType.NVarChar, 50).Value = m_tCountry;
		}

		/// <summary>
		/// Copies only the six parts through the interface setters; the parameter prefix is not
		/// copied.
		/// </summary>
		public void CopyTo(IPersonAddress target)
		{
			target.Address = m_tAddress;
			target.Address2 = m_tAddress2;
			target.City = m_tCity;
			target.State = m_tState;
			target.Zip = m_tZip;
			target.Country = m_tCountry;
		}
	}

	[Serializable]
	public class PersonHome : PersonAddress
	{
		public string HomeFax;
		public string HomePhone;
		public string HomeEmail;

		public PersonHome() : base("home")
		{
		}

		/// <summary>
		/// Hides rather than overrides the base method. It adds the six prefixed address parameters
		/// first, then the three home contact ones. Clear and IsEmpty are not overridden, so they
		/// ignore HomeFax, HomePhone and HomeEmail.
		/// </summary>
		new public void FillParameters(SqlParameterCollection parameters)
		{
			base.FillParameters(parameters);
			parameters.Add("@home_fax", SqlDbType.NVarChar, 50).Value = HomeFax;
			parameters.Add("@home_phone", SqlDbType.NVarChar, 50).Value = HomePhone;
			parameters.Add("@home_email", SqlDbType.NVarChar, 50).Value = HomeEmail;
		}

		public void Update(SqlTransaction transaction, int personID)
		{
			People.Update(transaction, this, personID);
		}
	}
}
