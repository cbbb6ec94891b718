/*
 * Emits smoke particles at the player's contact point while the player is judged to be braking.
 * Start finds the object tagged Player, subscribes OnCollision to its PlayerCollisionHandler enter
 * and stay events, and records the particle system's start size, lifetime and colour. FixedUpdate
 * re-parents this object to the player at unit scale and refreshes the braking flag. OnCollision
 * then reads that flag, so emission follows the latest physics step.
 */
using UnityEngine;

public class PlayerCollisionSmoke : MonoBehaviour
{
	Player player;
	Rigidbody playerbody;
	ParticleSystem sys;

	float startSize;
	float startLifetime;
	Color startColor;

	Vector3 acceleration;
	Vector3 lastVelocity;

	public float AccelerationDiffThreshold = 30f;
	public float AccelerationThreshold = 20f;
	public bool braking = false;
	public float speedBeforeBraking = 60f;
    public float blendWeightThreshold = 0.4f;

    [HideInInspector]
    public float blendWeightValue = 0;
    PlayerBlend playerBlend;
    public bool blendWeight = false;
    public bool debug = false;
    
    

	const float inheritVelocity = -2;
	const float randomnessDegrees = 10;
	const float minTorque = 0.5f;
    const float minVelocity = 5f;

    GUISkin skin = new GUISkin();

	// Use this for initialization
	void Awake ()
	{
        skin.label.normal.textColor = Color.white;
        skin.label.fontSize = 72;
	}
    
	void Start ()
	{
       
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Player>();
        playerbody = player.rigidbody;
        playerBlend = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<PlayerBlend>();
		PlayerCollisionHandler collisionHandler = player.GetComponent<PlayerCollisionHandler> ();
		collisionHandler.OnCollisionEnterEvent += OnCollision;
		collisionHandler.OnCollisionStayEvent += OnCollision;
		sys = GetComponent<ParticleSystem> ();
		startSize = sys.startSize;
		startLifetime = sys.startLifetime;
		startColor = sys.startColor;
       
     
	}

	void FixedUpdate ()
	{
		// Resetting scale while detached and then re-attaching keeps a world scale of one, because
		// assigning parent preserves the world transform, so the player's size does not stretch
		// this object.
		transform.parent = null;
		transform.localScale = Vector3.one;
		transform.parent = player.transform;
		braking = checkBraking();
        
	}

    bool checkBraking() {
		Vector3 angV = playerbody.angularVelocity;

		// Angular acceleration is the change since the previous step divided by the step time; for
		// example, z going from 10 to 9.5 over 0.02 gives -25, which meets the threshold of 20 in
		// absolute value.
		acceleration = (playerbody.angularVelocity - lastVelocity) / Time.deltaTime;
		lastVelocity = playerbody.angularVelocity;
		
        // Reads back the value that PlayerBlend writes to the shared player material.
        blendWeightValue = playerBlend.gameObject.renderer.material.GetFloat("_BlendWeight");
        if(blendWeightValue <= blendWeightThreshold){
            blendWeight = true;
        }else{
            blendWeight = false;
        }
		// All four must hold: the z angular acceleration is at least AccelerationThreshold, any
		// key is held, the blend weight is at or below its threshold, and the squared angular
		// speed is above speedBeforeBraking, so 60 means an angular speed above about 7.75.
		if(Mathf.Abs(acceleration.z) >= AccelerationThreshold && 
            Input.anyKey && 
            blendWeight == true &&
            angV.sqrMagnitude > speedBeforeBraking)
		{
            return true; 
		}        
        return false;
        
    }

    void OnGUI()
    {
        if (debug) {
            GUILayout.Label("blendweight: " + blendWeightValue + "/" + blendWeightThreshold);
        }
    }
    
	void OnCollision (Collision collision)
	{
		//surface inside which we will place our new smoke objects
		ContactPoint cp = collision.contacts [0];

		Vector3 angV = playerbody.velocity;
		
		if (braking) {
			//this is the vector that will be used for initial particle velocity, so tailor publicly
			Vector3 newVelocity = playerbody.velocity * inheritVelocity;
			
			// randomize the direction
			float randomAngle = ((UnityEngine.Random.value - .5f) * 2) * randomnessDegrees + 180;
			newVelocity = Quaternion.AngleAxis (randomAngle, Vector3.forward) * newVelocity;
			
			// Particle size scales with the player's x scale, so a smaller player gives smaller
			// smoke.
			sys.Emit (cp.point, newVelocity, startSize * playerbody.transform.localScale.x, startLifetime, startColor);
		}
        
	}
}
