public class Core 
{
    /// <summary>
    /// Server address for the network code; the GAME_SERVER_URL setting overrides the written one.
    /// </summary>
    public static readonly string ServerURL = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://203.0.113.10:65065";
    public const bool LoggingEnabled = false;
}
