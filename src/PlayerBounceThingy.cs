/*
 * Makes this object trail a parent Rigidbody like a damped spring in FixedUpdate, keeping its own
 * position and velocity and, if asked, holding its starting rotation.
 */
using UnityEngine;

public class PlayerBounceThingy : MonoBehaviour {

    public Rigidbody parent;
    public bool fixedRotation = true;
    public float springConstant = 5f;
    public float friction = 0.1f;
    public float maxDistance = 2.5f;
    Vector3 position;
    Vector3 velocity;
    Vector3 acceleration;
    Quaternion targetRotation;

    public void Start() {
        position = transform.position;
        targetRotation = transform.rotation;
        acceleration = velocity = Vector3.zero;
    }

    void FixedUpdate() {
        if (fixedRotation) {
            transform.rotation = targetRotation;
        }

        Vector3 parentpos = parent.transform.position;
        Vector3 middle = parentpos - position;
        // If the parent is more than maxDistance away, the follower is moved onto that radius
        // along the same line; for example, 4 units away with maxDistance 2.5 ends up 2.5 away.
        if (middle.magnitude > maxDistance) {
            middle = middle.normalized * maxDistance;
            position = parentpos - middle;
        }

        // With friction 0.1, 90% of the velocity is kept each physics step.
        velocity = (1-friction) * velocity;
        acceleration = springConstant * middle;
        velocity += acceleration * Time.fixedDeltaTime;
        // Velocity is added once per step without time scaling, so it acts as a displacement per
        // step.
        position += velocity;
        transform.position = position;
    }
}
