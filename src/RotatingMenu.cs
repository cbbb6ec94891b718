/*
 * Base for circular menus: item buttons sit evenly on a ring of buttonPositionRadius, and
 * selecting one animates an angle so that item turns to the top while the outer wheel turns with
 * it. Subclasses add and remove buttons through the protected helpers, each of which lays out the
 * ring again; the animation and the inner wheel's spin use real time, so they keep moving when the
 * time scale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class RotatingMenu : MonoBehaviour
{
	float angle;
	int selection;
	float lastRealTime;

	public float buttonPositionRadius = 600f;
	public float rotateDuration = 0.5f;
	public float innerWheelRotationSpeed = 10f;
	public GameObject itemButtonPrefab;
	public GameObject mainButton;
	public Transform outerWheel;
	public Transform innerWheel;

	protected List<GameObject> itemButtons = new List<GameObject>();

	public int Selection
	{
		get { return selection; }
		set
		{
			selection = value;
			RotateTowards(selection);
		}
	}

	protected virtual void OnEnable()
	{
		RotateTowardsInstantly(selection);
	}

	protected virtual void OnDisable()
	{
		// Stops any rotation in progress; OnEnable then snaps straight to the selection.
		StopAllCoroutines();
	}

	protected virtual void Start()
	{
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	protected virtual void Update()
	{
		// Real-time delta, independent of Time.timeScale.
		float deltaTime = lastRealTime - Time.realtimeSinceStartup;
		innerWheel.Rotate(0f, 0f, innerWheelRotationSpeed * deltaTime, Space.Self);
		lastRealTime = Time.realtimeSinceStartup;
	}

	protected GameObject AddItemButton(string text, string backgroundSpriteName, UIEventListener.VoidDelegate clickHandler, string imageSpriteName = null)
	{
		GameObject clone = Instantiate(itemButtonPrefab) as GameObject;
		clone.transform.parent = transform;
		// Resets scale after parenting.
		clone.transform.localScale = Vector3.one;

		var label = clone.GetComponentInChildren<UILabel>();
		var background = clone.transform.Find("Background").GetComponentInChildren<UISprite>();
		var image = clone.transform.Find("Image").GetComponentInChildren<UISprite>();

		// These icon names get a fixed Y scale, and the lock icon a fixed X scale.
		if (imageSpriteName == "controls_icon"  || imageSpriteName == "sound_icon" || imageSpriteName == "sound_icon_mute")
		{
			image.transform.localScale = new Vector3(image.transform.localScale.x, 120, image.transform.localScale.z);
		}

		if (imageSpriteName == "lock_icon")
		{
			image.transform.localScale = new Vector3(140, image.transform.localScale.y, image.transform.localScale.z);
		}


		var button = clone.GetComponentInChildren<UIButton>();

		label.text = text;
		background.spriteName = backgroundSpriteName;
		// A null or empty image name hides the image.
		if (string.IsNullOrEmpty(imageSpriteName))
		{
			image.enabled = false;
		}
		else
		{
			image.spriteName = imageSpriteName;
		}

		UIEventListener.Get(button.gameObject).onClick = clickHandler;

		itemButtons.Add(clone);

		RepositionItemButtons();

		return clone;
	}

	protected void RemoveItemButton(GameObject item)
	{
		Object.Destroy(item);
		itemButtons.Remove(item);

		RepositionItemButtons();
	}

	protected void ClearItemButtons()
	{
		for (int i = 0; i < itemButtons.Count; ++i)
		{
			Object.Destroy(itemButtons[i].gameObject);
		}

		itemButtons.Clear();
	}

	void RepositionItemButtons(float angleOffset = 0)
	{
		for (int i = 0; i < itemButtons.Count; ++i)
		{
			var button = itemButtons[i];
			// Item 0 sits at the top (angle π/2) and later items go clockwise: with four items,
			// item 1 is at angle 0, on the right. An offset equal to an item's own angle brings
			// that item to the top.
			float elementAngle = -GetElementAngleRadians(i, itemButtons.Count) + angleOffset + Mathf.PI / 2f;
			if (float.IsNaN(elementAngle))
			{
				Debug.LogError("NAN!!!");
			}
			button.transform.localPosition = GetElementPosition(elementAngle);
		}

		outerWheel.localRotation = Quaternion.AngleAxis(angleOffset * Mathf.Rad2Deg, new Vector3(0, 0, 1));
	}

	float GetElementAngleRadians(int element, int totalElements)
	{
		if (totalElements == 0)
		{
			// Avoids division by zero when there are no items.
			return 0;
		}
		else
		{
			return Mathf.PI * 2f / totalElements * element;
		}
	}

	Vector3 GetElementPosition(float angle)
	{
		// z is -1 scaled by the radius too, so buttons sit at z = -buttonPositionRadius.
		return new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), -1f) * buttonPositionRadius;
	}

	void RotateTowards(GameObject obj)
	{
		int itemIndex = itemButtons.IndexOf(obj.gameObject);
		RotateTowards(itemIndex);
	}

	public void RotateTowards(int index)
	{
		float targetangle = -GetElementAngleRadians(index, itemButtons.Count);
		// Only one rotation runs at a time; a new target cancels the old one.
		StopAllCoroutines();
		StartCoroutine(RotateTowards(targetangle));
	}

	IEnumerator RotateTowards(float targetangle)
	{
		float from = angle;
		float to = targetangle;
		// Turns the shortest way: with four items, going from item 0 to item 3 (-270°) gives a
		// delta of +90°, so the wheel ends at +π/2, then angle is set to the same orientation,
		// -3π/2.
		float delta = Mathf.DeltaAngle(from * Mathf.Rad2Deg, to * Mathf.Rad2Deg);
		to = from + delta * Mathf.Deg2Rad;

		float start = Time.realtimeSinceStartup;
		float end = start + rotateDuration;

		while (Time.realtimeSinceStartup < end)
		{
			float t = Mathf.InverseLerp(start, end, Time.realtimeSinceStartup);
			angle = Mathf.SmoothStep(from, to, t);
			RepositionItemButtons(-angle);
			yield return null;
		}

		angle = targetangle;
		RepositionItemButtons(-angle);
	}

	public void RotateTowardsInstantly(int index)
	{
		angle = -GetElementAngleRadians(index, itemButtons.Count);
		RepositionItemButtons(-angle);
	}
}
