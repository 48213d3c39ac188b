// Stand-in for the game's server: its settings file (key=value lines, '#' starts a comment).
using System;
using System.Collections.Generic;
using System.IO;
using Dorvimex.Game.Utilities;

namespace StandInServer
{
    public class ServerSettings
    {
        public int Port = 5055;
        public string PlayerFile = "player.json";
        /// <summary>The server's events (XWholeDatas lists as JSON).</summary>
        public string EventsFile = "events.json";
        /// <summary>The version the server accepts; null accepts the client's own.</summary>
        public Version Version;
        public Dictionary<int, ServerStatus> Servers = new Dictionary<int, ServerStatus>();

        public static ServerSettings Load(string path)
        {
            var settings = new ServerSettings();
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("#") || eq < 0)
                {
                    continue;
                }
                string key = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();
                switch (key)
                {
                    case "port": settings.Port = int.Parse(value); break;
                    case "player": settings.PlayerFile = Path.Combine(dir, value); break;
                    case "events": settings.EventsFile = Path.Combine(dir, value); break;
                    case "version": settings.Version = value.Length == 0 ? null : new Version(value); break;
                    case "servers":
                        foreach (string pair in value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            string[] parts = pair.Split(':');
                            settings.Servers[int.Parse(parts[0])] = (ServerStatus)Enum.Parse(typeof(ServerStatus), parts[1]);
                        }
                        break;
                }
            }
            return settings;
        }
    }
}
