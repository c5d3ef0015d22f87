// Stand-in for Microsoft SQL Server: TDS data types. Maps MariaDB columns to the TDS types SqlClient's getters need,
// writes TYPE_INFO and values, and reads the client's typed parameter values.
using System.Data;
using System.Globalization;
using System.Numerics;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn;

public sealed class TdsType
{
	public const byte IntN = 0x26, BitN = 0x68, DecimalN = 0x6A, NumericN = 0x6C, FltN = 0x6D, MoneyN = 0x6E, DateTimeN = 0x6F,
		NVarChar = 0xE7, BigVarBin = 0xA5;
	public byte Type;
	public int MaxLen;          // value length for fixed-size kinds; bytes (0xFFFF = MAX) for NVARCHAR/VARBINARY
	public byte Precision, Scale;

	public static TdsType Int(int bytes) => new() { Type = IntN, MaxLen = bytes };
	public static readonly TdsType Bit = new() { Type = BitN, MaxLen = 1 };
	public static readonly TdsType DateTime = new() { Type = DateTimeN, MaxLen = 8 };
	public static TdsType Float(int bytes) => new() { Type = FltN, MaxLen = bytes };
	public static TdsType Decimal(int p, int s) { p = Math.Clamp(p, 1, 38); return new() { Type = DecimalN, MaxLen = 17, Precision = (byte)p, Scale = (byte)Math.Min(s, p) }; }
	public static TdsType String(long chars) => new() { Type = NVarChar, MaxLen = chars > 0 && chars <= 4000 ? (int)chars * 2 : 0xFFFF };
	public static TdsType Binary(long bytes) => new() { Type = BigVarBin, MaxLen = bytes > 0 && bytes <= 8000 ? (int)bytes : 0xFFFF };

	/// <summary>The TDS type for a MariaDB result column.</summary>
	public static TdsType For(MySqlDbColumn c)
	{
		switch (c.ProviderType)
		{
			case MySqlDbType.Bool: return Bit;
			case MySqlDbType.Bit: return c.ColumnSize == 1 ? Bit : Int(8);
			case MySqlDbType.Byte: case MySqlDbType.UByte: return Int(1);
			case MySqlDbType.Int16: return Int(2);
			case MySqlDbType.UInt16: case MySqlDbType.Int24: case MySqlDbType.UInt24: case MySqlDbType.Int32: case MySqlDbType.Year: return Int(4);
			case MySqlDbType.UInt32: case MySqlDbType.Int64: case MySqlDbType.UInt64: return Int(8);
			case MySqlDbType.Decimal: case MySqlDbType.NewDecimal: return Decimal(c.NumericPrecision ?? 38, c.NumericScale ?? 0);
			case MySqlDbType.Float: return Float(4);
			case MySqlDbType.Double: return Float(8);
			// Date, time and datetime columns all go out as datetime, whereas SQL Server sends
			// date and time columns in their own types.
			case MySqlDbType.Date: case MySqlDbType.DateTime: case MySqlDbType.Timestamp: case MySqlDbType.Newdate: case MySqlDbType.Time: return DateTime;
			case MySqlDbType.Binary: case MySqlDbType.VarBinary: case MySqlDbType.TinyBlob: case MySqlDbType.Blob: case MySqlDbType.MediumBlob: case MySqlDbType.LongBlob:
				return Binary(c.ColumnSize ?? 0);
			default: return String(c.ColumnSize ?? 0);
		}
	}

	/// <summary>The TDS type to answer with for a client parameter of the given TYPE_INFO.</summary>
	public static TdsType ForParameter(ParamInfo p)
	{
		switch (p.Type)
		{
			case IntN: case 0x30: case 0x34: case 0x38: case 0x7F: return Int(p.MaxLen is 1 or 2 or 4 or 8 ? p.MaxLen : p.Type switch { 0x30 => 1, 0x34 => 2, 0x7F => 8, _ => 4 });
			case BitN: case 0x32: return Bit;
			case DecimalN: case NumericN: return Decimal(p.Precision, p.Scale);
			// Money and smallmoney parameters are answered as decimal(19,4), while SQL Server
			// returns them as money.
			case MoneyN: case 0x3C: case 0x7A: return Decimal(19, 4);
			case FltN: case 0x3E: case 0x3B: return Float(p.MaxLen == 4 || p.Type == 0x3B ? 4 : 8);
			case DateTimeN: case 0x3D: case 0x3A: return DateTime;
			case BigVarBin: case 0xAD: case 0x22: return Binary(p.MaxLen);
			case NVarChar: case 0xEF: case 0xA7: case 0xAF: return String(p.MaxLen == 0xFFFF ? 0 : p.MaxLen / (p.Type >= 0xE0 ? 2 : 1));
			default: return String(0);
		}
	}

