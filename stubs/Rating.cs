// Stand-in for the rating-prompt plug-in (RatingManager): it never asks the player anything.
public static class RatingManager
{
    public static void DoEvent() { }
}
