using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns controller, keyboard and swipe input into the menu messages (OnConfirm, OnCancel, OnNext,
/// OnPrevious, OnLeft, OnRight, OnStart, OnSwipe*), sent once per press to the objects that are
/// active when the press is read; objects without a handler are skipped.
/// </summary>
public class MenuInputSender : MonoBehaviour {

	private const float minSwipeDistance = 50f;

	private bool rightWasDown = false;
	private bool leftWasDown = false;
	private bool upWasDown = false;
	private bool downWasDown = false;

	private Vector2 swipeStart;

	void Update()
	{
		List<string> messages = new List<string>();

		if (ControllerInputMapper.GetConfirmButtonDown())
			messages.Add("OnConfirm");
		if (ControllerInputMapper.GetCancelButtonDown())
			messages.Add("OnCancel");
		if (Pressed(ControllerInputMapper.GetRight(), ref rightWasDown)) {
			messages.Add("OnNext");
			messages.Add("OnRight");
		}
		if (Pressed(ControllerInputMapper.GetLeft(), ref leftWasDown)) {
			messages.Add("OnPrevious");
			messages.Add("OnLeft");
		}
		if (Pressed(ControllerInputMapper.GetDown(), ref downWasDown))
			messages.Add("OnNext");
		if (Pressed(ControllerInputMapper.GetUp(), ref upWasDown))
			messages.Add("OnPrevious");
		if (ControllerInputMapper.GetYButton())
			messages.Add("OnStart");

		string swipe = GetSwipe();
		if (swipe != null)
			messages.Add(swipe);

		if (messages.Count == 0)
			return;

		// The receivers are gathered before any message is sent, so a menu opened by this press
		// does not get it too.
		HashSet<GameObject> receivers = new HashSet<GameObject>();
		foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>()) {
			receivers.Add(behaviour.gameObject);
		}

		foreach (string message in messages) {
			foreach (GameObject receiver in receivers) {
				if (receiver == null || !receiver.activeInHierarchy)
					continue;
				int active = FindObjectsOfType<MonoBehaviour>().Length;
				receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				// A press that opens or closes a menu is used up by it, so a cancel that resumes
				// from the pause menu does not also reach the pause button.
				if (FindObjectsOfType<MonoBehaviour>().Length != active)
					break;
			}
		}
	}

	private static bool Pressed(bool isDown, ref bool wasDown)
	{
		bool pressed = isDown && !wasDown;
		wasDown = isDown;
		return pressed;
	}

	/// <summary>
	/// A touch that ends far enough from where it began is a swipe in its main direction.
	/// </summary>
	private string GetSwipe()
	{
		if (Input.touchCount == 0)
			return null;

		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began) {
			swipeStart = touch.position;
		} else if (touch.phase == TouchPhase.Ended) {
			Vector2 delta = touch.position - swipeStart;
			if (delta.magnitude >= minSwipeDistance) {
				if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
					return delta.x < 0 ? "OnSwipeLeft" : "OnSwipeRight";
				return delta.y < 0 ? "OnSwipeDown" : "OnSwipeUp";
			}
		}
		return null;
	}
}
