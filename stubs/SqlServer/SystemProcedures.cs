// Stand-in for Microsoft SQL Server: its own procedures and functions that the program calls (logins, roles,
// IS_MEMBER, IS_SRVROLEMEMBER, SUSER_SID, SERVERPROPERTY, use [db]), done as MariaDB user and role work.
// Logins are MariaDB users 'name'@'%'; database roles are MariaDB roles; db_owner is the role with all rights on the database.
// Where the database keeps SQL Server's catalogue as tables (syslogins, sysusers, sysmembers), they are kept too and answer
// IS_MEMBER and SUSER_SID.
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerStandIn;

public sealed partial class Session
{
	static readonly Regex FunctionQuery = new(@"^\s*SELECT\s+(IS_MEMBER|IS_SRVROLEMEMBER|SUSER_SID|SERVERPROPERTY)\s*\(\s*(?:N?'((?:[^']|'')*)'|(@\w+))?\s*\)\s*;?\s*$", RegexOptions.IgnoreCase);
	static readonly Regex Use = new(@"^\s*use\s+\[?([^\]\s;]+)\]?\s*;?\s*$", RegexOptions.IgnoreCase);
	static readonly Regex GrantViewDefinition = new(@"^\s*GRANT\s+VIEW\s+ANY\s+DEFINITION\b", RegexOptions.IgnoreCase);

	static string Quote(string s) => "'" + (s ?? "").Replace("\\", "\\\\").Replace("'", "''") + "'";
	static string Account(string login) => Quote(login) + "@'%'";
	static string Ident(string s) => "`" + (s ?? "").Replace("`", "``") + "`";

	bool SystemStatement(string text, List<ParamInfo> ps, TdsWriter w, byte doneToken, out long result)
	{
		result = -1;
		var m = FunctionQuery.Match(text);
		if (m.Success)
		{
			string arg = m.Groups[2].Success ? m.Groups[2].Value.Replace("''", "'")
				: m.Groups[3].Success ? Convert.ToString(ps?.FirstOrDefault(p => p.Name.Equals(m.Groups[3].Value, StringComparison.OrdinalIgnoreCase))?.Value) : null;
			SingleValue(w, Function(m.Groups[1].Value.ToUpperInvariant(), arg), doneToken);
			return true;
		}
		m = Use.Match(text);
		if (m.Success)
		{
			string name = m.Groups[1].Value;
			// master holds no program data here: the MariaDB connection stays where it is
			if (!name.Equals("master", StringComparison.OrdinalIgnoreCase)) Exec("USE " + Ident(name));
			w.EnvChange(1, name, database);
			database = name;
			return true;
		}
		if (GrantViewDefinition.IsMatch(text)) { result = 0; return true; }   // MariaDB shows definitions to whoever may run them
		return false;
	}

