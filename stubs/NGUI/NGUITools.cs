// Stand-in for NGUI's NGUITools: turns GameObjects and their children on and off.
using UnityEngine;

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) {
		go.SetActive(state);
	}

	public static void SetActiveChildren(GameObject go, bool state) {
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) {
			t.GetChild(i).gameObject.SetActive(state);
		}
	}
}
