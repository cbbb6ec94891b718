/*
 * Pushes rigidbodies inside its trigger along its local up axis each physics step while they move
 * slower than 14 units per second, and keeps its legacy particle emitters matched to the area.
 * Start scales emission by the area's width and density and sets particle lifetime from the area's
 * height. LateUpdate resizes particles when the player's scale changes and passes the area's
 * screen-space corners to the particle materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForceArea : MonoBehaviour
{
	public Transform[] forceParticleSystems;
	
	public float force = 15f;
	public float density = 0.2f;

	public float scaleFactor = 2f;

	public float emittorSize = 0.1f;
	public AnimationCurve scaleCurve;

	public ForceMode forceMode;
	
	private Player player;
	/// <summary>
	/// Base sizes are stored in order of the systems that have an emitter.
	/// UpdateParticleSystemScale walks the systems in the same order, so the indices match.
	/// </summary>
	private float[] initialMinSize;
	private float[] initialMaxSize;

	private const float maxSpeed = 14f;

	private List<Rigidbody> targets = new List<Rigidbody>();

    private float cachedPlayerScale = 1f;

    void Start () 
	{
		if (forceParticleSystems.Length == 0) 
		{
            Debug.LogWarning("ForceArea missing reference to particlesystem!", this);
		}
        else
        {
            int cnt = 0;
            initialMinSize = new float[forceParticleSystems.Length];
            initialMaxSize = new float[forceParticleSystems.Length];
            foreach(Transform t in forceParticleSystems)
            {
                if(t.particleEmitter != null)
                {
                    ParticleEmitter emitter = t.particleEmitter;
                    // For example, width 5, density 0.2 and base emission 10 give 10 particles per
                    // second.
                    emitter.minEmission = transform.localScale.x * density * t.particleEmitter.minEmission;
                    emitter.maxEmission = transform.localScale.x * density * t.particleEmitter.maxEmission;
                    initialMinSize[cnt] = emitter.minSize;
                    initialMaxSize[cnt] = emitter.maxSize;
                    ++cnt;
                    InitializeEmittor(t);
                }
            }
        }

        player = (Player)FindObjectOfType(typeof(Player));
    }

	private void InitializeEmittor (Transform particleSystemTransform)
	{
		Vector3 scale = transform.lossyScale;
		Vector3 emittorScale = new Vector3 (0.1f, 0.1f, 0.1f / scale.y);
		emittorScale.y *= emittorSize;

		ParticleEmitter emitter = particleSystemTransform.GetComponent<ParticleEmitter>();
		ParticleAnimator animator = particleSystemTransform.GetComponent<ParticleAnimator> ();

		float energy;

		// Lifetime is the area's height divided by (localVelocity.z plus half of rndVelocity.z)
		// times damping. Height 4, localVelocity.z 2, rndVelocity.z 0 and damping 1 give 2
		// seconds.
		energy = transform.localScale.y / ((emitter.localVelocity.z + (emitter.rndVelocity.z / 2)) * (animator.damping));

		emitter.minEnergy = emitter.maxEnergy = energy;
	}

	private void OnTriggerEnter(Collider other)
	{
		// A body with several colliders inside the area is added once per collider. It receives
		// force once per entry until each of those colliders exits.
		targets.Add(other.attachedRigidbody);
	}

	private void OnTriggerExit(Collider other)
	{
		targets.Remove(other.attachedRigidbody);
	}

	private void FixedUpdate()
	{
		foreach (Rigidbody r in targets)
		{
			// Finding a dead player ends the whole step, so targets after it in the list get no
			// force.
			if (r.tag == "Player" && r.GetComponent<Player>().Died) {
				return;
            }

			if (r.velocity.magnitude < maxSpeed)
			{
				Vector3 applyForce = transform.up * force;
				r.AddForce(applyForce, forceMode);
			}
		}
	}
	
	private Vector4 ViewToGraphics(Vector4 vec)
	{
		// Maps viewport coordinates from 0..1 to -1..1; for example, 0.75 becomes 0.5.
		return (vec - Vector4.one*0.5f)*2f;
    }

    private void LateUpdate()
    {
        // Particle sizes are rewritten only when the player's scale has changed, not every frame.
        if (cachedPlayerScale != player.Scale)
        {
            cachedPlayerScale = player.Scale;
            UpdateParticleSystemScale(player.Scale);
        }

		// These are the corners of the area's rectangle in world space, built from its position
		// and half its local scale.
		Vector3 uLeft = transform.position + new Vector3(-transform.localScale.x *0.5f, transform.localScale.y *0.5f, 0f);
		Vector3 bRight = transform.position + new Vector3(transform.localScale.x *0.5f, -transform.localScale.y *0.5f, 0f);
        Vector4 topLeft = ViewToGraphics(Camera.main.WorldToViewportPoint(uLeft));
        Vector4 bottomRight = ViewToGraphics(Camera.main.WorldToViewportPoint(bRight));
        
        foreach(Transform t in forceParticleSystems)
        {
            ParticleRenderer pr = t.GetComponent<ParticleRenderer>();
            if(pr)
            {
                foreach(Material m in pr.materials)
                {
                    m.SetVector("_TopLeft", topLeft);
                    m.SetVector("_BottomRight", bottomRight);
                }
            }
        }
    }

    private void UpdateParticleSystemScale(float scale)
    {
        float scaleCurveValue = scaleCurve.Evaluate(player.Scale);
		int cnt = 0;
		foreach(Transform t in forceParticleSystems)
        {
            if(t.particleEmitter != null)
            {
                ParticleEmitter emitter = t.particleEmitter;
                // For example, base size 1, curve value 0.5 and scaleFactor 2 give size 1 × 1.5 ×
                // 2 = 3.
                emitter.minSize = initialMinSize [cnt] * (1f + scaleCurveValue) * scaleFactor;
                emitter.maxSize = initialMaxSize [cnt] * (1f + scaleCurveValue) * scaleFactor;
                ++cnt;
            }
        }
    }
}
