using UnityEngine;
using Steamworks;

/// <summary>
/// Opens Steam's overlay on store pages. StoreMenu finds it in the scene while Steam is initialized.
/// </summary>
public class SteamFriendsTest : MonoBehaviour
{
    public void ActivateGameOverlayToStore(uint appID)
    {
        SteamFriends.ActivateGameOverlayToStore(new AppId_t(appID), EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
    }
}
