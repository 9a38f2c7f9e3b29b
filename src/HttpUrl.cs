/// <summary>
/// The game server's paths that callers fill in with string.Format, under the API root (HttpApi.Request).
/// </summary>
public static class HttpUrl
{
    /// <summary>A single league's standings ordered by a stat: {0} the user's league id, {1} the stat (PlayerStatType as int).</summary>
    public const string SINGLE_LEAGUE_STANDING = "/single-league-standing/{0}/{1}";
}
