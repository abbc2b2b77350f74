/// <summary>
/// The list a leaderboard request fills.
/// </summary>
public enum Leaderboard
{
    Global,
    Friends
}
