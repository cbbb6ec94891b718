using UnityEngine;

//Script functional: Finds Height/Width of the screen, renders it on the HUD GUI (as text).
public class HUDRES : MonoBehaviour
{
    /// <summary>
    /// Disabling stops Update from touching a missing GUIText every frame.
    /// </summary>
    void Start()
    {
        //Checks if this has its own guitext
        if (!guiText)
        {
            Debug.Log("UtilityResolution needs a GUIText component!", this);
            enabled = false;
            return;
        }

    }

    /// <summary>
    /// Refreshed every frame so the text follows resolution changes.
    /// </summary>
    void Update()
    {
        guiText.text = string.Format("{0}x{1}", Screen.width, Screen.height);
    }
}
