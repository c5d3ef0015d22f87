// Stand-in for Microsoft SQL Server: the TDS wire format ([MS-TDS] 7.4) that System.Data.SqlClient speaks.
// Reads client messages (packets joined up to end-of-message) and writes the server's response tokens.
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

public sealed class TdsMessage
{
	public byte Type;
	public byte Status;
	public byte[] Data;
}

public static class Tds
{
	public const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, TransactionManager = 14, Login7 = 16, PreLogin = 18;
	// SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, case-insensitive, sort id 52 (code page 1252).
	public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
	public static readonly Encoding CodePage;

	static Tds()
	{
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		CodePage = Encoding.GetEncoding(1252);
	}

	public static async Task<TdsMessage> ReadMessage(NetworkStream s)
	{
		var header = new byte[8];
		var body = new MemoryStream();
		TdsMessage m = null;
		while (true)
		{
			if (!await ReadExactly(s, header, 8)) return null;
			int len = (header[2] << 8) | header[3];
			var part = new byte[len - 8];
			if (!await ReadExactly(s, part, part.Length)) return null;
			if (m == null) m = new TdsMessage { Type = header[0], Status = header[1] };
			body.Write(part);
			if ((header[1] & 1) != 0) break;
		}
		m.Data = body.ToArray();
		return m;
	}

	static async Task<bool> ReadExactly(NetworkStream s, byte[] b, int n)
	{
		int got = 0;
		while (got < n)
		{
			int r = await s.ReadAsync(b.AsMemory(got, n - got));
			if (r == 0) return false;
			got += r;
		}
		return true;
	}

	public static void WriteMessage(NetworkStream s, byte type, byte[] data, int packetSize)
	{
		int max = packetSize - 8, off = 0;
		byte id = 1;
		do
		{
			int n = Math.Min(max, data.Length - off);
			bool last = off + n >= data.Length;
			var p = new byte[n + 8];
			p[0] = type; p[1] = (byte)(last ? 1 : 0);
			p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
			// Bytes 4 and 5, the SPID, and byte 7, the window, stay zero, whereas SQL Server puts
			// the session's SPID in every packet it sends.
			p[6] = id++;
			Buffer.BlockCopy(data, off, p, 8, n);
			s.Write(p, 0, p.Length);
			off += n;
		} while (off < data.Length);
	}
}

/// <summary>Little-endian reader over a client message.</summary>
public sealed class TdsReader(byte[] data, int pos = 0)
{
	public int Pos = pos;
	public readonly byte[] Data = data;
	public bool More => Pos < Data.Length;
	public byte Byte() => Data[Pos++];
	public ushort UShort() { var v = BitConverter.ToUInt16(Data, Pos); Pos += 2; return v; }
	public int Int() { var v = BitConverter.ToInt32(Data, Pos); Pos += 4; return v; }
	public long Long() { var v = BitConverter.ToInt64(Data, Pos); Pos += 8; return v; }
	public byte[] Bytes(int n) { var b = new byte[n]; Buffer.BlockCopy(Data, Pos, b, 0, n); Pos += n; return b; }
	public string Unicode(int chars) { var v = Encoding.Unicode.GetString(Data, Pos, chars * 2); Pos += chars * 2; return v; }
	public string BVarChar() => Unicode(Byte());
	public string UsVarChar() => Unicode(UShort());

	/// <summary>Skips ALL_HEADERS at the start of a batch, RPC or transaction request.</summary>
	public void SkipAllHeaders() { int total = BitConverter.ToInt32(Data, Pos); Pos += total; }

	/// <summary>A length-prefixed or PLP value of a TYPE_INFO's type, as bytes (null for NULL).</summary>
	public byte[] PlpOrShort(bool plp, int lenBytes)
	{
		if (plp)
		{
			ulong total = (ulong)Long();
			if (total == ulong.MaxValue) return null;
			var ms = new MemoryStream();
			int chunk;
			while ((chunk = Int()) != 0) ms.Write(Bytes(chunk));
			return ms.ToArray();
		}
		int n = lenBytes == 1 ? Byte() : lenBytes == 2 ? UShort() : Int();
		if ((lenBytes == 2 && n == 0xFFFF) || (lenBytes == 4 && n == -1)) return null;
		return Bytes(n);
	}
}

/// <summary>Builds a tabular-result message.</summary>
public sealed class TdsWriter
{
	readonly MemoryStream ms = new();
	public void Byte(byte b) => ms.WriteByte(b);
	public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
	public void Int(int v) => ms.Write(BitConverter.GetBytes(v));
	public void Long(long v) => ms.Write(BitConverter.GetBytes(v));
	public void Bytes(byte[] b) => ms.Write(b);
	public void BVarChar(string s) { s ??= ""; Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
	public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
	public byte[] ToArray() => ms.ToArray();
	public int Length => (int)ms.Length;

	public void Done(byte token, int status, int curCmd, long count)
	{
		Byte(token); UShort(status); UShort(curCmd); Long(count);
	}

	public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
	{
		Byte(0xE3); UShort(3 + newValue.Length + oldValue.Length);
		Byte(type); Byte((byte)newValue.Length); Bytes(newValue); Byte((byte)oldValue.Length); Bytes(oldValue);
	}

	public void EnvChange(byte type, string newValue, string oldValue)
	{
		var w = new TdsWriter();
		w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue);
		Byte(0xE3); UShort(w.Length); Bytes(w.ToArray());
	}

	/// <summary>ERROR (0xAA) or INFO (0xAB) token.</summary>
	public void Message(byte token, int number, byte cls, string text, string proc = "")
	{
		var w = new TdsWriter();
		// State is always 1, the server name a fixed string and the line number 1, where SQL
		// Server reports the real state, its own name and the line that raised the message.
		w.Int(number); w.Byte(1); w.Byte(cls); w.UsVarChar(text); w.BVarChar("IHR"); w.BVarChar(proc); w.Int(1);
		Byte(token); UShort(w.Length); Bytes(w.ToArray());
	}
}
