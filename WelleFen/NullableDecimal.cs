/*
 * Wraps a decimal with a separate IsNull flag so database NULLs and missing input can be carried,
 * compared and written back without a nullable value type. Instances come from IDataReader
 * columns, strings, objects, ints or NullableInt values, and Value hands the result back as the
 * decimal or DBNull. Most null-producing paths store decimal.MinValue as the hidden value, but a
 * string that fails to parse in the object constructor leaves it at 0.
 */
using System;
using System.Data;

namespace WelleFen
{
	/// <summary>
	/// A decimal type that allows null values
	/// </summary>
	public class NullableDecimal : IApexBaseType
	{
		decimal m_cValue;


		public bool IsNull;

		#region object properties and methods
        public void CopyTo(NullableDecimal target)
        {
            target.Decimal = this.m_cValue;
            target.IsNull = this.IsNull;
        }
	
		/// <summary>
		/// Nulls sort before every value and two nulls compare equal, so an ascending sort puts all
		/// nulls first.
		/// </summary>
		public int CompareTo(NullableDecimal d)
		{
			if (this.IsNull && d.IsNull)
				return 0;

			if (d.IsNull)
				return 1;
			if (this.IsNull)
				return -1;
			return this.m_cValue.CompareTo(d.m_cValue);
		}

		/// <summary>
		/// Picks the shortest of three layouts that loses no digits: 1.5 gives "1.50", 1.234 gives
		/// "1.2340", and 1.2345 falls back to plain ToString. A zero value prints as "0" through
		/// the third format section.
		/// </summary>
		public static string FormatMoney(decimal val)
		{
			if ((val * 1000m) % 1m != 0m)
				return val.ToString();
			if ((val * 100m) % 1m != 0m)
				return val.ToString("0.0000;-0.0000;0");
			return val.ToString("0.00;-0.00;0");
		}

		bool IApexBaseType.IsNull
		{
			get {
				return this.IsNull;
			}
		}

		public static NullableDecimal Null
		{
			get {
				return new NullableDecimal();
			}
		}

		public static NullableDecimal Reader(IDataReader reader, int ordinal)
		{
			return new NullableDecimal(reader,ordinal);
		}

		public static NullableDecimal Zero
		{
			get {
				NullableDecimal n = new NullableDecimal();
				n.Decimal = 0;
				return n;
			}
		}

        #endregion


		/// <summary>
		/// Returns the nullable int corresponding to the nullable decimal, truncating the 
		/// decimal if necessary. The value will be capped at int.MinValue and int.MaxValue.
		/// If the value is null, the NullableInt will be null also.
		/// </summary>
		public NullableInt NullableInt
		{
			get {
				if (this.IsNull)
					return NullableInt.Null;
				return NullableInt.Int(Int);
			}
		}

		/// <summary>
		/// Returns the int corresponding to the nullable decimal, truncating the 
		/// decimal if necessary. The value will be capped at int.MinValue and int.MaxValue.
		/// </summary>
		public int Int
		{
			// Clamps before casting because the decimal-to-int cast throws OverflowException
			// outside int's range, so 3000000000 gives int.MaxValue and -2.7 truncates to -2.
			// IsNull is not checked, so a null built by the parameterless constructor returns
			// int.MinValue from its stored decimal.MinValue.
			get {
				decimal min = new decimal(int.MinValue);
				decimal max = new decimal(int.MaxValue);

				if (this.m_cValue < min)
					return int.MinValue;
				if (this.m_cValue > max)
					return int.MaxValue;

				return (int)this.m_cValue;
			}
			set {
				this.IsNull = false;
				this.m_cValue = (decimal)value;
			}
		}

		public NullableDecimal(NullableInt i)
		{
			this.IsNull = i.IsNull;
			this.m_cValue = System.Convert.ToDecimal(i.ID);
		}

		/// <summary>
		/// A NullableInt argument is copied, a string is parsed with failures turning into null,
		/// and null or DBNull become null. Any other object goes through decimal.Parse of its
		/// ToString text, which throws when that text isn't a number. A plain string argument binds
		/// to the string overload instead unless it is typed as object.
		/// </summary>
		public NullableDecimal(object p_oValue) 
		{
			if (p_oValue is NullableInt)
			{
				NullableInt val = (NullableInt)p_oValue;
				this.IsNull = val.IsNull;
                this.m_cValue = System.Convert.ToDecimal(val.ID);
			}
			else if (p_oValue is string)
			{
				try
				{
                    this.m_cValue = decimal.Parse(p_oValue.ToString());
					IsNull = false;
				}
				catch
				{
					IsNull = true;
				}
			}
			else
			{
				IsNull = (p_oValue == null);
				if(!IsNull) 
				{
					IsNull = System.DBNull.Value.Equals(p_oValue);
				}
				m_cValue = IsNull ? decimal.MinValue : decimal.Parse(p_oValue.ToString());
			}
        }

        /// <summary>
        /// Unlike the object overload, an empty string means null here, while unparseable text
        /// makes decimal.Parse throw.
        /// </summary>
        public NullableDecimal(string p_tValue)
        {
            IsNull = (p_tValue == null);
            if(!IsNull) 
            {
                IsNull = p_tValue.Length==0;
            }
            m_cValue = IsNull ? decimal.MinValue : decimal.Parse(p_tValue);
        }

        public NullableDecimal(bool isNull, decimal val)
        {
            this.IsNull = isNull;
            this.m_cValue = val;
        }

		public static NullableDecimal FromDecimal(decimal val)
		{
			return new NullableDecimal(val);
		}

		public static NullableDecimal FromInt(int val)
		{
			return new NullableDecimal((decimal)val);
		}

		public NullableDecimal(decimal p_iDecimal)
		{
			this.IsNull = false;
			m_cValue = p_iDecimal;
		}

		public NullableDecimal()
		{
			this.IsNull = true;
            m_cValue = decimal.MinValue;
		}

		/// <summary>
		/// A column that GetDecimal cannot read is wrapped in ApplicationException carrying the
		/// column's text, with the original as the inner exception. If even GetValue fails, the
		/// original exception is rethrown unchanged.
		/// </summary>
		public NullableDecimal(IDataReader reader, int ordinal)
		{
			this.IsNull = reader.IsDBNull(ordinal);
			if (this.IsNull)
			{
                m_cValue = decimal.MinValue;
				return;
			}
			try
			{
				m_cValue = reader.GetDecimal(ordinal);							
			}		
			catch(Exception eSrc)
			{
				string msg,type;
				try
				{
					object o = reader.GetValue(ordinal).ToString();
					msg = o.ToString();
					type = o.GetType().ToString();
				}
				catch
				{
					type = "";
					msg = "";
				}

				if (type == "")
					throw;
				throw new ApplicationException("Type=" + msg + ".Value=" + type + ".",eSrc);
			}
		}


		public decimal Decimal
		{
			get
			{
				return this.m_cValue;
			}
			set
			{
				this.IsNull = false;
				this.m_cValue = value;
			}
		}

		public bool Equals(decimal p_iDecimal)
		{
			if (this.IsNull)
				return false;
			return p_iDecimal.Equals(this.m_cValue);
		}

		public object Value
		{
			get
			{
				if (!this.IsNull)
					return this.m_cValue;
				return DBNull.Value;
			}
		}

		public override string ToString()
		{
			if (this.IsNull)
				return "null";
			return m_cValue.ToString();
		}

		public string ToString(string nullText)
		{
			if (this.IsNull)
				return nullText;
			return m_cValue.ToString();
		}
	}
}