	object Function(string name, string arg)
	{
		switch (name)
		{
			case "IS_MEMBER":
				if (arg == null || arg.Contains('\\')) return arg == null ? null : 0;   // no Windows groups behind a SQL login
				if (HasCatalogue())
				{
					if (Scalar("SELECT uid FROM sysusers WHERE name = @r AND issqlrole = 1", ("@r", arg)) is not { } role) return null;
					var uid = Scalar("SELECT IF(l.sysadmin, 1, u.uid) FROM syslogins l LEFT JOIN sysusers u ON u.sid = l.sid WHERE l.name = @l", ("@l", user));
					if (uid == null) return 0;
					if (Convert.ToInt32(uid) == 1 && arg.Equals("db_owner", StringComparison.OrdinalIgnoreCase)) return 1;
					return Scalar("SELECT COUNT(*) FROM sysmembers WHERE memberuid = @u AND groupuid = @g", ("@u", uid), ("@g", role)) is long k && k > 0 ? 1 : 0;
				}
				if (Scalar("SELECT COUNT(*) FROM information_schema.APPLICABLE_ROLES WHERE ROLE_NAME = @r", ("@r", arg)) is long n && n > 0) return 1;
				try { return Scalar("SELECT COUNT(*) FROM mysql.user WHERE is_role = 'Y' AND User = @r", ("@r", arg)) is long e && e > 0 ? 0 : null; }
				catch (MySqlException) { return 0; }
			case "IS_SRVROLEMEMBER":
				// Only sysadmin and securityadmin are checked and any other fixed server role
				// gives null, where SQL Server answers 0 or 1 for every valid role and null only
				// for an unknown one.
				string privilege = arg?.ToLowerInvariant() switch { "sysadmin" => "SUPER", "securityadmin" => "CREATE USER", _ => null };
				if (privilege == null) return null;
				return Scalar("SELECT COUNT(*) FROM information_schema.USER_PRIVILEGES WHERE PRIVILEGE_TYPE = @p AND GRANTEE = "
					+ "CONCAT('''', SUBSTRING_INDEX(CURRENT_USER(), '@', 1), '''@''', SUBSTRING_INDEX(CURRENT_USER(), '@', -1), '''')", ("@p", privilege)) is long s && s > 0 ? 1 : 0;
			case "SUSER_SID":
				string login = string.IsNullOrEmpty(arg) ? user : arg;
				if (HasCatalogue()) return Scalar("SELECT sid FROM syslogins WHERE name = @l", ("@l", login));
				bool exists = login.Equals(user, StringComparison.OrdinalIgnoreCase);
				if (!exists)
					try { exists = Scalar("SELECT COUNT(*) FROM mysql.user WHERE is_role = 'N' AND User = @u", ("@u", login)) is long u && u > 0; }
					catch (MySqlException) { }
				return exists ? Sid(login) : null;
			case "SERVERPROPERTY":
				// Version and level are fixed values and the server name is this machine's name,
				// while SQL Server reports its own build and level and, for a named instance,
				// machine\instance.
				return arg?.ToLowerInvariant() switch { "productversion" => "11.0.0.0", "productlevel" => "RTM", "servername" or "machinename" => Environment.MachineName, _ => null };
		}
		return null;
	}

	static byte[] Sid(string login) => MD5.HashData(Encoding.Unicode.GetBytes(login.ToLowerInvariant()));

	bool HasCatalogue() => Scalar("SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME IN ('syslogins', 'sysusers', 'sysmembers')") is long n && n == 3;

	void Catalogue(string sql, string a, string b = null)
	{
		if (HasCatalogue()) Exec(sql, new[] { new MySqlParameter("@a", a), new MySqlParameter("@b", (object)b ?? DBNull.Value) });
	}

