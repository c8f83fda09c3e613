public class Core 
{
    /// <summary>
    /// Server address for the network code.
    /// </summary>
    public const string ServerURL = "http://203.0.113.10:65065";
    public const bool LoggingEnabled = false;
}
