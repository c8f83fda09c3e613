// Stand-ins for the sign-in and sharing plug-ins (GameCenterManager, FacebookManager,
// KongregateManager, TwitterManager): nobody is ever signed in, and nothing is posted, tweeted or
// submitted.
public static class GameCenterManager
{
    public static bool IsAuthenticated => false;
    public static string Id => string.Empty;
    public static void ReportScore(string board, long score) { }
}

public static class FacebookManager
{
    public static bool IsAuthenticated => false;
    public static string FacebookId => string.Empty;
    public static void Post(string message) { }
}

public static class KongregateManager
{
    public static bool IsAuthenticated => false;
    public static string Id => string.Empty;
    public static void Submit(string statistic, int value) { }
}

public static class TwitterManager
{
    public static void Tweet(string message, string extra) { }
}
