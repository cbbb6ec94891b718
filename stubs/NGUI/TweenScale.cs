// Stand-in for NGUI's TweenScale: moves its GameObject's localScale to a target over a duration, frame by frame with Time.deltaTime.
using UnityEngine;

public class TweenScale : MonoBehaviour {
	Vector3 from;
	Vector3 to;
	float duration;
	float elapsed;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) {
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null) tween = go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		if (duration <= 0f) {
			go.transform.localScale = scale;
			tween.enabled = false;
		}
		return tween;
	}

	void Update() {
		elapsed += Time.deltaTime;
		float t = elapsed >= duration ? 1f : elapsed / duration;
		transform.localScale = from + (to - from) * t;
		if (t >= 1f) enabled = false;
	}
}
