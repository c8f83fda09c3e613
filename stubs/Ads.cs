// Stand-in for the ad plug-in (AdManager); no ad is ever shown.
public static class AdManager
{
    public enum AdSize { Banner }
    public enum AdPosition { TopCenter, BottomCenter }

    public static void CreateAd(AdSize size, AdPosition portrait, AdPosition landscape, bool show) { }
    public static void ShowAd() { }
    public static void HideAd() { }
}
