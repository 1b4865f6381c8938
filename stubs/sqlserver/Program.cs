// SQL Server stand-in (TDS on SQLite), not SQL Server: entry point. Listens on 127.0.0.1:<port>,
// one thread per client connection; storage and T-SQL are the engine's (Engine*.cs).
// Usage: sqlserver --port 14330 --data <dir> [--verbose]
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 14330; string data = "."; bool verbose = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--verbose" || args[i] == "-v") verbose = true;
                else { Console.Error.WriteLine("usage: sqlserver --port N --data DIR [--verbose]"); return 2; }
            }
            data = Path.GetFullPath(data);
            Directory.CreateDirectory(data);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"SQL Server stand-in (TDS on SQLite) listening on 127.0.0.1:{port}, data in {data}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                var conn = new TdsConnection(client, data, verbose);
                new Thread(conn.Run) { IsBackground = true }.Start();
            }
        }
    }
}
