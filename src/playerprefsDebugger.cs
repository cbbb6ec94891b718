/*
 * Lets a tester wipe all saved PlayerPrefs. Releasing the back-quote key deletes them and changes
 * the on-screen label. The next release only brings the prompt back, so deleting again takes two
 * presses.
 */
using UnityEngine;

public class playerprefsDebugger : MonoBehaviour {
    
    private bool showDeleteMessage = true;
    
    void Update () {
        if (Input.GetKeyUp(KeyCode.BackQuote)) {
            if (showDeleteMessage) {
                DeletePlayerprefs();
            } else {
                showDeleteMessage = true;
            }
        }
    }
    
    private void DeletePlayerprefs() {
        Debug.Log("Delete PlayerPrefs");
        PlayerPrefs.DeleteAll();
        showDeleteMessage = false;
    }
    
    void OnGUI() {
        if (showDeleteMessage) {
            GUILayout.Label("Press ~ to delete playerprefs");
        } else {
            GUILayout.Label("Playerprefs deleted. Press ~ to refresh or restart the game to see results");
        }
    }
}
