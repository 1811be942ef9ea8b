// The game's web addresses come from the RR_WEB_SERVER setting; unless it is set, the host points it at the
// stand-in web server (stubs/WebServer), started here on a free port of this machine, so no run reaches the
// fixed addresses that the code names.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using WebServer;

namespace Host
{
    public static class WebServerSetting
    {
        public const string Name = "RR_WEB_SERVER";

        private static StandInServer server;

        public static void PointAtThisMachine()
        {
            if (Environment.GetEnvironmentVariable(Name) != null || server != null)
            {
                return;
            }
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new StandInServer(port, Path.Combine(AppContext.BaseDirectory, "data"));
            Environment.SetEnvironmentVariable(Name, server.Address.TrimEnd('/'));
        }
    }
}
