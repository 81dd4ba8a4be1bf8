/// <summary>
/// Holds the identifier string for the top leaderboard as a compile-time constant.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_top = "YOUR_LEADERBOARD_ID";
}
