// Stand-in for Microsoft SQL Server: one client connection. PRELOGIN, LOGIN7, SQL batches, RPCs, transaction-manager
// requests and attention, each handed to a MariaDB connection opened with the client's login.
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn;

public sealed class SqlError(int number, string message, byte severity = 16) : Exception(message)
{
	public int Number = number;
	public byte Severity = severity;
}

public sealed partial class Session(TcpClient client, Settings settings)
{
	readonly NetworkStream stream = client.GetStream();
	int packetSize = 4096;
	MySqlConnection db;
	string user, password, loginDatabase, database;
	long transaction;
	static long lastTransaction;
	volatile MySqlCommand current;

	// procedure name (lower case, with database) -> its parameters: name, mode
	static readonly ConcurrentDictionary<string, List<(string Name, string Mode)>> procedures = new();

	public async Task Run()
	{
		try
		{
			Task<TdsMessage> pending = Tds.ReadMessage(stream);
			while (true)
			{
				var m = await pending;
				if (m == null) break;
				pending = Tds.ReadMessage(stream);
				if (m.Type == Tds.Attention) { SendAttentionAck(); continue; }
				var work = Task.Run(() => Handle(m));
				if (await Task.WhenAny(work, pending) == pending && pending.Result?.Type == Tds.Attention)
				{
					try { current?.Cancel(); } catch { }
					await work;
					pending = Tds.ReadMessage(stream);
					SendAttentionAck();
				}
				else await work;
				if (db == null && m.Type == Tds.Login7) break;
			}
		}
		catch (IOException) { }
		finally
		{
			db?.Dispose();
			client.Dispose();
		}
	}

	void SendAttentionAck()
	{
		var w = new TdsWriter();
		w.Done(0xFD, 0x20, 0, 0);
		Send(w);
	}

	void Send(TdsWriter w)
	{
		lock (stream) Tds.WriteMessage(stream, Tds.Reply, w.ToArray(), packetSize);
	}

	void Handle(TdsMessage m)
	{
		var w = new TdsWriter();
		switch (m.Type)
		{
			case Tds.PreLogin: PreLogin(w); break;
			case Tds.Login7: Login(m.Data, w); break;
			default:
				if (db == null) return;
				if ((m.Status & 0x08) != 0) ResetConnection(w);
				try
				{
					var r = new TdsReader(m.Data);
					r.SkipAllHeaders();
					if (m.Type == Tds.SqlBatch) Batch(r.Unicode((m.Data.Length - r.Pos) / 2), w);
					else if (m.Type == Tds.Rpc) Rpc(r, w);
					else if (m.Type == Tds.TransactionManager) TransactionRequest(r, w);
					else throw new SqlError(0, "Unsupported request type " + m.Type);
				}
				catch (Exception e)
				{
					var se = Map(e);
					w.Message(0xAA, se.Number, se.Severity, se.Message);
					w.Done(m.Type == Tds.Rpc ? (byte)0xFE : (byte)0xFD, 0x02, 0, 0);
				}
				break;
		}
		Send(w);
	}

	void PreLogin(TdsWriter w)
	{
		// VERSION 11.0, ENCRYPTION = not supported, INSTOPT = 0, MARS = off
		byte[][] values = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
		byte[] tokens = { 0, 1, 2, 4 };
		int offset = tokens.Length * 5 + 1;
		for (int i = 0; i < tokens.Length; i++)
		{
			w.Byte(tokens[i]); w.Byte((byte)(offset >> 8)); w.Byte((byte)offset); w.Byte(0); w.Byte((byte)values[i].Length);
			offset += values[i].Length;
		}
		w.Byte(0xFF);
		foreach (var v in values) w.Bytes(v);
	}

