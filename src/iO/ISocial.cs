namespace iO {
/// <summary>
/// A platform's social service (leaderboards and achievements), as iO.Social calls it.
/// </summary>
public interface ISocial
{
    void Initialize ();
    void AuthenticateLocalPlayer ();
    bool IsLocalPlayerAuthenticated ();
    void SubmitLeaderboardScore (long score, string leaderboardId);
    void ShowLeaderboard (string leaderboardId);
    void SubmitAchievementProgress (string achievementId, float achievementProgress);
    void ResetAllAchievements ();
    void ShowAchievements ();
}
}
