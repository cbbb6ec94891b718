/*
 * Each frame, also in edit mode, sets the particle start size to the world X scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticlesTransformSize : MonoBehaviour
{

    ParticleSystem sys;
    void Start()
    {
        sys = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        sys.startSize = transform.lossyScale.x;
    }
}