	void Login(byte[] d, TdsWriter w)
	{
		var r = new TdsReader(d);
		int requested = BitConverter.ToInt32(d, 8);
		string Field(int at) { int off = BitConverter.ToUInt16(d, at), len = BitConverter.ToUInt16(d, at + 2); return Encoding.Unicode.GetString(d, off, len * 2); }
		user = Field(40);
		int pOff = BitConverter.ToUInt16(d, 44), pLen = BitConverter.ToUInt16(d, 46) * 2;
		var pw = new byte[pLen];
		for (int i = 0; i < pLen; i++) { int b = d[pOff + i] ^ 0xA5; pw[i] = (byte)(((b & 0x0F) << 4) | (b >> 4)); }
		password = Encoding.Unicode.GetString(pw);
		loginDatabase = database = Field(68) is { Length: > 0 } dbName ? dbName : settings.Database;
		try
		{
			// A login with no user name, as integrated Windows authentication sends, is always
			// refused here; SQL Server accepts it for a permitted Windows account.
			if (user.Length == 0) throw new SqlError(18452, "Login failed. The login is from an untrusted domain and cannot be used with Windows authentication.", 14);
			var b = new MySqlConnectionStringBuilder(settings.MariaDb) { UserID = user, Password = password, Database = database, AllowUserVariables = true,
				GuidFormat = MySqlGuidFormat.None, ConvertZeroDateTime = true, DefaultCommandTimeout = 0 };
			db = new MySqlConnection(b.ConnectionString);
			db.Open();
		}
		catch (Exception e)
		{
			db?.Dispose(); db = null;
			var se = e is MySqlException { ErrorCode: MySqlErrorCode.UnknownDatabase }
				? new SqlError(4060, $"Cannot open database \"{database}\" requested by the login. The login failed.", 11)
				: e is SqlError s ? s : new SqlError(18456, $"Login failed for user '{user}'.", 14);
			w.Message(0xAA, se.Number, se.Severity, se.Message);
			w.Done(0xFD, 0x02, 0, 0);
			return;
		}
		packetSize = Math.Clamp(requested, 512, 32767);
		w.EnvChange(1, database, "master");
		w.EnvChange(7, Tds.Collation, Array.Empty<byte>());
		var ack = new TdsWriter();
		ack.Byte(1); ack.Bytes(new byte[] { 0x74, 0, 0, 4 }); ack.BVarChar("SQL Server stand-in"); ack.Bytes(new byte[] { 11, 0, 0, 0 });
		w.Byte(0xAD); w.UShort(ack.Length); w.Bytes(ack.ToArray());
		w.EnvChange(4, packetSize.ToString(), "4096");
		w.Done(0xFD, 0, 0, 0);
	}

	/// <summary>
	/// Only the open transaction and the current database are reset here; SQL Server's reset also
	/// drops temporary tables, restores SET options and frees cursors and prepared statements.
	/// </summary>
	void ResetConnection(TdsWriter w)
	{
		if (transaction != 0) { Exec("ROLLBACK"); transaction = 0; }
		if (database != loginDatabase) { Exec("USE `" + loginDatabase + "`"); database = loginDatabase; }
		w.EnvChange(18, Array.Empty<byte>(), Array.Empty<byte>());
	}

	void TransactionRequest(TdsReader r, TdsWriter w)
	{
		// The isolation level and name after a begin request, and a commit's request to begin a
		// new transaction, are not read here; SQL Server applies them and also handles save points
		// and distributed transaction requests, which are refused below.
		int type = r.UShort();
		var id = BitConverter.GetBytes(transaction);
		switch (type)
		{
			case 5: // begin
				Exec("START TRANSACTION");
				transaction = Interlocked.Increment(ref lastTransaction);
				w.EnvChange(8, BitConverter.GetBytes(transaction), Array.Empty<byte>());
				break;
			case 7: // commit
			case 8: // rollback
				Exec(type == 7 ? "COMMIT" : "ROLLBACK");
				transaction = 0;
				w.EnvChange((byte)(type == 7 ? 9 : 10), Array.Empty<byte>(), id);
				break;
			default:
				throw new SqlError(0, "Unsupported transaction request " + type);
		}
		w.Done(0xFD, 0, 0, 0);
	}

