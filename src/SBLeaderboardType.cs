/// <summary>
/// The different categories on the leaderboard
/// </summary>
public enum SBLeaderboardType
{
    /// <summary>
    /// Values start at 0 and follow this declared order.
    /// </summary>
    Rank,
    Wages,
    Work_Time,
    Burgers_Served,
    Best_Burger,
    Highest_Order
}
