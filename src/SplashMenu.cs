/*
 * Full-screen message overlay: Enable shows a texture and stores a callback, and closing it by
 * button or any key hides the overlay and runs that callback. Clicks and keys are ignored for 0.1
 * seconds after opening.
 */
using UnityEngine;
using System;

public class SplashMenu : MonoBehaviour
{
	Action confirmAction;
	public Camera backgroundCamera;

	public bool splashEnabled;
	bool enableKeys;

	public MainMenu mainMenu;

	void Awake()
	{
		UIButton button = GetComponentInChildren<UIButton>();
		UIEventListener.Get(button.gameObject).onClick = Done;
	}

	public void Enable(Texture message, Action confirmAction)
	{
		splashEnabled = true;
		// The delay keeps the press that opened the splash from closing it; the method is called
		// by name, so renaming EnableKeys breaks it.
		this.Invoke("EnableKeys", 0.1f);
		NGUITools.SetActive(gameObject, true);
		this.confirmAction = confirmAction;
		var uiTexture = GetComponentInChildren<UITexture>();
		uiTexture.mainTexture = message;
		if (SFXManager.Instance != null)
			SFXManager.Instance.PlayOneTime("Confirm");
	}

	public void Disable(GameObject obj)
	{
		enableKeys = false;
		// The background camera stays on only when the main menu is enabled.
		if (!mainMenu.enabled)
			backgroundCamera.enabled = false;
		splashEnabled = false;
		NGUITools.SetActive(gameObject, false);
		confirmAction();
		if (SFXManager.Instance != null)
			SFXManager.Instance.PlayOneTime("Confirm");
	}

	void Done(GameObject obj)
	{
		if (enableKeys)
			Disable(gameObject);
	}

	void Update()
	{
		if (enableKeys && Input.anyKeyDown)
			Done(null);
	}

	void EnableKeys()
	{
		enableKeys = true;
	}
}