	int Exec(string sql, IEnumerable<MySqlParameter> ps = null)
	{
		using var c = new MySqlCommand(sql, db);
		if (ps != null) foreach (var p in ps) c.Parameters.Add(p);
		return c.ExecuteNonQuery();
	}

	object Scalar(string sql, params (string, object)[] ps)
	{
		using var c = new MySqlCommand(sql, db);
		foreach (var (n, v) in ps) c.Parameters.AddWithValue(n, v ?? DBNull.Value);
		var o = c.ExecuteScalar();
		return o is DBNull ? null : o;
	}

	/// <summary>Runs a command and writes every result set it returns; returns the rows affected.</summary>
	long Results(MySqlCommand c, TdsWriter w, byte doneToken)
	{
		current = c;
		try
		{
			using var r = c.ExecuteReader();
			do
			{
				if (r.FieldCount == 0) continue;
				var cols = r.GetColumnSchema();
				var types = cols.Select(col => TdsType.For((MySqlDbColumn)col)).ToArray();
				w.Byte(0x81); w.UShort(cols.Count);
				for (int i = 0; i < cols.Count; i++)
				{
					// Each column is sent as nullable with updatability unknown here, whatever
					// MariaDB reports, where SQL Server sends each column's own flags.
					w.Int(0); w.UShort(0x0009); types[i].WriteTypeInfo(w); w.BVarChar(cols[i].ColumnName);
				}
				long rows = 0;
				var values = new object[cols.Count];
				while (r.Read())
				{
					w.Byte(0xD1);
					for (int i = 0; i < cols.Count; i++)
					{
						object v;
						try { v = r.GetValue(i); } catch (InvalidCastException) { v = r.GetString(i); }
						types[i].WriteValue(w, v);
					}
					rows++;
				}
				w.Done(doneToken, 0x11, 0xC1, rows);
			} while (r.NextResult());
			return r.RecordsAffected;
		}
		finally { current = null; }
	}

	void SingleValue(TdsWriter w, object v, byte doneToken)
	{
		var t = TdsType.ForValue(v);
		w.Byte(0x81); w.UShort(1); w.Int(0); w.UShort(0x0001); t.WriteTypeInfo(w); w.BVarChar("");
		w.Byte(0xD1); t.WriteValue(w, v);
		w.Done(doneToken, 0x11, 0xC1, 1);
	}

	void Batch(string text, TdsWriter w)
	{
		procedures.Clear();
		long affected = Statement(text, null, w, 0xFD);
		w.Done(0xFD, affected >= 0 ? 0x10 : 0, 0, Math.Max(affected, 0));
	}

	/// <summary>Runs T-SQL text (batch or sp_executesql); -1 when it only returned rows.</summary>
	long Statement(string text, List<ParamInfo> ps, TdsWriter w, byte doneToken)
	{
		if (SystemStatement(text, ps, w, doneToken, out long handled)) return handled;
		using var c = new MySqlCommand(Translator.Translate(text), db);
		if (ps != null) foreach (var p in ps) c.Parameters.AddWithValue(p.Name, p.Value);
		return Results(c, w, doneToken);
	}

