/*
 * Holds an int with a separate IsNull flag, filled from IDataReader columns, strings, objects or
 * plain ints. It is handed back as the int, as text, as a NullableDecimal, or through Value as the
 * int or DBNull. Nulls made by the parameterless, reader, string and object constructors keep ID
 * at 0, while assigning null through Value leaves the previous number. Custom serialization writes
 * both fields under the keys "IsNull" and "ID", and the private constructor reads them back.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace WelleFen
{
	/// <summary>
	/// An Int type to hold integers and nulls
	/// </summary> 
	[Serializable]
	public class NullableInt : ISerializable, IApexBaseType
	{
		int m_iID;
		
		public bool IsNull;

		bool IApexBaseType.IsNull
		{
			get
			{
				return this.IsNull;
			}
		}


		/// <summary>
		/// Nulls sort first, and two nulls are equal.
		/// </summary>
		public int CompareTo(NullableInt d)
		{
			if (this.IsNull && d.IsNull)
				return 0;
			if (d.IsNull)
				return 1;
			if (this.IsNull)
				return -1;
			return this.m_iID.CompareTo(d.m_iID);
		}

        #region ISerializable implementation
        private NullableInt(SerializationInfo info, StreamingContext context) 
        {
            this.IsNull = info.GetBoolean("IsNull");
            this.m_iID = info.GetInt32("ID");
        }

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{

			info.AddValue("IsNull",  this.IsNull);
			info.AddValue("ID", this.m_iID);
		}
        #endregion	

        /// <summary>
        /// Starts from a fresh null and lets CopyTo overwrite both fields, so the copy changes
        /// independently of this instance.
        /// </summary>
        public NullableInt Clone()
        {
            NullableInt ret = NullableInt.Null;
            this.CopyTo(ret);
            return ret;
        }



        public int ToInt32(int nullValue)
        {
            return this.IsNull ? nullValue : this.m_iID;
        }

        public static NullableInt Reader(IDataReader reader, int ordinal)
        {
            return new NullableInt(reader,ordinal);
        }

		/// <summary>
		/// Gives 0 with isNull true for a DB NULL, so callers can read a column without creating a
		/// NullableInt.
		/// </summary>
		public static void ConvertObjectToInt(IDataReader reader, int ordinal, out int i, out bool isNull)
		{
			isNull = reader.IsDBNull(ordinal);
			i = isNull ? 0 : reader.GetInt32(ordinal);
		}

		public static object GetValue(bool isNull, int id)
		{
			return isNull ? (object)System.DBNull.Value : id;
		}

        public static NullableInt Int(int id)
        {
            return new NullableInt(id);
        }

        public void CopyTo(NullableInt target)
        {
            target.m_iID = this.m_iID;
            target.IsNull = this.IsNull;
        }

		/// <summary>
		/// A string that int.Parse rejects becomes null silently, and null or DBNull give null.
		/// Other objects are parsed from their ToString text and throw when it isn't an integer. A
		/// plain string argument binds to the string overload, which throws instead.
		/// </summary>
		public NullableInt(object p_oValue) 
		{
			if (p_oValue is string)
			{
				try
				{
                    this.m_iID = int.Parse(p_oValue.ToString());
					this.IsNull = false;
				}
				catch
				{
					this.IsNull = true;
				}
			}
			else
			{

				this.IsNull = (p_oValue == null);
				if(!this.IsNull) 
				{
					this.IsNull = System.DBNull.Value.Equals(p_oValue);
				}
				this.m_iID = this.IsNull ? 0 : int.Parse(p_oValue.ToString());
			}
		}

		/// <summary>
		/// An empty string gives null. Text such as "abc" raises ApplicationException naming the
		/// text, whereas the same text passed as object gives null.
		/// </summary>
		public NullableInt(string p_tValue)
		{
			IsNull = (p_tValue == null);
			if(!IsNull) 
				IsNull = p_tValue.Length==0;

			if (IsNull)
				this.m_iID = 0;
			else
			{
				try
				{
					this.m_iID = int.Parse(p_tValue);
				}
				catch (Exception ex)
				{
					throw new ApplicationException("'" + p_tValue + "' could not be converted into an integer.",ex);
				}

			}
		}

        public NullableInt(bool p_fIsNull, int id)
        {
            this.IsNull = p_fIsNull;
            this.m_iID = id;
        }
		public NullableInt(int id)
		{
			this.IsNull = false;
			this.m_iID = id;
		}
		
		public NullableInt()
		{
			this.IsNull = true;
			this.m_iID = 0;
		}

		public NullableInt(IDataReader reader, int ordinal)
		{
            this.Read(reader,ordinal);

		}

        /// <summary>
        /// Public so that one instance can be refilled row after row.
        /// </summary>
        public void Read(IDataReader reader, int ordinal)
        {
            this.IsNull = reader.IsDBNull(ordinal);
            this.m_iID = this.IsNull ? 0 : reader.GetInt32(ordinal);
        }


		public int ID 
		{
			get 
			{
				return this.m_iID;
			}
			set 
			{
				this.m_iID = value;
				this.IsNull = false;
			}
		}

		public bool Equals(int id)
		{
			return (!this.IsNull && id == this.m_iID);
		}

		/// <summary>
		/// Two nulls count as equal here, unlike Equals(int), where a null never matches.
		/// </summary>
		public bool Equals(NullableInt id)
		{
			if (this.IsNull)
				return id.IsNull;
			if (id.IsNull)
				return false;
			return m_iID==id.ID;
		}

		
		public object Value
		{
			get 
			{
				if (!this.IsNull)
					return this.m_iID;
				return DBNull.Value;
			}
			// The unboxing cast needs exactly a boxed int; a boxed long or decimal throws
			// InvalidCastException.
			set
			{
				if (value == System.DBNull.Value || value==null)
				{
					this.IsNull = true;
					return;
				}
				m_iID = (int)value;
				this.IsNull = false;
			}
		}

		public static NullableInt Null
		{
			get {
				return new NullableInt();
			}
		}

		public string ToString(string nonNullFormat, string nullText)
		{
			if (!this.IsNull)
				return this.m_iID.ToString(nonNullFormat);
			return nullText;
		}

		public string ToString(string nullText)
		{
			if (!this.IsNull)
				return this.m_iID.ToString();
			return nullText;
		}

		public override string ToString()
		{
			if (!this.IsNull)
				return this.m_iID.ToString();
			return "null";
		}

		public NullableDecimal ToNullableDecimal()
		{
			if (this.IsNull)
				return NullableDecimal.Null;
			return new NullableDecimal(m_iID);
		}

        /// <summary>
        /// Whitespace-only text gives 0 instead of throwing; anything else goes to int.Parse.
        /// </summary>
        public static int ParseInt32BlankIsZero(string t)
        {
            if (t.Length == 0)
                return 0;

            if (t.Trim().Length==0)
                return 0;
            return int.Parse(t);
        }
	}
}
