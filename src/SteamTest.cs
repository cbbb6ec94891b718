using UnityEngine;
using Steamworks;

/// <summary>
/// Scene singleton that starts Steam, pumps its callbacks every frame and shuts it down on quit.
/// Which edition runs and whether the DLC is there are asked from Steam once, in Awake.
/// </summary>
public class SteamTest : MonoBehaviour
{
    // Steam app ids of the full game, its free demo and the DLC pack.
    public const uint mainGameID = 1000;
    public const uint demoGameID = 1001;
    public const uint dlcID = 1002;

    // SteamAPI.Init's answer: false when no Steam client is running.
    public static bool Initialized;

    // Without Steam's answer the game counts as the demo with no DLC.
    public bool demoVersion = true;
    public bool dlcBought = false;

    private static SteamTest instance = null;

    public static SteamTest Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// The first instance keeps Steam for the whole run; a second one destroys itself.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Debug.LogError("It looks like there are two SteamTests in this scene. This should not happen!");
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        Initialized = SteamAPI.Init();
        if (Initialized)
        {
            demoVersion = SteamUtils.GetAppID().m_AppId == demoGameID;
            dlcBought = SteamApps.BIsDlcInstalled(new AppId_t(dlcID));
        }
        else
        {
            Debug.LogError("SteamAPI.Init failed: is Steam running?");
        }
    }

    void Update()
    {
        if (Initialized && instance == this)
        {
            SteamAPI.RunCallbacks();
        }
    }

    void OnApplicationQuit()
    {
        ShutdownSteam();
    }

    void OnDestroy()
    {
        ShutdownSteam();
    }

    private void ShutdownSteam()
    {
        if (instance != this)
            return;

        instance = null;
        if (Initialized)
        {
            SteamAPI.Shutdown();
            Initialized = false;
        }
    }
}
