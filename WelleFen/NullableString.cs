/*
 * Holds a string with a separate IsNull flag, read from IDataReader columns or objects and written
 * back through Value. Value maps both null and an empty string to DBNull. Nulls from the
 * parameterless, object and reader paths store "", so String returns "" for them rather than null.
 */
using System;
using System.Data;

namespace WelleFen
{
	public class NullableString
	{
		public bool IsNull;

		public static object GetValue(bool isNull, string val)
		{
			return isNull ? (object)System.DBNull.Value : val;
		}

		public static NullableString Null
		{
			get {
				return new NullableString();
			}
		}



        /// <summary>
        /// Public so that one instance can be refilled row after row, using the same logic as the
        /// reader constructor.
        /// </summary>
        public void Read(IDataReader reader, int ordinal)
        {
            this.IsNull = reader.IsDBNull(ordinal);
            this.m_iString = this.IsNull ? "" : reader.GetString(ordinal);
        }

        public NullableString Clone()
        {
            NullableString ret = NullableString.Null;
            this.CopyTo(ret);
            return ret;
        }

        public void CopyTo(NullableString target)
        {
            target.m_iString = this.m_iString;
            target.IsNull = this.IsNull;
        }

		
		private string m_iString="";

		/// <summary>
		/// A string, even an empty one, stays non-null. Null and DBNull become null, and other
		/// objects keep their ToString text.
		/// </summary>
		public NullableString(object val)
		{
			if (val is string)
			{
                this.m_iString = val.ToString();
                this.IsNull = false;
				return;
			}

			this.IsNull = (val == null);
			if(!this.IsNull) 
			{
				this.IsNull = System.DBNull.Value.Equals(val);
			}
            this.m_iString = this.IsNull ? "" : val.ToString();
		}

		public NullableString(bool isNull, string val)
		{
			this.IsNull = isNull;
			m_iString = val;
		}

		public NullableString(string val)
		{
			this.IsNull = false;
			m_iString = val;
		}

		public NullableString()
		{
			this.IsNull = true;
			this.m_iString = "";
		}

		public NullableString(IDataReader reader, int ordinal)
		{
			this.IsNull = reader.IsDBNull(ordinal);
			this.m_iString = this.IsNull ? "" : reader.GetString(ordinal);
		}

		
		public string String
		{
			get 
			{
				return this.m_iString;
			}
			set 
			{
				this.m_iString = value;
				this.IsNull = false;
			}
		}

		public bool Equals(string String)
		{
			return (!this.IsNull && String == this.m_iString);
		}

		
		/// <summary>
		/// An empty non-null string also yields DBNull, so "" is written to the database as NULL.
		/// </summary>
		public object Value
		{
			get 
			{
				if (!this.IsNull)
				{
					if (m_iString.Equals(""))
					{
						return DBNull.Value;
					}
					return m_iString;
				}
				return DBNull.Value;
			}
		}



		public override string ToString()
		{
			return ToString("null");
		}

		public string ToString(string nullText)
		{
			if (!this.IsNull)
				return this.m_iString.ToString();
			return nullText;
		}

		/// <summary>
		/// Nulls sort first. Non-null values use string.CompareTo, which compares
		/// culture-sensitively.
		/// </summary>
		public int CompareTo(NullableString y)
		{
			if (this.IsNull && y.IsNull)
				return 0;
			if (this.IsNull)
				return -1;
			if (y.IsNull)
				return 1;
			return m_iString.CompareTo(y.String);
		}
	}
}