	/// <summary>SQL Server's own sp_ procedures called by RPC; false when the name is not one of them.</summary>
	bool SystemProcedure(string name, List<ParamInfo> ps)
	{
		string P(string n) => ps.FirstOrDefault(p => p.Name.Equals(n, StringComparison.OrdinalIgnoreCase))?.Value is { } v and not DBNull ? Convert.ToString(v) : null;
		string login = P("@loginame"), role = P("@rolename"), member = P("@membername");
		try
		{
			switch (name.ToLowerInvariant())
			{
				case "sp_addlogin":
					// Only @loginame and @passwd are read; @defdb, @deflanguage and @sid, which
					// SQL Server's sp_addlogin applies, are ignored here.
					Exec($"CREATE USER {Account(login)} IDENTIFIED BY {Quote(P("@passwd") ?? "")}");
					if (HasCatalogue()) Exec("INSERT INTO syslogins (name, sid) VALUES (@a, @b)", new[] { new MySqlParameter("@a", login), new MySqlParameter("@b", Sid(login)) });
					return true;
				case "sp_droplogin":
				case "sp_revokelogin":
					Exec($"DROP USER {Account(login)}");
					Catalogue("DELETE FROM syslogins WHERE name = @a", login);
					return true;
				case "sp_grantlogin":
					// Every name is reported as not found, unlike SQL Server, which grants a login
					// to an existing Windows account.
					throw new SqlError(15401, $"Windows NT user or group '{login}' not found. Check the name again.", 11);
				case "sp_password":
					if (login == null && P("@old") != password) throw new SqlError(15151, "Old (current) password incorrect for user. The password was not changed.", 16);
					Exec("SET PASSWORD " + (login == null ? "" : "FOR " + Account(login)) + " = PASSWORD(@pw)", new[] { new MySqlParameter("@pw", P("@new") ?? "") });
					if (login == null || login.Equals(user, StringComparison.OrdinalIgnoreCase)) password = P("@new") ?? "";
					return true;
				case "sp_grantdbaccess":
					// The new user gets EXECUTE and SELECT on the whole database, whereas a user
					// added in SQL Server starts with only the rights of public.
					Exec($"GRANT EXECUTE, SELECT ON {Ident(database)}.* TO {Account(login)}");
					Catalogue("INSERT INTO sysusers (uid, name, sid, issqluser, hasdbaccess) SELECT COALESCE(MAX(uid), 4) + 1, @b, "
						+ "(SELECT sid FROM syslogins WHERE name = @a), 1, 1 FROM sysusers WHERE uid BETWEEN 5 AND 16383", login, P("@name_in_db") ?? login);
					return true;
				case "sp_revokedbaccess":
					Catalogue("DELETE m, u FROM sysusers u LEFT JOIN sysmembers m ON m.memberuid = u.uid WHERE u.name = @a", P("@name_in_db"));
					Exec($"REVOKE EXECUTE, SELECT ON {Ident(database)}.* FROM {Account(P("@name_in_db"))}");
					return true;
				case "sp_addrole":
					Exec($"CREATE ROLE {Ident(role)}");
					Catalogue("INSERT INTO sysusers (uid, name, issqlrole, hasdbaccess) SELECT COALESCE(MAX(uid), 16399) + 1, @a, 1, 0 FROM sysusers WHERE uid >= 16400", role);
					return true;
				case "sp_droprole":
					Exec($"DROP ROLE {Ident(role)}");
					Catalogue("DELETE m, u FROM sysusers u LEFT JOIN sysmembers m ON m.groupuid = u.uid WHERE u.name = @a AND u.issqlrole = 1", role);
					return true;
				case "sp_addrolemember":
					Exec($"GRANT {Ident(role)} TO {Account(member)}");
					Catalogue("INSERT IGNORE INTO sysmembers (memberuid, groupuid) SELECT m.uid, r.uid FROM sysusers m JOIN sysusers r ON r.name = @a AND r.issqlrole = 1 WHERE m.name = @b", role, member);
					if (role.Equals("db_owner", StringComparison.OrdinalIgnoreCase)) Exec($"SET DEFAULT ROLE db_owner FOR {Account(member)}");
					return true;
				case "sp_droprolemember":
					Exec($"REVOKE {Ident(role)} FROM {Account(member)}");
					Catalogue("DELETE s FROM sysmembers s JOIN sysusers m ON m.uid = s.memberuid JOIN sysusers r ON r.uid = s.groupuid WHERE r.name = @a AND m.name = @b", role, member);
					return true;
				case "sp_dboption":
					return true;   // auto-close and the like have no MariaDB counterpart
				default:
					return false;
			}
		}
		catch (MySqlException e) when (e.Number is 1396 or 1141 or 1403 or 1959)
		{
			string who = login ?? role ?? member ?? P("@name_in_db");
			throw name.ToLowerInvariant() switch
			{
				"sp_addlogin" => new SqlError(15025, $"The server principal '{who}' already exists."),
				"sp_addrole" => new SqlError(15023, $"User, group, or role '{who}' already exists in the current database."),
				_ => new SqlError(15151, $"Cannot find the principal '{who}', because it does not exist or you do not have permission.")
			};
		}
	}
}
