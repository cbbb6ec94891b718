using UnityEngine;
using System.Collections;

/// <summary>
/// This script is used to get a better idea of how the ioSocial framework works or to debug it
/// </summary>
public class iO_SocialTest : MonoBehaviour
{
    bool doneOnce = false;

    void Start ()
    {
        Debug.Log("Start >> Social Init + Auth");
        iO.Social.Initialize();
        iO.Social.AuthenticateLocalPlayer();
        Debug.Log("Done >> Social Init + Auth");
    }

    void Update()
    {
        if (doneOnce == false)
        {
            // Submits once, on the first frame the player is authenticated. The coroutine waits 2
            // s before submitting.
            if(iO.Social.IsLocalPlayerAuthenticated())
            {
                StartCoroutine(SubmitAchievementRoutine());
                doneOnce = true;
            }
        }
    }

    IEnumerator SubmitAchievementRoutine()
    {
        yield return new WaitForSeconds(2.0f);

        iO.Social.SubmitAchievementProgress("iO.achCompleteTrial", 100);
        Debug.Log("Submitted achievement!");

        iO.Social.SubmitLeaderboardScore(10000, "iO.level8");
    }
}
