/*
 * Bridges the ISocial calls to native functions linked into the iOS player under the names
 * declared with DllImport("__Internal"). Initialize stores this object in a static field and hands
 * two static callback methods to the native side, which calls them when the local player is
 * authenticated or a score submission finishes. Each callback forwards to the stored instance,
 * which only logs. Initialize must run before either callback fires, because the callbacks read
 * instance without a null check.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

/// <summary>
/// Exposes the functionality of this C# script to iOS so we can use it in Objective-C
/// </summary>
public class MonoPInvokeCallbackAttribute : System.Attribute
{
	private Type type;
	/// <summary>
	/// Static methods handed to native code as callbacks carry this attribute so that ahead-of-time
	/// compilation on iOS produces native-callable entry points for them; the type argument names
	/// the delegate they match.
	/// </summary>
	public MonoPInvokeCallbackAttribute(Type t)
	{
		type = t;
	}
}

namespace iO
{
    /// <summary>
    /// The only purpose of this class is to bridge the functionality declared in ISocial.cs
    /// with the actual functionality that is implemented in Objective-C
    /// </summary>
    public class Social_iOS : ISocial
    {
    #region Bridging
        /// <summary>
        /// Static because native code calls back into static methods; the callbacks use it to reach
        /// the object that Initialize registered. It stays null until Initialize runs.
        /// </summary>
        private static Social_iOS instance;

        delegate void LocalPlayerAuthenticatedCallback();
        /// <summary>
        /// The native side reports through submittedCorrectly whether the last score submission
        /// succeeded.
        /// </summary>
        delegate void LeaderboardScoreSubmittedCallback(bool submittedCorrectly);

        [DllImport("__Internal")] private static extern void SocialPlugin_Initialize(LocalPlayerAuthenticatedCallback authenticationCallback, LeaderboardScoreSubmittedCallback leaderboardCallback);
        [DllImport("__Internal")] private static extern void SocialPlugin_AuthenticateLocalPlayer();
        /// <summary>
        /// Asks the native side for the authentication state on each call; nothing is cached here.
        /// </summary>
        [DllImport("__Internal")] private static extern bool SocialPlugin_IsLocalPlayerAuthenticated();
        [DllImport("__Internal")] private static extern void SocialPlugin_SubmitLeaderboardScore(long score, string leaderboardId);
        [DllImport("__Internal")] private static extern void SocialPlugin_ShowLeaderboard(string leaderboardId);
        [DllImport("__Internal")] private static extern void SocialPlugin_SubmitAchievementProgress(string achievementId, float achievementProgress);
        [DllImport("__Internal")] private static extern void SocialPlugin_ResetAllAchievements();
        [DllImport("__Internal")] private static extern void SocialPlugin_ShowAchievements();
    #endregion

        // ISocial.cs implementation
        public void Initialize ()
        {   Debug.Log("Initializing Social_iOS plugin!");
            instance = this;

            // Passes the static methods, converted to the two delegate types, so native code can
            // call back later.
            SocialPlugin_Initialize(OnLocalPlayerAuthenticatedCallback, OnLeaderboardScoreSubmittedCallback);
        }

        public void AuthenticateLocalPlayer ()
        {   SocialPlugin_AuthenticateLocalPlayer();
        }

        public bool IsLocalPlayerAuthenticated ()
        {   return SocialPlugin_IsLocalPlayerAuthenticated();
        }

        public void SubmitLeaderboardScore (long score, string leaderboardId)
        {   SocialPlugin_SubmitLeaderboardScore(score, leaderboardId);
        }

        public void ShowLeaderboard(string leaderboardId)
        {   SocialPlugin_ShowLeaderboard(leaderboardId);
        }

        public void SubmitAchievementProgress (string achievementId, float achievementProgress)
        {   SocialPlugin_SubmitAchievementProgress(achievementId, achievementProgress);
        }

        public void ResetAllAchievements ()
        {   SocialPlugin_ResetAllAchievements();
        }

        public void ShowAchievements ()
        {   SocialPlugin_ShowAchievements();
        }

        public void OnLocalPlayerAuthenticated()
        {   Debug.Log("[Social iOS] Local player authenticated!");
        }

        public void OnLeaderboardScoreSubmitted(bool submittedCorrectly)
        {   Debug.Log("[Social iOS] leaderboard score "+(submittedCorrectly?"submitted correctly!":"failed to submit!"));
        }

        // Called from Objective-C
        [MonoPInvokeCallback(typeof(LocalPlayerAuthenticatedCallback))]
        public static void OnLocalPlayerAuthenticatedCallback()
        {   instance.OnLocalPlayerAuthenticated();   
        }
        
        // Called from Objective-C
        [MonoPInvokeCallback(typeof(LeaderboardScoreSubmittedCallback))]
        public static void OnLeaderboardScoreSubmittedCallback(bool submittedCorrectly)
        {   instance.OnLeaderboardScoreSubmitted(submittedCorrectly);   
        }
    }
}
