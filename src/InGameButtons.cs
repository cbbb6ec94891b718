/*
 * Drives the in-game pause and restart buttons and the R restart key, and opens the completed menu
 * when the level manager reports completion. Pausing sets the level manager's paused flag and
 * deactivates the input manager's object; unpausing reverses both and hides the background camera.
 * Restart first closes the pause menu and unpauses if needed, then reloads the current level.
 */
using UnityEngine;

public class InGameButtons : MonoBehaviour {
    public Camera backgroundCamera;

    public InGamePauzedMenu inGamePauzedMenu;
    public InGameCompletedMenu inGameCompletedMenu;

    public UIButton pauzeButton;
    public UIButton restartButton;
	void Start() {
        UIEventListener.Get(pauzeButton.gameObject).onClick = OnPauze;
        UIEventListener.Get(restartButton.gameObject).onClick = OnRestart;

        // Subscribed in Start; OnCompleted pauses the level, shows the completed menu and hides
        // these buttons.
        LevelManager.Instance.Completed += OnCompleted;
	}
	void Update() {
        if(Input.GetKeyDown(KeyCode.R)) {
            OnRestart();
        }
	}

    void OnPauze(GameObject obj) {
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Pause");
        }

        // The same button both opens and closes the pause menu, depending on the paused flag.
        if(LevelManager.Instance.IsLevelPauzed) {
            inGamePauzedMenu.Disable();

            UnPauzeGame();
        } else {
            inGamePauzedMenu.Enable();
			
            PauzeGame();
        }
    }
    void OnRestart() {
        if(LevelManager.Instance.IsLevelPauzed) {
            inGamePauzedMenu.Disable();

            UnPauzeGame();
        }

        LevelManager.Instance.LoadLevel(LevelManager.Instance.CurrentLevel);
    }
    /// <summary>
    /// Click handler for the restart button; the R key calls the parameterless overload, which
    /// plays no sound.
    /// </summary>
    void OnRestart(GameObject obj) {
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Pause");
        }

        OnRestart();
    }

    public void Enable() {
        NGUITools.SetActive(gameObject, true);
        // Without touch input and outside the web player the object is active but its child
        // buttons are hidden.
        if(!Game.IsTouchEnabled && !Application.isWebPlayer) {
            NGUITools.SetActiveChildren(gameObject, false);
        }
    }
    public void Disable() {
        NGUITools.SetActive(gameObject, false);
    }

    private void OnCompleted() {
        LevelManager.Instance.IsLevelPauzed = true;
        inGameCompletedMenu.Enable();

        Disable();
    }

    private void OnCancel() {
        OnPauze(gameObject);
    }

    public void PauzeGame() {
        LevelManager.Instance.IsLevelPauzed = true;
        iO.InputManager.Instance.gameObject.SetActive(false);
    }

    public void UnPauzeGame() {
        LevelManager.Instance.IsLevelPauzed = false;
        iO.InputManager.Instance.gameObject.SetActive(true);
        backgroundCamera.enabled = false;
    }
}
