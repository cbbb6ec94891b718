/*
 * Initializes the social layer and starts local player sign-in at Start.
 */
using UnityEngine;

public class iO_SocialComponent : MonoBehaviour
{
    void Start ()
    {
        iO.Social.Initialize();
        iO.Social.AuthenticateLocalPlayer();
    }
}
