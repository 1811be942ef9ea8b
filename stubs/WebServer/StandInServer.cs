// Stand-in for the game's web servers (the studio's roadRedemption PHP endpoints and its crash-upload server), on this
// machine only. It answers from its own data folder:
//   multiplayer.php              the online switch: the text of data/multiplayer.txt (TRUE, FALSE, SOON, HIDE or OPTIONS)
//   ServerJoinLog.php?...        logs the join attempt (its query) to data/serverjoins.log; answers LOGGED
//   GetRiderNamesFromServer.php  the rider names for owners of the game: ownership can't be verified here, so it always
//                                answers UNABLE_TO_VERIFY_RR_OWNERSHIP
//   roadRedemptionDebugUpload.php  a crash report (POST): the body is kept in data/uploads/; answers UPLOADED
//   FindServer.php               the game servers that are up: the text of data/servers.txt, one server a line
//                                ("ipAddress port numberOfPlayers maxNumberOfPlayers"), whatever the query asks
// Endpoints are matched by their file name, whatever folder the address names.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace WebServer
{
    public sealed class StandInServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFolder;
        private readonly Thread thread;

        public StandInServer(int port, string dataFolder)
        {
            this.dataFolder = dataFolder;
            Address = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Address);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public string Address { get; private set; }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                string answer = Answer(context.Request);
                byte[] body = Encoding.UTF8.GetBytes(answer ?? string.Empty);
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private string Answer(HttpListenerRequest request)
        {
            switch (Path.GetFileName(request.Url.AbsolutePath))
            {
                case "multiplayer.php":
                    return File.ReadAllText(Path.Combine(dataFolder, "multiplayer.txt")).Trim();
                case "ServerJoinLog.php":
                    File.AppendAllText(Path.Combine(dataFolder, "serverjoins.log"), request.Url.Query.TrimStart('?') + Environment.NewLine);
                    return "LOGGED";
                case "FindServer.php":
                    return File.ReadAllText(Path.Combine(dataFolder, "servers.txt"));
                case "GetRiderNamesFromServer.php":
                    return "UNABLE_TO_VERIFY_RR_OWNERSHIP";
                case "roadRedemptionDebugUpload.php":
                    string uploads = Path.Combine(dataFolder, "uploads");
                    Directory.CreateDirectory(uploads);
                    using (FileStream file = File.Create(Path.Combine(uploads, DateTime.UtcNow.Ticks + ".upload")))
                    {
                        request.InputStream.CopyTo(file);
                    }
                    return "UPLOADED";
                default:
                    return null;
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        /* Runs the server until standard input ends: dotnet run --project stubs/WebServer [port]. */
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            using (StandInServer server = new StandInServer(port, Path.Combine(AppContext.BaseDirectory, "data")))
            {
                Console.WriteLine("Stand-in web server on " + server.Address);
                while (Console.ReadLine() != null)
                {
                }
            }
        }
    }
}
