// Stand-in for NGUI's UIDraggablePanel: Scroll moves the panel's content vertically by the given amount; no dragging, clipping or spring.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour {
	public void Scroll(float delta) {
		transform.localPosition = transform.localPosition - new Vector3(0f, delta, 0f);
	}
}
