// A plain stand-in for Microsoft SQL Server, which this machine lacks. It listens on 127.0.0.1 at
// the port given on its command line and speaks enough of TDS, SQL Server's protocol, for Mono's
// System.Data.SqlClient. The statements it receives are run for real by SQLite, each database
// being the file <database>.sqlite in the data folder.
//
//   SqlServer.exe <port> [<data folder>]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: SqlServer.exe <port> [<data folder>]");
                return 2;
            }
            string dataFolder = Path.GetFullPath(args.Length > 1 ? args[1] : ".");
            Directory.CreateDirectory(dataFolder);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:{0}, data in {1}", port, dataFolder);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new TdsSession(client, dataFolder).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
