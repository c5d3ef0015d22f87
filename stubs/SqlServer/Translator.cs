// Stand-in for Microsoft SQL Server: the small T-SQL to MariaDB translation for batches and sp_executesql text:
// [x] -> `x`, dbo. dropped, N'..' -> '..', SELECT TOP n -> LIMIT n, GETDATE() -> NOW(), ISNULL( -> IFNULL(,
// syscolumns -> MariaDB's catalogue. @name stays: a bound parameter, else a session variable.
using System.Text;

namespace SqlServerStandIn;

public static class Translator
{
	static readonly Dictionary<string, string> Words = new(StringComparer.OrdinalIgnoreCase)
	{
		["GETDATE"] = "NOW", ["ISNULL"] = "IFNULL", ["syscolumns"] = "information_schema.COLUMNS"
	};

	public static string Translate(string sql)
	{
		var o = new StringBuilder();
		string limit = null, lastWord = null;
		int depth = 0, i = 0;
		void EndStatement() { if (limit != null) { o.Append(" LIMIT ").Append(limit); limit = null; } }
		while (i < sql.Length)
		{
			char ch = sql[i];
			if (ch == '\'' || ((ch == 'N' || ch == 'n') && i + 1 < sql.Length && sql[i + 1] == '\'' && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]))))
			{
				if (ch != '\'') i++;
				int start = i++;
				while (i < sql.Length) { if (sql[i] == '\'') { if (i + 1 < sql.Length && sql[i + 1] == '\'') i += 2; else { i++; break; } } else i++; }
				o.Append(sql, start, i - start).Replace("\\", "\\\\", o.Length - (i - start), i - start);
				continue;
			}
			if (ch == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
			{
				while (i < sql.Length && sql[i] != '\n') o.Append(sql[i++]);
				continue;
			}
			if (ch == '[' || char.IsLetter(ch) || ch == '_' || ch == '@' || ch == '#')
			{
				int start = i;
				string word;
				if (ch == '[')
				{
					int end = sql.IndexOf(']', i);
					if (end < 0) end = sql.Length - 1;
					word = sql.Substring(i + 1, end - i - 1);
					i = end + 1;
					if (word.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i < sql.Length && sql[i] == '.') { i++; continue; }
					o.Append('`').Append(word.Replace("`", "``")).Append('`');
					lastWord = word;
					continue;
				}
				while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
				word = sql.Substring(start, i - start);
				if (word.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i < sql.Length && sql[i] == '.') { i++; continue; }
				if (word.Equals("TOP", StringComparison.OrdinalIgnoreCase) && lastWord != null
					&& (lastWord.Equals("SELECT", StringComparison.OrdinalIgnoreCase) || lastWord.Equals("DISTINCT", StringComparison.OrdinalIgnoreCase)))
				{
					int j = i;
					while (j < sql.Length && (char.IsWhiteSpace(sql[j]) || sql[j] == '(')) j++;
					int k = j;
					while (k < sql.Length && char.IsDigit(sql[k])) k++;
					// Only a literal count becomes LIMIT; TOP (@n) and TOP n PERCENT, which SQL
					// Server accepts, pass through unchanged.
					if (k > j)
					{
						limit = sql.Substring(j, k - j);
						while (k < sql.Length && (char.IsWhiteSpace(sql[k]) || sql[k] == ')')) k++;
						i = k;
						o.Append(' ');
						continue;
					}
				}
				if (word.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase)) word = "LAST_INSERT_ID()";
				else if (Words.TryGetValue(word, out var mapped)) word = mapped;
				o.Append(word);
				lastWord = word;
				continue;
			}
			if (ch == '(') depth++;
			if (ch == ')') depth--;
			if (ch == ';' && depth == 0) EndStatement();
			o.Append(ch);
			i++;
		}
		EndStatement();
		return o.ToString();
	}
}
