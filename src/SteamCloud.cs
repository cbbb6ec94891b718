using UnityEngine;
using Steamworks;

/// <summary>
/// Scene singleton for the game's save file in Steam Cloud.
/// </summary>
public class SteamCloud : MonoBehaviour
{
    // The name of the save file in the user's Steam Cloud.
    public const string cloudFileName = "save.dat";

    private static SteamCloud instance = null;

    public static SteamCloud GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("Could not get SteamCloud instance because it does not exists! Are you sure there is a SteamCloud in the scene?");
        }
        return instance;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("It looks like there are two SteamClouds in this scene. This should not happen!");
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Removes the save file from the cloud so a reset save is not brought back from there.
    /// </summary>
    public void deleteCloudFile()
    {
        if (SteamRemoteStorage.FileExists(cloudFileName))
        {
            bool deleted = SteamRemoteStorage.FileDelete(cloudFileName);
            Debug.Log("Deleting cloud file " + cloudFileName + ": " + deleted);
        }
    }
}
