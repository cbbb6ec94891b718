/*
 * Title screen built on RotatingMenu around its main button, labelled Start. Start plays the menu
 * track, deactivates the iO input manager and accepts clicks only after inputDelay seconds;
 * confirming then hides this screen and enables the main menu.
 */
using UnityEngine;

public class TitleMenu : RotatingMenu
{
	/// <summary>
	/// Seconds before OnMainButtonClick and OnBack respond.
	/// </summary>
	const float inputDelay = 4f;

	public MainMenu mainMenu;
	public AudioClip menuTrack;

	bool firstTime;
	bool inputEnabled = false;

	void EnableInput()
	{
		inputEnabled = true;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	public void Enable()
	{
		NGUITools.SetActive(gameObject, true);
		// Called explicitly so the wheel snaps to the selection even when the object was already
		// active.
		OnEnable();
	}

	protected override void Start()
	{
		base.Start();

		MusicManager.Instance.Play(menuTrack);

		var button = mainButton.GetComponentInChildren<UIButton>();
		UIEventListener.Get(button.gameObject).onClick += OnMainButtonClick;

		Select();

		iO.InputManager.Instance.gameObject.SetActive(false);
		// Called by name, so renaming EnableInput breaks it.
		Invoke("EnableInput", inputDelay);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	protected override void Update()
	{
		base.Update();

		// Escape quits without waiting for inputEnabled.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	void Select()
	{
		var label = mainButton.GetComponentInChildren<UILabel>();
		label.text = "Start";
	}

	void OnMainButtonClick(GameObject obj)
	{
		if (inputEnabled)
		{
			if (SFXManager.Instance != null)
				SFXManager.Instance.PlayOneTime("Confirm");
			OnPlay(obj);
		}
	}
	
	void OnBack(GameObject obj)
	{
		if (inputEnabled)
		{
			Application.Quit();
		}
	}

	void OnPlay(GameObject obj)
	{
		NGUITools.SetActive(gameObject, false);
		mainMenu.Enable();
	}

	void OnConfirm()
	{
		OnMainButtonClick(gameObject);
	}

	void OnCancel()
	{
		OnBack(gameObject);
	}
}
