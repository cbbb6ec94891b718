// Stand-in for NGUI's UIButton: keeps whether the button takes clicks (isEnabled); no colour change, no collider.
using UnityEngine;

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}
