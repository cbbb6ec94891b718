/*
 * Shows a two-step confirmation before wiping saved data. Enable stores a callback, shows the
 * first image and arms key input after 0.1 s. The first confirm press swaps to the confirm image.
 * A press at least 0.5 s later deletes the cloud file and all PlayerPrefs, loads RestartScene and
 * closes the screen. Cancel closes it through Disable, which also runs the callback.
 */
using UnityEngine;

public class ResetMenu : MonoBehaviour {

	System.Action confirmAction;

	public Camera backgroundCamera;

	public bool splashEnabled;
	private bool enableKeys;

	public MainMenu mainMenu;

	public Texture restartImage;
	public Texture restartImageConfirm;
	/// <summary>
	/// Counts confirm presses: 0 shows restartImage, 1 shows restartImageConfirm, 2 triggers the
	/// reset. Disable sets it back to 0.
	/// </summary>
	public int stepCount;
	UITexture tex;

	/// <summary>
	/// Debounce flag set after each accepted press; Update clears it once time reaches
	/// enableInputAfter (0.5 s).
	/// </summary>
	public bool input;

	public float time;
	private float enableInputAfter = 0.5f;
	
	void Awake()
	{
		UIButton confirmButton = GetComponentInChildren<UIButton>();
	}

	public void Enable(System.Action confirmAction)
	{
		splashEnabled = true;
		Invoke("EnableKeys", 0.1f);
		NGUITools.SetActive(this.gameObject, true);
		this.confirmAction = confirmAction;
		tex = GetComponentInChildren<UITexture>();
		tex.mainTexture = restartImage;
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Confirm");
	}

	public void Disable(GameObject obj)
	{
		enableKeys = false;

		// The background camera is turned off only when the MainMenu component is disabled.
		if (!mainMenu.enabled) backgroundCamera.enabled = false;

		splashEnabled = false;
		NGUITools.SetActive(this.gameObject, false);
		confirmAction();
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Confirm");

		stepCount = 0;

	}

	private void ResetSave()
	{
		SteamCloud.GetInstance ().deleteCloudFile ();
		PlayerPrefs.DeleteAll ();
	}

	private void Done(GameObject obj)
	{
		if (enableKeys) {
						// Enter is read with GetKey, so holding it for 0.5 s after the first press
						// also counts as the second press.
						if (stepCount>=2) 
			{
											Debug.Log ("Delete save");
							ResetSave ();
							Application.LoadLevel ("RestartScene");
			}
						Disable (this.gameObject);
				} 

	}

	void Update()
	{
	
		if (input) {
						time += Time.deltaTime;
						if (time >= enableInputAfter) {
								time = 0f;
								input = false;
						}

				}

		if (enableKeys)
		{
				if ((ControllerInputMapper.GetConfirmButtonDown() && !input) || (confirmKeyboard() && !input))
				{
				if (stepCount == 0 && !input) {
					stepCount++;
					tex.mainTexture = restartImageConfirm;
					input = true;
				}
				if (stepCount == 1 && !input ) {
					stepCount++;
					input = true;
				}

				if (stepCount >=2)  Done(null);
				}
				
				else if ((ControllerInputMapper.GetCancelButton() && !input) || (cancelKeyboard() && !input)) Disable(this.gameObject);
				
				
		}
	}

	private bool GetEnter()
	{
		if (Input.GetKeyUp(KeyCode.Return) ||
		    Input.GetKeyUp(KeyCode.KeypadEnter))
		{
			return true;
		}
		return false;
	}

	private bool GetEscape()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			return true;
		}
		return false;
	}



	private bool confirmKeyboard()
	{
		if (Input.GetKey (KeyCode.KeypadEnter) ||
		    Input.GetKey (KeyCode.Return)) {
			return true;
				}
		return false;
}
	
	private bool cancelKeyboard()
	{
		// Escape counts as cancel only while no Enter key is held, so confirm takes precedence.
		if (Input.GetKey (KeyCode.Escape) && !Input.GetKey (KeyCode.Return) &&
		    !Input.GetKey (KeyCode.KeypadEnter)) {
			return true;
				}
		return false;
}

	void EnableInput()
	{
		input = false;
	}
	void EnableKeys()
	{
		enableKeys = true;
	}
}
