/*
 * Lets the player pick one of the input manager's selectable control schemes from a horizontal row
 * of buttons. Start clones the template item button once per scheme and wires each clone to
 * OnItemButton. A click, Forward or Reverse sets Selection, which writes the index back to
 * InputManager.PreferredControlScheme and enlarges the chosen button. OnEnable loads the controls
 * level unpaused, turns input and its help overlay on and hides the background camera; OnDisable
 * undoes those steps. OnBack or Escape returns to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using iO;
public class ControlsSelectionMenu : MonoBehaviour {
    public Camera backgroundCamera;
    public MainMenu mainMenu;
    public GameObject backButton;
    public GameObject itemButton;
    /// <summary>
    /// Clones of the template button, kept in the same order as
    /// InputManager.selectableControlSchemes, so a list index is a control scheme index.
    /// </summary>
    private List<GameObject> itemButtons;
    private int selection;

    public string normalItemSprite = "optional_graphic";
    public string activeItemSprite = "active_graphic";

    /// <summary>
    /// Horizontal distance in local units between neighbouring item buttons.
    /// </summary>
    public float itemButtonOffset = 300f;
    void Start() {
        // The buttons must exist before the listeners below are attached and before FocusButton
        // indexes into itemButtons.
        SpawnItemButtons();

        UIEventListener.Get(backButton.gameObject).onClick = OnBack;
        for(int i = 0; i < itemButtons.Count; i++) {
            UIEventListener.Get(itemButtons[i].gameObject).onClick = OnItemButton;
            FocusButton(InputManager.Instance.PreferredControlScheme);
        }
    }
    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            OnBack(gameObject);
        }
    }
    public void OnEnable() {
        LevelManager levelManager = LevelManager.Instance;
        levelManager.LoadControlsLevel();
        levelManager.IsLevelPauzed = false;

        InputManager.Instance.ShowHelpOverlay = true;
        InputManager.Instance.gameObject.SetActive(true);
        backgroundCamera.enabled = false;
    }
    public void OnDisable() {
        InputManager.Instance.gameObject.SetActive(false);
        InputManager.Instance.ShowHelpOverlay = false;
        LevelManager.Instance.UnloadLevel();
        backgroundCamera.enabled = true;
    }

    private void SpawnItemButtons() {
        int itemCount = InputManager.Instance.selectableControlSchemes.Length;

        itemButtons = new List<GameObject>(itemCount);
        for(int i = 0; i < itemCount; i++) {
            GameObject newButton = (GameObject) Instantiate ( itemButton.gameObject );
            newButton.transform.parent = itemButton.transform.parent;
            newButton.transform.localPosition = itemButton.transform.localPosition;
            newButton.transform.localScale = itemButton.transform.localScale;

            Vector3 offset = newButton.transform.localPosition;
            // Centres the row on x = 0 while keeping the template's y and z; with 3 schemes and an
            // offset of 300 the x positions are 0-300 = -300, 300-300 = 0 and 600-300 = 300.
            offset.x = (i * itemButtonOffset) - ((itemCount - 1) * itemButtonOffset * 0.5f);
            newButton.transform.localPosition = offset;

            itemButtons.Insert(i, newButton);
        }

        // The template is destroyed after cloning, so only the clones remain in the row.
        Destroy(itemButton.gameObject);
        // Highlights the scheme the input manager already prefers.
        FocusButton(InputManager.Instance.PreferredControlScheme);

        NGUITools.SetActive(itemButton.gameObject, false);
    }

    public void OnBack(GameObject sender) {
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Cancel");
        }

        // Deactivating this object below also runs OnDisable, which turns input off and re-enables
        // the background camera.
        LevelManager.Instance.UnloadLevel();
        NGUITools.SetActive(mainMenu.gameObject, true);
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Setting the selection stores it, makes it the preferred control scheme and refocuses the
    /// buttons; Forward and Reverse both go through this setter.
    /// </summary>
    int Selection {
        get { return selection; }
        set { 
            selection = value;
            InputManager.Instance.PreferredControlScheme = value;
            
            FocusButton(value);
        }
    }

    public void OnItemButton(GameObject sender) {
        // The clicked button's list index is the scheme index.
        Selection = itemButtons.IndexOf(sender);
    }

    /// <summary>
    /// Resets every button to normal scale and sprite, then tweens the chosen one to twice its size
    /// over 0.2 seconds and gives it the active sprite; index must lie within itemButtons.
    /// </summary>
    void FocusButton(int index) {
        for(int i = 0; i < itemButtons.Count; i++) {
            TweenScale.Begin(itemButtons[i], 0.2f, Vector3.one);
            itemButtons[i].GetComponentInChildren<UISprite>().spriteName = normalItemSprite;
        }
        TweenScale.Begin(itemButtons[index], 0.2f, Vector3.one * 2f);
        itemButtons[index].GetComponentInChildren<UISprite>().spriteName = activeItemSprite;
    }

    public void Forward() {
        // Wraps around: with 3 buttons, selection 2 moves to (2+1)%3 = 0.
        Selection = (Selection + 1) % itemButtons.Count;
    }
    public void Reverse() {
        // Wraps backwards from the first button to the last.
        if(Selection > 0) {
            Selection -= 1;
        } else {
            Selection = itemButtons.Count - 1;
        }
    }
}
