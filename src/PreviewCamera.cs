/*
 * Moves the camera to z = -10 on Awake, keeping x and y.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PreviewCamera : MonoBehaviour
{
    void Awake()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, -10.0f);
    }
}
