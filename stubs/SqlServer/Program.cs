// Stand-in for Microsoft SQL Server: a TDS endpoint on loopback that hands every request to MariaDB (own code,
// written from the protocol description [MS-TDS]). Settings: arguments key=value, or environment IHR_<KEY>:
//   port=1433                         the TDS port (loopback only)
//   mariadb=Server=127.0.0.1;Port=3306 the MariaDB connection (user, password and database come from each login)
//   database=IHR                      the database when the login names none
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

public sealed class Settings
{
	public int Port = 1433;
	public string MariaDb = "Server=127.0.0.1;Port=3306";
	public string Database = "IHR";
}

public static class Program
{
	public static async Task Main(string[] args)
	{
		var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		foreach (var key in new[] { "port", "mariadb", "database" })
			if (Environment.GetEnvironmentVariable("IHR_" + key.ToUpperInvariant()) is { Length: > 0 } v) values[key] = v;
		foreach (var a in args) { int eq = a.IndexOf('='); if (eq > 0) values[a.Substring(0, eq)] = a.Substring(eq + 1); }
		var s = new Settings();
		if (values.TryGetValue("port", out var port)) s.Port = int.Parse(port);
		if (values.TryGetValue("mariadb", out var m)) s.MariaDb = m;
		if (values.TryGetValue("database", out var d)) s.Database = d;
		var listeners = new List<Task>();
		foreach (var address in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
		{
			var listener = new TcpListener(address, s.Port);
			try { listener.Start(); } catch (SocketException) when (address.Equals(IPAddress.IPv6Loopback)) { continue; }
			listeners.Add(Accept(listener, s));
		}
		Console.WriteLine($"SQL Server stand-in listening on loopback port {s.Port}");
		await Task.WhenAll(listeners);
	}

	static async Task Accept(TcpListener listener, Settings s)
	{
		while (true)
		{
			var client = await listener.AcceptTcpClientAsync();
			client.NoDelay = true;
			_ = Task.Run(() => new Session(client, s).Run());
		}
	}
}
