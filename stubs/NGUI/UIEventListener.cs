// Stand-in for NGUI's UIEventListener: calls onClick and onPress when its GameObject gets the OnClick and OnPress messages; a disabled UIButton gets no click.
using UnityEngine;

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	public static UIEventListener Get(GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	void OnClick() {
		UIButton button = GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return;
		if (onClick != null) onClick(gameObject);
	}

	void OnPress(bool isPressed) {
		if (onPress != null) onPress(gameObject, isPressed);
	}
}
