using UnityEngine;

namespace iO {
/// <summary>
/// Static front end for the platform implementation. When socialImpl is null, every call only logs,
/// and the player counts as authenticated.
/// </summary>
public static class Social
{
#region private params
    /// <summary>
    /// The iOS player bridges to the native plugin; elsewhere, the editor included, it is null, so
    /// every call takes the log-only path.
    /// </summary>
#if UNITY_IPHONE && !UNITY_EDITOR
    private static ISocial socialImpl = new Social_iOS();
#else
    private static ISocial socialImpl = null;
#endif
#endregion

#region public methodss
    public static void Initialize ()
    {   if(socialImpl != null)
        {   socialImpl.Initialize();
        } else
        {   Log("No social implementation for this platform. Initialize does nothing!");
        }
    }

    public static void AuthenticateLocalPlayer ()
    {   if(socialImpl != null)
        {   socialImpl.AuthenticateLocalPlayer();
        } else
        {   Log("No social implementation for this platform. Player is always authenticated. Note that it might take more time on the actual device!");
        }
    }

    public static bool IsLocalPlayerAuthenticated ()
    {   if(socialImpl != null)
        {   return socialImpl.IsLocalPlayerAuthenticated();
        } else
        {   Log("No social implementation for this platform. Local player is always authenticated for debugging puproses.");
            // Returning true with no implementation lets the submit and show paths run in the
            // editor and only log.
            return true;
        }
    }

    /// <summary>
    /// Each action checks authentication first, so nothing reaches the implementation before login.
    /// </summary>
    public static void SubmitLeaderboardScore (long score, string leaderboardId)
    {   if(IsLocalPlayerAuthenticated())
        {   Log("Submitting score: {0} to leaderboard: {1}", score, leaderboardId);
            if(socialImpl != null)
            {   socialImpl.SubmitLeaderboardScore(score, leaderboardId);
            }
        } else
        {   Log("Could not submit score: {0} to leaderboard: {1} because the player is not authenticated!", score, leaderboardId);
        }
    }

    public static void ShowLeaderboard (string leaderboardId)
    {   if(IsLocalPlayerAuthenticated())
        {   Log("Showing leaderboard: {0}", leaderboardId);
            if(socialImpl != null)
            {   socialImpl.ShowLeaderboard(leaderboardId);
            }
        } else
        {   Log("Could not show leaderboard: {0} because the player is not authenticated!", leaderboardId);
        }
    }

    public static void SubmitAchievementProgress (string achievementId, float achievementProgress)
    {   if(IsLocalPlayerAuthenticated())
        {   Log("Submitting achievement progress {0} for achievement id: {1}", achievementProgress, achievementId);
            if(socialImpl != null)
            {   socialImpl.SubmitAchievementProgress(achievementId, achievementProgress);
            }
        } else
        {   Log("Could not submit achievement progress {0} for achievement id: {1} because the player is not authenticated!", achievementProgress, achievementId);
        }
    }

    public static void ResetAllAchievements ()
    {   if(IsLocalPlayerAuthenticated())
        {   Log("Resetting all achievements");
            if(socialImpl != null)
            {   socialImpl.ResetAllAchievements();
            }
        } else
        {   Log("Could not reset the achievements because the player is not authenticated!");
        }
    }

    public static void ShowAchievements ()
    {   if(IsLocalPlayerAuthenticated())
        {   Log("Showing achievments");
            if(socialImpl != null)
            {   socialImpl.ShowAchievements();
            }
        } else
        {   Log("Could not show achievments because the player is not authenticated!");
        }
    }
#endregion

#region helpers
    /// <summary>
    /// The message goes through string.Format, so literal braces in msg must be doubled.
    /// </summary>
    static void Log (string msg, params object[] args)
    {
        UnityEngine.Debug.Log(string.Format(msg, args));
    }
#endregion
}
}
