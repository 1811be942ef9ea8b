using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using WebServer;

namespace Tests.Online
{
    /* The stand-in web server on a free 127.0.0.1 port with its own data folder; RR_WEB_SERVER points the game at it. */
    public sealed class WebServerFixture : IDisposable
    {
        public readonly string DataFolder = Directory.CreateTempSubdirectory("rr-web").FullName;
        private readonly StandInServer server;
        private readonly string previousAddress = Environment.GetEnvironmentVariable(Host.WebServerSetting.Name);

        public WebServerFixture()
        {
            server = new StandInServer(FreePort(), DataFolder);
            Environment.SetEnvironmentVariable(Host.WebServerSetting.Name, server.Address.TrimEnd('/'));
        }

        public void Write(string file, string text)
        {
            File.WriteAllText(Path.Combine(DataFolder, file), text);
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /* Runs frames until the condition holds (the web request runs in the background), at most five seconds. */
        public static void FramesUntil(Func<bool> condition)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            while (!condition() && DateTime.UtcNow < end)
            {
                EngineLoop.Frame(Host.Program.FrameTime);
                System.Threading.Thread.Sleep(5);
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(Host.WebServerSetting.Name, previousAddress);
            server.Dispose();
        }
    }
}
