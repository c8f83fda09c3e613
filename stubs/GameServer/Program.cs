// Stand-in for the game server, not the server itself: it listens on a loopback port, reads each
// POST as the game writes it (message type byte, 40-character device id, then for an Event the
// event type byte, its data and the 8-byte little-endian timestamp), prints one line per event
// with its fields decoded, and answers 200 with an empty body.
//
//     dotnet run --project stubs/GameServer [-- PORT]      (default 65065)
using System;
using System.IO;
using System.Net;
using System.Text;

static class GameServer
{
    static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 65065;
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("game server stand-in listening on http://127.0.0.1:" + port);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            Console.WriteLine(Describe(body.ToArray()));
            context.Response.StatusCode = 200;
            context.Response.ContentLength64 = 0;
            context.Response.Close();
        }
    }

    /// <summary>One line for one message; a MatchResult's data is the two characters, the AI flag,
    /// the two scores as 4-byte ints, the AI level and the map.</summary>
    public static string Describe(byte[] b)
    {
        if (b.Length < 41) return "message too short: " + b.Length + " bytes";
        string device = Encoding.Latin1.GetString(b, 1, 40);
        if (b[0] != 0) return "message type " + b[0] + " from " + device;
        if (b.Length < 50) return "event too short: " + b.Length + " bytes";
        int type = b[41];
        byte[] data = b[42..^8];
        long timestamp = BitConverter.ToInt64(b, b.Length - 8);
        string when = DateTimeOffset.FromUnixTimeSeconds(timestamp).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss") + " UTC";
        if (type == 0 && data.Length == 13)
            return string.Format("MatchResult from {0} at {1}: characters {2} and {3}, AI match {4}, scores {5} - {6}, AI level {7}, map {8}",
                device, when, data[0], data[1], data[2] != 0, BitConverter.ToInt32(data, 3), BitConverter.ToInt32(data, 7), data[11], data[12]);
        return "event type " + type + " from " + device + " at " + when + ": " + data.Length + " data bytes";
    }
}
