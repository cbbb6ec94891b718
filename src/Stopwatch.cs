/*
 * Adds frame time while running and shows it as a TimeSpan in a GUI group at rect, with Start,
 * Stop and Reset buttons. Stop keeps the total, so Start resumes; Reset zeroes it without
 * stopping.
 */
using UnityEngine;

public class Stopwatch : MonoBehaviour {
	float time = 0.0f;
	System.TimeSpan span = System.TimeSpan.Zero;
	bool run = false;

	public Rect rect = new Rect(10, 10, 200, 100);

	void Update() {
		if (run) {
			time += Time.deltaTime;
			span = System.TimeSpan.FromSeconds(time);
		}
	}

	void Start() {
		run = true;
	}

	public void Stop() {
		run = false;
	}

	/// <summary>
	/// Clears the elapsed time and the shown span.
	/// </summary>
	public void Reset() {
		time = 0.0f;
		span = System.TimeSpan.Zero;
	}

	void OnGUI() {
		GUI.BeginGroup(rect);

		GUILayout.Label( span.ToString() );
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Start")) {
			Start();
		}
		if (GUILayout.Button("Stop")) {
			Stop();
		}
		if (GUILayout.Button("Reset")) {
			Reset();
		}
		GUILayout.EndHorizontal();

		GUI.EndGroup();
	}
}