	void Rpc(TdsReader r, TdsWriter w)
	{
		int nameLen = r.UShort();
		// Of the procedures SQL Server accepts by number, only sp_executesql is known here; the
		// others, such as sp_prepexec and sp_execute, become an unknown name.
		string name = nameLen == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "?") : r.Unicode(nameLen);
		r.UShort(); // option flags
		var ps = new List<ParamInfo>();
		while (r.More && r.Data[r.Pos] != 0x80 && r.Data[r.Pos] != 0xFF) ps.Add(ParamInfo.Read(r));
		string bare = StripSchema(name);
		if (bare.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
		{
			long n = Statement(Convert.ToString(ps[0].Value), ps.Skip(2).ToList(), w, 0xFF);
			if (n >= 0) w.Done(0xFF, 0x11, 0xC3, n);
		}
		else if (!SystemProcedure(bare, ps))
		{
			// SQL Server makes one procedure spExportX<id> of each export's SQL; here spExportX runs it by id.
			var export = System.Text.RegularExpressions.Regex.Match(bare, @"^spExportX(\d+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			if (export.Success)
			{
				ps.Add(new ParamInfo { Name = "@export_id", Type = TdsType.IntN, MaxLen = 4, Value = int.Parse(export.Groups[1].Value) });
				bare = "spExportX";
			}
			Call(bare, ps, w);
		}
		// The return status is always zero here; SQL Server sends the value the procedure
		// returned.
		w.Byte(0x79); w.Int(0);
		w.Done(0xFE, 0, 0, 0);
	}

	static string StripSchema(string name)
	{
		name = name.Trim();
		foreach (var prefix in new[] { "[dbo].", "dbo." })
			if (name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) name = name.Substring(prefix.Length);
		return name.Trim('[', ']');
	}

	List<(string Name, string Mode)> ProcedureParameters(string name)
	{
		string key = (database + "." + name).ToLowerInvariant();
		if (procedures.TryGetValue(key, out var list)) return list;
		if (Scalar("SELECT COUNT(*) FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = DATABASE() AND ROUTINE_TYPE = 'PROCEDURE' AND ROUTINE_NAME = @n",
			("@n", name)) is long count && count == 0)
			throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
		list = new();
		using (var c = new MySqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() "
			+ "AND ROUTINE_TYPE = 'PROCEDURE' AND SPECIFIC_NAME = @n AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", db))
		{
			c.Parameters.AddWithValue("@n", name);
			using var rd = c.ExecuteReader();
			while (rd.Read()) list.Add((rd.GetString(0), rd.GetString(1)));
		}
		procedures[key] = list;
		return list;
	}

	/// <summary>An RPC by name: CALL the MariaDB procedure, p_x bound from @x, OUT/INOUT values returned.</summary>
	void Call(string name, List<ParamInfo> ps, TdsWriter w)
	{
		var declared = ProcedureParameters(name);
		var byName = new Dictionary<string, (string Name, string Mode, int Index)>(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < declared.Count; i++)
		{
			var d = declared[i];
			byName[d.Name.StartsWith("p_", StringComparison.OrdinalIgnoreCase) ? d.Name.Substring(2) : d.Name] = (d.Name, d.Mode, i);
		}
		var args = Enumerable.Repeat("NULL", declared.Count).ToArray();
		var sql = new StringBuilder();
		var outputs = new List<(ParamInfo P, int Ordinal, string Var)>();
		using var c = new MySqlCommand { Connection = db };
		for (int i = 0; i < ps.Count; i++)
		{
			var p = ps[i];
			// Every parameter must carry a name here; SQL Server also binds parameters passed by
			// position.
			if (!byName.TryGetValue(p.Name.TrimStart('@'), out var d))
				throw new SqlError(8145, $"{p.Name} is not a parameter for procedure {name}.");
			if (d.Mode == "IN")
			{
				if (p.Output) throw new SqlError(8162, $"The formal parameter \"{p.Name}\" was not declared as an OUTPUT parameter, but the actual parameter passed in requested output.");
				args[d.Index] = "@a" + i;
				c.Parameters.AddWithValue("@a" + i, p.Value);
				continue;
			}
			string v = "@__o" + i;
			args[d.Index] = v;
			sql.Append($"SET {v} = @a{i}; ");
			c.Parameters.AddWithValue("@a" + i, d.Mode == "INOUT" ? p.Value : DBNull.Value);
			if (p.Output) outputs.Add((p, i, v));
		}
		for (int i = 0; i < declared.Count; i++)
			if (args[i] == "NULL" && declared[i].Mode != "IN") { args[i] = "@__x" + i; sql.Append($"SET @__x{i} = NULL; "); }
		c.CommandText = sql + $"CALL `{name.Replace("`", "``")}`({string.Join(", ", args)})";
		Results(c, w, 0xFF);
		if (outputs.Count == 0) return;
		using var o = new MySqlCommand("SELECT " + string.Join(", ", outputs.Select(x => x.Var)), db);
		using var rd = o.ExecuteReader();
		rd.Read();
		for (int i = 0; i < outputs.Count; i++)
		{
			var (p, ordinal, _) = outputs[i];
			var t = TdsType.ForParameter(p);
			w.Byte(0xAC); w.UShort(ordinal); w.BVarChar(p.Name); w.Byte(1); w.Int(0); w.UShort(0x0001);
			t.WriteTypeInfo(w);
			t.WriteValue(w, rd.GetValue(i));
		}
	}