	/// <summary>The TDS type of a computed value.</summary>
	public static TdsType ForValue(object v) => v switch
	{
		int => Int(4), long => Int(8), bool => Bit, byte[] b => Binary(b.Length), decimal => Decimal(38, 10), double => Float(8), System.DateTime => DateTime,
		_ => String(0)
	};

	public void WriteTypeInfo(TdsWriter w)
	{
		w.Byte(Type);
		switch (Type)
		{
			case DecimalN: w.Byte(17); w.Byte(Precision); w.Byte(Scale); break;
			case NVarChar: w.UShort(MaxLen); w.Bytes(Tds.Collation); break;
			case BigVarBin: w.UShort(MaxLen); break;
			default: w.Byte((byte)MaxLen); break;
		}
	}

	public void WriteValue(TdsWriter w, object v)
	{
		bool isNull = v == null || v is DBNull;
		switch (Type)
		{
			case NVarChar:
			case BigVarBin:
				byte[] data = isNull ? null : Type == BigVarBin ? ToBytes(v) : Encoding.Unicode.GetBytes(ToText(v));
				if (MaxLen != 0xFFFF && (data == null || data.Length <= MaxLen))
				{
					if (data == null) w.UShort(0xFFFF); else { w.UShort(data.Length); w.Bytes(data); }
				}
				else if (data == null) w.Long(-1);
				else
				{
					w.Long(data.Length);
					if (data.Length > 0) { w.Int(data.Length); w.Bytes(data); }
					w.Int(0);
				}
				return;
		}
		if (isNull) { w.Byte(0); return; }
		switch (Type)
		{
			case IntN:
				long l = v is ulong u ? unchecked((long)u) : v is bool bo ? (bo ? 1 : 0) : Convert.ToInt64(v, CultureInfo.InvariantCulture);
				w.Byte((byte)MaxLen);
				if (MaxLen == 1) w.Byte(unchecked((byte)l)); else if (MaxLen == 2) w.UShort(unchecked((short)l)); else if (MaxLen == 4) w.Int(unchecked((int)l)); else w.Long(l);
				break;
			case BitN:
				w.Byte(1); w.Byte((byte)(v is string s ? (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0) : Convert.ToInt64(v) != 0 ? 1 : 0));
				break;
			case FltN:
				double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
				w.Byte((byte)MaxLen);
				if (MaxLen == 4) w.Bytes(BitConverter.GetBytes((float)d)); else w.Bytes(BitConverter.GetBytes(d));
				break;
			case DateTimeN:
				var t = v is TimeSpan ts ? new System.DateTime(1900, 1, 1) + ts : v is string str ? System.DateTime.Parse(str, CultureInfo.InvariantCulture) : Convert.ToDateTime(v);
				var days = (t.Date - new System.DateTime(1900, 1, 1)).Days;
				w.Byte(8); w.Int(days); w.Int((int)Math.Round(t.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond));
				break;
			case DecimalN:
				decimal m = Math.Round(Convert.ToDecimal(v, CultureInfo.InvariantCulture), Scale);
				var mag = BigInteger.Abs(new BigInteger(m * (decimal)Math.Pow(10, Scale)));
				int len = Precision <= 9 ? 4 : Precision <= 19 ? 8 : Precision <= 28 ? 12 : 16;
				var bytes = new byte[len];
				var mb = mag.ToByteArray(isUnsigned: true, isBigEndian: false);
				Buffer.BlockCopy(mb, 0, bytes, 0, Math.Min(mb.Length, len));
				w.Byte((byte)(len + 1)); w.Byte((byte)(m < 0 ? 0 : 1)); w.Bytes(bytes);
				break;
		}
	}

	static string ToText(object v) => v switch
	{
		string s => s, byte[] b => Encoding.UTF8.GetString(b), System.DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
		bool b2 => b2 ? "1" : "0", _ => Convert.ToString(v, CultureInfo.InvariantCulture)
	};

	static byte[] ToBytes(object v) => v is byte[] b ? b : Encoding.UTF8.GetBytes(ToText(v));
}

/// <summary>One RPC parameter as the client sent it.</summary>
public sealed class ParamInfo
{
	public string Name;
	public bool Output;
	public byte Type;
	public int MaxLen;
	public byte Precision, Scale;
	public object Value;    // CLR value, DBNull for NULL

	static readonly System.DateTime Base = new(1900, 1, 1);

	public static ParamInfo Read(TdsReader r)
	{
		var p = new ParamInfo { Name = r.BVarChar() };
		p.Output = (r.Byte() & 1) != 0;
		p.Type = r.Byte();
		p.Value = ReadTypedValue(r, p);
		return p;
	}

