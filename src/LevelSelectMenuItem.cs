/*
 * One entry in the level select carousel. It shows a level's labels and award, spins its inner
 * wheel while unfocused, and forwards clicks to the LevelSelectMenu that owns it. Focus and
 * UnFocus swap the play button sprite, toggle the background button and tween the scale.
 */
using UnityEngine;

public class LevelSelectMenuItem : MonoBehaviour
{
	public UIButton mainButton;
	public UIButton backGroundButton;
	public UILabel titleLabel;
	public UILabel numberLabel;
	public UILabel captionLabel;
	public UISprite awardSprite;
	public Transform outerWheel;
	public Transform innerWheel;
	
	public string focusedMainButtonSprite = "playbutton_action_graphic";
	public string unfocusedMainButtonSprite = "playbutton_active_graphic";
	
	public float innerWheelRotationSpeed = 10f;
	
	public bool dlc;
	
	float tweenDuration = 0.5f;
	
	public Vector3 normalSize = new Vector3(1f, 1f, 1f);
	public Vector3 focusedSize = new Vector3(1.1f, 1.1f, 1.1f);

	LevelSelectMenu parent;
	
	bool focused = false;	
	float lastRealTime;
	
	void Update()
	{
		// delta is non-positive and measured in real time, so it ignores the time scale. The inner
		// wheel turns in the negative z direction at innerWheelRotationSpeed per second.
		float delta = lastRealTime - Time.realtimeSinceStartup;
		
        if (!focused) innerWheel.Rotate(0, 0, innerWheelRotationSpeed * delta, Space.Self);
		
		lastRealTime = Time.realtimeSinceStartup;
	}

	public void Init(LevelSelectMenu parent)
	{		
		this.parent = parent;


		// dlc must be set before Init runs; DLC items use one sprite for both states.
		if (dlc) {
			focusedMainButtonSprite = "halfcircle_dlc";
			unfocusedMainButtonSprite = "halfcircle_dlc";
		}

		UIEventListener.Get(backGroundButton.gameObject).onClick = OnFocus;
		UIEventListener.Get(mainButton.gameObject).onClick = OnPlay;
		UnFocus();
	}

	public void Focus()
	{
		NGUITools.SetActive(gameObject, true);

		focused = true;
		// Disabled while focused, so only the play button responds.
		backGroundButton.isEnabled = false;
		mainButton.GetComponentInChildren<UISprite>().spriteName = focusedMainButtonSprite;

		TweenScale.Begin(this.gameObject, tweenDuration, focusedSize);
	}

	public void UnFocus()
	{
		focused = false;
		backGroundButton.isEnabled = true;
		UISprite sprite = mainButton.GetComponentInChildren<UISprite>();
		if (sprite != null)
		{
			sprite.spriteName = unfocusedMainButtonSprite;
		}
		TweenScale.Begin(this.gameObject, tweenDuration, normalSize);
	}

	void OnFocus(GameObject obj)
	{
		parent.OnItemClick(this);
	}
	
	public void OnPlay(GameObject obj)
	{		
		// The first click on an unfocused item focuses it, and a second click plays the level.
		if (focused) parent.OnPlay();
		else OnFocus(obj);
	}
}