	/// <summary>A MariaDB (or stand-in) error as the SQL Server error the client's code checks.</summary>
	SqlError Map(Exception e)
	{
		if (e is SqlError s) return s;
		if (e is not MySqlException m) return new SqlError(50000, e.Message);
		string msg = m.Message;
		string Constraint() => System.Text.RegularExpressions.Regex.Match(msg, "CONSTRAINT `([^`]+)`") is { Success: true } x ? x.Groups[1].Value : "";
		string Table() => System.Text.RegularExpressions.Regex.Match(msg, @"`[^`]+`\.`([^`]+)`") is { Success: true } x ? x.Groups[1].Value : "";
		switch (m.Number)
		{
			case 1062: // duplicate entry ... for key 'name'
				// a unique index that SQL Server reports as 2601 (not a constraint, 2627) carries the comment '2601'
				var key = System.Text.RegularExpressions.Regex.Match(msg, @"for key '(?:[^'.]*\.)?([^']+)'").Groups[1].Value;
				if (Scalar("SELECT INDEX_COMMENT FROM information_schema.STATISTICS WHERE TABLE_SCHEMA = DATABASE() AND INDEX_NAME = @k LIMIT 1", ("@k", key)) as string == "2601")
					return new SqlError(2601, $"Cannot insert duplicate key row with unique index '{key}'. {msg}", 14);
				// A primary key is reported as a UNIQUE KEY violation here, where SQL Server says
				// PRIMARY KEY and names the table and the duplicate value.
				return new SqlError(2627, $"Violation of UNIQUE KEY constraint '{key}'. Cannot insert duplicate key. {msg}", 14);
			// The statement is always named DELETE here, and INSERT below, even when an UPDATE
			// failed; SQL Server names the statement that ran, and also the database and column.
			case 1451:
				return new SqlError(547, $"The DELETE statement conflicted with the REFERENCE constraint \"{Constraint()}\". The conflict occurred in table \"dbo.{Table()}\".");
			case 1452:
				return new SqlError(547, $"The INSERT statement conflicted with the FOREIGN KEY constraint \"{Constraint()}\". The conflict occurred in table \"dbo.{Table()}\".");
			case 4025: // CONSTRAINT `CK_x` failed for `db`.`table`
				return new SqlError(547, $"The INSERT statement conflicted with the CHECK constraint \"{Constraint()}\". The conflict occurred in table \"dbo.{Table()}\".");
			case 1213: return new SqlError(1205, "Transaction was deadlocked on lock resources with another process and has been chosen as the deadlock victim. Rerun the transaction.", 13);
			case 1205: return new SqlError(1222, "Lock request time out period exceeded.");
			case 1644: return new SqlError(50000, msg);
			case 1305: return new SqlError(2812, msg);
			case 1264: case 1690: return new SqlError(8115, "Arithmetic overflow error. " + msg);
			case 1146: return new SqlError(208, "Invalid object name. " + msg);
			case 1054: return new SqlError(207, "Invalid column name. " + msg);
			case 1142: case 1370: case 1044: return new SqlError(229, msg, 14);
			// A cancelled statement gets this error token here; SQL Server only acknowledges the
			// attention.
			case 1317: return new SqlError(0, "Operation cancelled by user.", 11);
			default: return new SqlError(m.Number, msg);
		}
	}
}