	static object ReadTypedValue(TdsReader r, ParamInfo p)
	{
		byte t = p.Type;
		switch (t)
		{
			case 0x30: return r.Byte();
			case 0x32: return r.Byte() != 0;
			case 0x34: return (short)r.UShort();
			case 0x38: return r.Int();
			case 0x7F: return r.Long();
			case 0x3E: return BitConverter.Int64BitsToDouble(r.Long());
			case 0x3B: return (double)BitConverter.Int32BitsToSingle(r.Int());
			case 0x3C: { long hi = r.Int(); long lo = (uint)r.Int(); return ((hi << 32) | lo) / 10000m; }
			case 0x7A: return r.Int() / 10000m;
			case 0x3D: { int d = r.Int(); int f = r.Int(); return Base.AddDays(d).AddTicks((long)Math.Round(f * (TimeSpan.TicksPerSecond / 300.0))); }
			case 0x3A: { int d = r.UShort(); int m = r.UShort(); return Base.AddDays(d).AddMinutes(m); }
			case TdsType.IntN: case TdsType.BitN: case TdsType.FltN: case TdsType.MoneyN: case TdsType.DateTimeN: case 0x24:
			{
				p.MaxLen = r.Byte();
				int n = r.Byte();
				if (n == 0) return DBNull.Value;
				var b = r.Bytes(n);
				var fixedType = t switch
				{
					TdsType.IntN => n switch { 1 => (byte)0x30, 2 => (byte)0x34, 4 => (byte)0x38, _ => (byte)0x7F },
					TdsType.BitN => (byte)0x32, TdsType.FltN => n == 4 ? (byte)0x3B : (byte)0x3E,
					TdsType.MoneyN => n == 4 ? (byte)0x7A : (byte)0x3C, TdsType.DateTimeN => n == 4 ? (byte)0x3A : (byte)0x3D, _ => (byte)0
				};
				// A uniqueidentifier parameter becomes its string form here, while SQL Server
				// keeps it as a uniqueidentifier value.
				if (fixedType == 0) return new Guid(b).ToString();
				return ReadTypedValue(new TdsReader(b), new ParamInfo { Type = fixedType });
			}
			case TdsType.DecimalN: case TdsType.NumericN:
			{
				p.MaxLen = r.Byte(); p.Precision = r.Byte(); p.Scale = r.Byte();
				int n = r.Byte();
				if (n == 0) return DBNull.Value;
				bool positive = r.Byte() == 1;
				var mag = new BigInteger(r.Bytes(n - 1), isUnsigned: true);
				decimal v = (decimal)mag / (decimal)Math.Pow(10, p.Scale);
				return positive ? v : -v;
			}
			case TdsType.NVarChar: case 0xEF: case 0xA7: case 0xAF: case TdsType.BigVarBin: case 0xAD:
			{
				p.MaxLen = r.UShort();
				bool text = t != TdsType.BigVarBin && t != 0xAD;
				// The five collation bytes are skipped, so varchar text is always decoded as code
				// page 1252, whereas SQL Server uses the code page of the collation the client
				// sent.
				if (text) r.Bytes(5);
				var b = r.PlpOrShort(p.MaxLen == 0xFFFF, 2);
				if (b == null) return DBNull.Value;
				return !text ? b : t >= 0xE0 ? Encoding.Unicode.GetString(b) : Tds.CodePage.GetString(b);
			}
			case 0x23: case 0x63: case 0x22:
			{
				p.MaxLen = r.Int();
				if (t != 0x22) r.Bytes(5);
				var b = r.PlpOrShort(false, 4);
				if (b == null) return DBNull.Value;
				return t == 0x22 ? b : t == 0x63 ? Encoding.Unicode.GetString(b) : Tds.CodePage.GetString(b);
			}
			case 0x62: // sql_variant
			{
				p.MaxLen = r.Int();
				int n = r.Int();
				if (n == 0) return DBNull.Value;
				int end = r.Pos + n;
				var inner = new ParamInfo { Type = r.Byte() };
				int props = r.Byte();
				var propBytes = r.Bytes(props);
				var data = r.Bytes(end - r.Pos);
				object v;
				switch (inner.Type)
				{
					case TdsType.DecimalN: case TdsType.NumericN:
						var mag = new BigInteger(data.AsSpan(1), isUnsigned: true);
						v = (data[0] == 1 ? 1 : -1) * ((decimal)mag / (decimal)Math.Pow(10, propBytes[1]));
						break;
					case TdsType.NVarChar: case 0xEF: v = Encoding.Unicode.GetString(data); break;
					case 0xA7: case 0xAF: v = Tds.CodePage.GetString(data); break;
					case TdsType.BigVarBin: case 0xAD: v = data; break;
					default: v = ReadTypedValue(new TdsReader(data), inner); break;
				}
				return v;
			}
			default:
				// Types such as date, time, datetime2 and datetimeoffset end here, while SQL
				// Server accepts them as parameters.
				throw new NotSupportedException("parameter type 0x" + t.ToString("X2"));
		}
	}
}
