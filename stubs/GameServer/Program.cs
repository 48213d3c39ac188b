// Stand-in for the game's server: the console entry. Usage: GameServer [port] [settings file]
using System;
using System.IO;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            var settings = ServerSettings.Load(args.Length > 1 ? args[1] : Path.Combine(dir, "server.settings"));
            if (args.Length > 0)
            {
                settings.Port = int.Parse(args[0]);
            }
            var server = new GameServer(settings);
            server.Start();
            Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + server.Port);
            RoomService rooms = RoomService.Start(PhotonServerSettings.ServerPort);
            Console.WriteLine("Room service stand-in listening on 127.0.0.1:" + rooms.Port);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            rooms.Stop();
            server.Stop();
            return 0;
        }
    }
}
