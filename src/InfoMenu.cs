/*
 * Shows a text asset in a scrollable label and returns to the main menu on back or cancel; next
 * and previous scroll the drag panel by a fixed amount in opposite directions.
 */
using UnityEngine;

public class InfoMenu : MonoBehaviour {

    public MainMenu mainMenu;
    public UIButton backButton;
    public UILabel infoLabel;
    public TextAsset infoText;

    public UIDraggablePanel dragPanel;
    /// <summary>
    /// Amount passed to the drag panel per Next or Previous; Next uses the negative value.
    /// </summary>
    public float dragOffset = 0.5f;

    void Start() {
        infoLabel.text = infoText.text;

        UIEventListener.Get(backButton.gameObject).onClick = OnBack;
    }
    void Update() {
    }
    void OnBack(GameObject obj) {
        if(SFXManager.Instance != null) {
            SFXManager.Instance.PlayOneTime("Cancel");
        }
        NGUITools.SetActive(mainMenu.gameObject, true);
        NGUITools.SetActive(gameObject, false);
    }

    void OnCancel() {
        OnBack(null);
    }

    void OnNext() {
        dragPanel.Scroll(-dragOffset);
    }
    void OnPrevious() {
        dragPanel.Scroll(dragOffset);
    }
}
