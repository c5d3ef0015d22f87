using System;
using System.Data;

namespace WelleFen
{
	/// <summary>
	/// Holds an int ID with a separate null flag so database NULL survives a round trip. When
	/// IsNull is set, the stored ID is 0 unless set otherwise.
	/// </summary>
	public class NullableID
	{
		public bool IsNull;
		private int m_iID;

		// This initializer will attempt to call int.Parse, so should be used if value could be
		// null, a valid string, or an int
		public NullableID(Object p_oValue)
		{
			if(p_oValue is string)
			{
				try
				{
					m_iID = int.Parse(p_oValue.ToString());
					IsNull = false;
				}
				catch
				{
					// Any string that fails to parse is treated as null instead of throwing.
					IsNull = true;
				}
			}
			else
			{
				IsNull = (null == p_oValue);
				if(!IsNull)
				{
					IsNull = System.DBNull.Value.Equals(p_oValue);
				}
				// Non-string values go through ToString and int.Parse, so a non-numeric object
				// throws here.
				m_iID = IsNull ? 0 : int.Parse(p_oValue.ToString());				
			}
		}

		public void CopyTo(NullableID target)
		{
			target.m_iID = m_iID;
			target.IsNull = IsNull;
		}

		public NullableID(string p_tValue)
		{
			IsNull = (null == p_tValue);
			if(!IsNull)
			{
				// An empty string counts as null, but whitespace or non-numeric text makes
				// int.Parse throw.
				IsNull= p_tValue.Length == 0;
			}
			m_iID = IsNull ? 0 : int.Parse(p_tValue);
		}

		public NullableID(bool  p_fIsNull, int id)
		{
			IsNull = p_fIsNull;
			m_iID = id;
		}

		public NullableID(int  id)
		{
			IsNull = false;
			m_iID = id;
		}
		// NullableID and NullableInt are the same nullable ID under two names; callers pass one where the other is declared.
		public static implicit operator NullableInt(NullableID id)
		{
			return new NullableInt(id.IsNull, id.m_iID);
		}
		public static implicit operator NullableID(NullableInt id)
		{
			return new NullableID(id.IsNull, id.ID);
		}
		public NullableID()
		{
			IsNull = true;
			m_iID = 0;
		}

		public NullableID(IDataReader reader, int ordinal)
		{
			Read(reader, ordinal);
		}

		public void Read(IDataReader reader, int ordinal)
		{
			IsNull = reader.IsDBNull(ordinal);
			m_iID = IsNull ? 0 : reader.GetInt32(ordinal);
		}

		public int ID
		{
			get
			{
				return m_iID;
			}
			set
			{
				m_iID = value;
				// Assigning an ID always clears the null flag.
				IsNull = false;
			}
		}

		public bool Equals(int id)
		{
            return !IsNull && ( id == m_iID);
		}

		public bool Equals(NullableID id)
		{
			if(IsNull)
			{
				// Two null IDs compare equal regardless of their stored numbers.
				return id.IsNull;
			}
			else if (id.IsNull)
			{
				return false;
			}
			return m_iID == id.ID;
		}

		//Boxed version of the ID that is either null or is the ID
		public object Value
		{
			get
			{
				if(IsNull)
				{
					// Returns DBNull rather than null so the value can be assigned directly to a
					// command parameter.
					return DBNull.Value;
				}
				return m_iID;
			}
 		}

        public static object GetValue(bool isNull, int id)
        {
            if (isNull)
            {
                return DBNull.Value;
            }
            else
            {
                return id;
            }
        }
		public override string ToString()
		{
			return IsNull ? "null" : m_iID.ToString();
		}
	}
}
