/*
 * Draws a function as a row of particles: each frame GraphFunction is sampled at Iterations evenly
 * spaced x values from MinX to MaxX, and each result becomes one particle's position, written
 * straight into the ParticleSystem rather than emitted. Nothing is drawn until GraphFunction is
 * assigned, or the test flag selects the built-in sine.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class GraphRenderer : MonoBehaviour
{
    ParticleSystem.Particle[] particles;

    [SerializeField]
    private int iterations = 10;

    [SerializeField]
    private float minX = 0.0f;
    [SerializeField]
    private float maxX = 1.0f;
    public delegate Vector3 FunctionDelegate(float x);

    public FunctionDelegate GraphFunction { get; set; }

    public int Iterations
    {
        get
        {
            return iterations;
        }
        set
        {
            iterations = value;
            // At least two samples, since the spacing divides by iterations - 1.
            if (iterations < 2)
            {
                iterations = 2;
            }
        }
    }
    public float MinX { get { return minX; } set { minX = value; } }
    public float MaxX { get { return maxX; } set { maxX = value; } }

    [SerializeField]
    private bool test = false;
    /// <summary>
    /// Unity calls Reset in the editor; turning off play-on-awake and emission leaves only the
    /// particles set here.
    /// </summary>
    void Reset()
    {
        particleSystem.playOnAwake = false;
        particleSystem.enableEmission = false;
    }
    void Awake()
    {
        if (particleSystem == null)
        {
            Debug.LogWarning("GraphRenderer missing ParticleSystem. Disabling.", this);
            enabled = false;
        }

        if (test)
        {
            GraphFunction = TestGraphFunction;
        }

        CreateParticles();
    }

    void Update()
    {
        UpdateParticles();
    }

    /// <summary>
    /// Hides the renderer so the last particles do not stay on screen while disabled.
    /// </summary>
    void OnDisable()
    {
        particleSystem.renderer.enabled = false;
    }

    void OnEnable()
    {
        particleSystem.renderer.enabled = true;
    }

    void CreateParticles()
    {
        if (iterations < 2)
        {
            Iterations = 2;
        }

        particles = new ParticleSystem.Particle[iterations];
        for (int i = 0; i < iterations; i++)
        {
            // Particles take the system's start color and size only here; later changes need
            // CreateParticles again.
            particles[i].color = particleSystem.startColor;
            particles[i].size = particleSystem.startSize;
        }
    }
    void UpdateParticles()
    {
        if (GraphFunction != null)
        {
            // Rebuilds the array if iterations changed since creation, for example through the
            // serialized field.
            if (particles.Length != iterations)
            {
                CreateParticles();
            }

            // With 10 iterations over 0..1 the step is 1/9, so x runs 0, 0.111, ..., 1.
            float adv = (maxX - minX) / (iterations - 1);

            for (int i = 0; i < iterations; i++)
            {
                Vector3 pos = GraphFunction.Invoke(minX + i * adv);
                particles[i].position = pos;
            }

            particleSystem.SetParticles(particles, iterations);
        }
    }
    public Vector3 TestGraphFunction(float x)
    {
        // One period of a sine wave with y in [0,1], its phase shifting with time.
        return new Vector3(x, 0.5f + 0.5f * Mathf.Sin(2.0f * Mathf.PI * x + Time.timeSinceLevelLoad));
    }
}
