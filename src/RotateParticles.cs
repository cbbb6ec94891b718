/*
 * At start, also in edit mode, sets the particle start rotation to the parent's negated z angle,
 * in radians.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
[ExecuteInEditMode]
public class RotateParticles : MonoBehaviour {

	// Use this for initialization
	void Start () {
        float parentRotation = -transform.parent.rotation.eulerAngles.z;
        particleSystem.startRotation = parentRotation * Mathf.Deg2Rad;
	}
}
