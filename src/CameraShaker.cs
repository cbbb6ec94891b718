/*
 * Shakes its object by adding an offset of shrinking radius to its position every 0.02 s, at a
 * random angle that keeps advancing.
 */
using UnityEngine;
using System.Collections;

public class CameraShaker : MonoBehaviour {

    /// <summary>
    /// Shake the camera with a magnitude of radius.
    /// </summary>
	public void Shake(float radius) {
		StopAllCoroutines();
		StartCoroutine(ShakeRoutine(radius));
	}

	IEnumerator ShakeRoutine(float radius) {

		float randomAngle = Random.value * Mathf.PI*2f;
		Vector3 offset = new Vector2(Mathf.Sin(randomAngle)*radius, Mathf.Cos(randomAngle)*radius);

		while (radius > 0.1f) {

			yield return new WaitForSeconds(0.02f);

			// From radius 0.2 the loop runs seven steps, because 0.2 × 0.9^7 ≈ 0.096 is the first
			// value at or below 0.1.
			radius *= 0.9f;
			randomAngle += 2.0954423f + 2.0954423f*Random.value;

			offset = new Vector2(Mathf.Sin(randomAngle)*radius, Mathf.Cos(randomAngle)*radius);
			transform.position += offset;
		}
	}
}
