/*
 * Drives a rolling, resizable player body. Each physics step it adds mass-scaled gravity, turns
 * the torque and brake axes from InputManager into z torque, and caps linear speed. It then tests
 * the contact points that the collision callbacks gathered since the previous step, to record when
 * the body is wedged. Each frame it syncs the pauze flag with the pause menu, resizes the body
 * from the scale axis, derives mass from size, clamps to a temporary limit and sizes the rings; a
 * recent wedge blocks growth. Die starts a coroutine that turns the body and its children into
 * loose debris with particle effects, then reloads the level after deathRestartTimeout seconds.
 */
using UnityEngine;
using System.Collections;
using iO;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class Player : MonoBehaviour {

    /// <summary>
    /// Seconds the Dying coroutine waits after the death effects before reloading the level.
    /// </summary>
    public const float deathRestartTimeout = 2.0f;

    /// <summary>
    /// Set each frame by GrowStateChecker; CountButtonPushesForAchievements compares the previous
    /// and current values to catch the frame a grow or shrink starts.
    /// </summary>
    enum GrowState {
        none, growing, shrinking
    }

    public enum PlayerProperty {
        TorqueInput,
        BrakeInput,
        ScaleInput,
        Scale,
        Velocity,
        AngularVelocity
    }

    /// <summary>
    /// Time.time of the last physics step whose contacts were judged to pin the body; CanGrow
    /// refuses growth for 0.2 s after it.
    /// </summary>
    float last_stuck = 0.0f;

    InputManager input;

    /// <summary>
    /// Base roll torque; FixedUpdate multiplies it by the input axis and by mass raised to
    /// forceExponent.
    /// </summary>
    public float torque = 10f;
	[SerializeField] float scaleSpeed = 4f;
    /// <summary>
    /// Extra factor when the input pushes against the current spin, also used for all brake torque.
    /// Example: spinning at z = +3 rad/s with torque input +1, the applied torque is -10 * m^1.8 *
    /// 4, four times what the same input gets when it agrees with the spin.
    /// </summary>
    public float reverseMultiplier = 4f;
	/// <summary>
	/// Bounds for localScale.x in Size; Scale maps this range onto 0 to 1 for the rings and other
	/// readers.
	/// </summary>
	public float MinScale = 0.5f;
	public float MaxScale = 5f;

	/// <summary>
	/// Size sets mass to scale^massExponent, torque uses mass^forceExponent and gravity
	/// mass^gravityExponent. Example at scale 2: mass is about 2.83 and the downward force about
	/// 9.81 * 5.28 * 0.9 = 46.6, so this force alone accelerates the body about 16.5 against 8.8 at
	/// scale 1.
	/// </summary>
	public float massExponent = 1.5f;
	public float forceExponent = 1.8f;
    public float gravityExponent = 1.6f;
    public float gravityScalar = .9f;

	/// <summary>
	/// maxVelocity is enforced in FixedUpdate; in this class maxAngularVelocity only normalizes the
	/// AngularVelocity property.
	/// </summary>
	public float maxVelocity = 60.0f;
	public float maxAngularVelocity = 60.0f;

    float torqueInput;
    float brakeInput;
    float scaleInput;

    public GameObject deathParticles;
    public GameObject[] deathParticlesList;
    public GameObject particleTrail;
		
    /// <summary>
    /// Set by Die; while true FixedUpdate and Update skip all control and resizing.
    /// </summary>
    public bool dying = false;
    /// <summary>
    /// PlayerAudio reads it to stop player sounds.
    /// </summary>
    public bool ended = false;

    public Transform innerRing;
	public Transform middleRing;
	public Transform outerRing;

	public AnimationCurve innerRingSize;
	public AnimationCurve middleRingSize;

	/// <summary>
	/// World rotation captured in Start and written back every physics step, so the outer ring
	/// keeps that orientation while the body rolls beneath it.
	/// </summary>
	Quaternion outerRingTargetRotation;
    /// <summary>
    /// Contacts in x and y only, appended by the collision callbacks and read then cleared by
    /// FixedUpdate.
    /// </summary>
    List<Vector2> contactPoints = new List<Vector2>();

    /// <summary>
    /// Upper bound applied by LimitGrowth after Size; Start and RemoveTempScaleLimit set it to
    /// MaxScale.
    /// </summary>
    private float tmpScaleLimit;

	private Vector3 resumeVelocity;
	private Vector3 resumeAngularVelocity;

    /// <summary>
    /// Gates FixedUpdate and Update; CheckPauze makes it follow whether the pause menu is active.
    /// </summary>
    public bool pauze = false;
	/// <summary>
	/// Becomes true on the first nonzero torque, brake or scale input, which starts LevelTimer; the
	/// flag keeps later input from starting it again.
	/// </summary>
	public bool firstMoveDone = false;

	private GrowState previousGrowState;
	private GrowState currentGrowState;

	public GameObject pauzeMenu;
	public GameObject stars;

    /// <summary>
    /// Objects detached during death that DestroyedParticles removes after a delay.
    /// </summary>
    public List<GameObject> destroyObjects;

    private float deathExplodeRandomVelocity = 5.0f;
    public bool noInput = true;

    /// <summary>
    /// Cleared once both persistent counters reach 10000, ending all further counting.
    /// </summary>
    private bool countersActive = true;

    void Awake() {
        gameObject.AddComponent<PlayerCollisionHandler>();
        pauzeMenu = GameObject.FindGameObjectWithTag("pauzeMenu");
        pauze = false;

        // y stays 0.5 for the life of the body; z copies x here and in every later resize.
        transform.localScale = new Vector3(transform.localScale.x, 0.5f, transform.localScale.x);

        if (particleTrail == null)
        {
            // Falls back to the child named Particle Trail when the field was not assigned; Dying
            // repeats the same lookup.
            particleTrail = gameObject.transform.FindChild("Particle Trail").gameObject;
        }
        destroyObjects = new List<GameObject>();

        //destroy left over deathTrails
        GameObject[] g = GameObject.FindGameObjectsWithTag("deathTrail");
        foreach (GameObject go in g)
        {
            // Only trails with no parent are removed, which matches the particle trail that Dying
            // detaches; trails still attached are left alone.
            if (go.transform.parent == null)
            {
                Destroy(go, 5.0f);
            }
        }

    }

    void Start() {
        input = InputManager.Instance;
        deathParticles.SetActive(false);
        outerRingTargetRotation = outerRing.transform.rotation;
		// Needed here: tmpScaleLimit starts at 0, and without this call LimitGrowth would clamp
		// the scale to 0 on the first frame.
		RemoveTempScaleLimit ();
    }

	/// <summary>
	/// The flag set here lasts only until the next CheckPauze, which clears it again unless the
	/// pause menu is active.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus) {
            pauze = true;
        } else {
            pauze = false;
        }
	}
	
	/// <summary>
	/// Re-syncs with the pause menu when UnPauze re-enables the component; OnDisable clears the
	/// flag so a stale true does not survive disabling.
	/// </summary>
	void OnEnable() {
		CheckPauze ();
    }

    void OnDisable() {
        pauze = false;
    }


    /// <summary>
    /// Order matters: gravity, input, timer start, roll and brake torque, speed cap, then stuck
    /// detection on the contacts reported since the previous step, which are then cleared.
    /// </summary>
    void FixedUpdate() {
        if (!dying && !pauze) {
                outerRing.rotation = outerRingTargetRotation;

                // Downward force that grows faster than mass; see massExponent for worked numbers.
                rigidbody.AddForce(0f, -9.81f * Mathf.Pow(rigidbody.mass, gravityExponent) * gravityScalar, 0f);

            torqueInput = input.GetTorqueAxis();
            brakeInput = input.GetBrakeAxis();
        
			if(!firstMoveDone) {
                if (torqueInput > 0 || torqueInput < 0 || brakeInput > 0 || brakeInput < 0)  {
					firstMoveDone = true;
					LevelTimer.Instance.StartTimer();
                
				}
			}
            // prevent weirdness if the rigidbody gets destroyed during physics
            if(rigidbody) {

                float reverseDiff;
                // reverseDiff is reverseMultiplier when spin and input share a sign, because the
                // applied torque is the negated input and so works against that spin.
                if ((rigidbody.angularVelocity.z < 0.0f && torqueInput < 0.0f) || (rigidbody.angularVelocity.z > 0.0f && torqueInput > 0.0f)) {
                    reverseDiff = this.reverseMultiplier;
                }
                else {
                    reverseDiff = 1;
                }

				rigidbody.AddTorque(0.0f, 0.0f, -torqueInput * torque * Mathf.Pow(rigidbody.mass, forceExponent) * reverseDiff);

                // Brake torque opposes any nonzero z spin and ignores the torque field. Example:
                // mass 2.83 and full brake give 2.83^1.8 * 4, about 26.
                float brakeVelocityDiff = (rigidbody.angularVelocity.z < 0.0f ? brakeInput : -brakeInput) * Mathf.Pow(rigidbody.mass, forceExponent) * this.reverseMultiplier;
                rigidbody.AddTorque(0.0f, 0.0f, brakeVelocityDiff);
            }

            // Squared lengths avoid a square root; direction is kept and only the magnitude is cut
            // to maxVelocity.
            if (rigidbody.velocity.sqrMagnitude > this.maxVelocity * this.maxVelocity) {
                rigidbody.velocity = rigidbody.velocity.normalized * this.maxVelocity;
            }

            bool stuckFlag = false;
            // Three or more contacts use the triangle test, two the opposite-sides test; zero or
            // one contact never counts as stuck.
            if (contactPoints.Count > 2) {
                stuckFlag = CircumcircleStuckDetection(contactPoints);
            } else if (contactPoints.Count == 2) {
                stuckFlag = OppositeStuckDetection(contactPoints);
            }
            if (stuckFlag) {
                last_stuck = Time.time;
            }
            // Clearing here means each test sees only contacts reported since the previous step.
            contactPoints.Clear();
        }
    }

    void Update() {
		// CheckPauze runs first so a pause menu opened this frame already stops resizing.
		// LimitGrowth must follow Size to clamp what Size wrote, and UpdateSize reads the final
		// scale.
		CheckPauze ();
        if (!pauze && !dying) {
            Size();
            LimitGrowth();
            UpdateSize();
        }
    }

    /// <summary>
    /// When the menu is found, pauze ends equal to whether it is active in the hierarchy; until it
    /// is found, the tag search is retried on every call and pauze is left as it is.
    /// </summary>
    void CheckPauze() {
        if(pauzeMenu != null) {
            if(pauze == true) {
                if(pauzeMenu.activeInHierarchy) {
                    pauze = true;
                    OnApplicationPause(true);
                }
                else {
                    pauze = false;
                }
            }
            else {
                if(pauzeMenu.activeInHierarchy) {
                    pauze = true;
                }
            }
        }
        else {
            pauzeMenu = GameObject.FindGameObjectWithTag("pauzeMenu");
        }

    }

    void Size() {
        scaleInput = input.GetScaleAxis();

        if (scaleInput >= 1) {
            scaleInput = 1;
        } else if (scaleInput <= -1) {
            scaleInput = -1;
        }

		if(!firstMoveDone) {
			if (scaleInput > 0 || scaleInput < 0)  {
				firstMoveDone = true;
				LevelTimer.Instance.StartTimer();
				
			}
		}

        // While recently stuck only shrinking passes; positive input becomes 0, which
        // GrowStateChecker then reports as none.
        if (!CanGrow) {
            scaleInput = Mathf.Clamp(scaleInput, -1f, 0f);
        }

        Vector3 scale = transform.localScale;
        // Example: scale 1, input 1, deltaTime 0.02 and scaleSpeed 4 give 1.08, and mass 1.08^1.5
        // ≈ 1.12. The tmpScaleLimit clamp is left to LimitGrowth.
        scale.x = Mathf.Clamp(scale.x + this.scaleSpeed*scaleInput * Time.deltaTime, this.MinScale, this.MaxScale);
        scale.z = scale.x;
        rigidbody.mass = Mathf.Pow(scale.x, this.massExponent);
        transform.localScale = scale;
        // GrowStateChecker must run before the counter check, which compares the states it sets.
        GrowStateChecker();
        CountButtonPushesForAchievements();
    }

	void GrowStateChecker() {
		previousGrowState = currentGrowState;
		// Scale < 1 and Scale > 0 mean not yet at MaxScale or MinScale, so input held at a bound
		// reports none.
		if (scaleInput > 0 && Scale < 1) {
			currentGrowState = GrowState.growing;
		} else if (scaleInput < 0 && Scale > 0) {
			currentGrowState = GrowState.shrinking;
		} else {
			currentGrowState = GrowState.none;
		}
	}

    void OnCollisionEnter(Collision collision) {
        HandleCollision(collision);
    }

    void OnCollisionStay(Collision collision) {
        HandleCollision(collision);
    }

    /// <summary>
    /// Both Enter and Stay land here, so a resting contact is added again every physics step.
    /// </summary>
    void HandleCollision(Collision collision) {
        // ignore stickiness to certain objects
        if (collision.collider.tag != "dontgetstuck") {
            List<Vector2> uniqContacts = new List<Vector2>();
            // Collect "unique" contacts, as Collision.contacts may include very close duplicates
            foreach (ContactPoint contact in collision.contacts) {
                // Converting to Vector2 drops z, so contacts are compared and tested in the x-y
                // plane.
                Vector2 v = contact.point;
                bool foundCloseContact = false;
                // add only if there are no close contact
                for (int i = 0; i < uniqContacts.Count ; i++) {
                    Vector2 uniqV = uniqContacts[i];
                    // Close means within 0.2 on both x and y; duplicates are merged only within
                    // one collision, not across colliders.
                    foundCloseContact |= Util.Approximately(v, uniqV, 0.2f);
                }
                if (!foundCloseContact) {
                    uniqContacts.Add(v);
                }                
            }
            contactPoints.AddRange(uniqContacts);
        }
    }

    /// <summary>
    /// Fans triangles from the first contact, (0,1,2), (0,2,3) and so on, and reports stuck at the
    /// first one that is not obtuse. For points on the body's rim, such a triangle contains the
    /// center, so the contacts press from all sides. Example: contacts at 0°, 120° and 240° form an
    /// equilateral triangle, stuck; at 0°, 30° and 60° the middle angle is 150°, free.
    /// </summary>
    bool CircumcircleStuckDetection(IList<Vector2> contactPoints) {
        if (contactPoints.Count > 2 ) {
            Vector2 pos = transform.position; 

            for (int i = 0; i < contactPoints.Count ; i++) {
                Vector2 distToContactPoint = contactPoints[i] - pos;
                Vector2 normalizedDistToContactPoint = distToContactPoint.normalized;
            }

            Vector2 first = contactPoints[0];


            for (int i = 1; i < contactPoints.Count - 1; i++) {
                Vector2 second = contactPoints[i];

                Vector2 third = contactPoints[i + 1];

              if(!IsTriangleObtuse(first, second, third)){
                    return true;
               }

            }
        }

        return false;
    }

	/// <summary>
	/// Two contacts count as stuck when their directions from the center are nearly opposite: dot
	/// &lt; -0.95 means more than about 162° apart, as with contacts directly left and right, where
	/// the dot is -1.
	/// </summary>
	bool OppositeStuckDetection(IList<Vector2> contactPoints) {
		Vector2 pos = transform.position;

		Vector2 distToFirstContactPoint = contactPoints[0] - pos;
		Vector2 distToSecondContactPoint = contactPoints[1] - pos;

		distToFirstContactPoint.Normalize();
		distToSecondContactPoint.Normalize();

        float dot = Vector2.Dot(distToFirstContactPoint, distToSecondContactPoint);

        return dot < -0.95f;
	}

	/// <summary>
	/// A negative dot product at a vertex means its angle exceeds 90°; a right angle gives 0 and is
	/// not obtuse, so the caller counts it as stuck.
	/// </summary>
	bool IsTriangleObtuse(Vector2 a, Vector2 b, Vector2 c) {
		return Vector2.Dot(b - a, c - a) < 0f
			|| Vector2.Dot(a - b, c - b) < 0f
			|| Vector2.Dot(a - c, b - c) < 0f;
	}
		
	/// <summary>
	/// This and the next two methods report the state set by the latest Size call.
	/// </summary>
	public bool Growing() {
		if (currentGrowState == GrowState.growing) {
			return true;
		}
		return false;
	}

	public bool Shrinking() {
		if (currentGrowState == GrowState.shrinking) {
			return true;
		}
		return false;
	}

	public bool Resizing() {
		bool resizing = (currentGrowState == GrowState.none ? false : true);
		return resizing;
	}

    /// <summary>
    /// Disabling the component stops Update and FixedUpdate; OnDisable and OnEnable reset and
    /// re-sync pauze around it.
    /// </summary>
    public void Pauze() {
        this.enabled = false;
    }

    public void UnPauze() {
        this.enabled = true;
    }

    public float TorqueInput {
        get { return torqueInput; }
    }

    public float BrakeInput {
        get { return brakeInput; }
    }

    public float ScaleInput {
        get { return scaleInput; }
    }

    /// <summary>
    /// Normalized size, clamped to 0..1. Example: MinScale 0.5, MaxScale 5 and x 2.75 give 0.5.
    /// </summary>
    public float Scale {
        get { return Mathf.InverseLerp(this.MinScale, this.MaxScale, transform.localScale.x); }
    }

    public float ScaleForSound {
        get { return transform.localScale.x; }
    }

    /// <summary>
    /// Speed as a fraction of maxVelocity; InverseLerp clamps the result to 0..1.
    /// </summary>
    public float Velocity {
        get { return Mathf.InverseLerp(0, this.maxVelocity, rigidbody.velocity.magnitude); }
    }

    /// <summary>
    /// Magnitude of the z spin only, as a clamped fraction of maxAngularVelocity.
    /// </summary>
    public float AngularVelocity {
        get { return Mathf.InverseLerp(0, this.maxAngularVelocity, Mathf.Abs(rigidbody.angularVelocity.z)); }
    }

    public bool Died {
        get { return dying; }
    }

    /// <summary>
    /// The dying check turns repeat calls into no-ops, so the coroutine starts once; the follow
    /// camera on the object named Main Camera stops tracking.
    /// </summary>
    public void Die() {
        if (!dying) {
            GameObject.Find("Main Camera").GetComponent<FollowCam>().enabled = false;
            dying = true;
            StartCoroutine(Dying());
        }
    }

    IEnumerator Dying() {
		// FixedUpdate stops adding its own gravity once dying is set, so built-in gravity replaces
		// it, and with the collider off the body no longer collides.
		rigidbody.useGravity = true;
		collider.enabled = false;
		// ptrail is the trail under Rim, a different object from particleTrail.
		Transform ptrail = transform.FindChild("Rim").FindChild("Particle Trail");

        if (particleTrail == null)
        {
            particleTrail = gameObject.transform.FindChild("Particle Trail").gameObject;
        }

		// particleTrail leaves the hierarchy with the body's velocity and is queued for delayed
		// destruction.
		particleTrail.transform.parent = null;
        destroyObjects.Add(particleTrail);
		Rigidbody r = particleTrail.GetComponent<Rigidbody>();
		r.isKinematic = false;
		r.velocity = rigidbody.velocity;
		ptrail.gameObject.SetActive(true);
        ptrail.GetComponent<ParticleSystem>().enableEmission = true;
		// Emission rises with speed and falls with size, with the size magnitude held to 1..4.
		// Example: speed 20 and localScale (2, 0.5, 2), magnitude 2.87, give about 70.
		ptrail.GetComponent<ParticleSystem>().emissionRate = (10 * rigidbody.velocity.magnitude / Mathf.Clamp(transform.localScale.magnitude, 1, 4));
		Debug.Log (ptrail.GetComponent<ParticleSystem>().emissionRate);


        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
        // Taken first: the player's own body is among the bodies and is changed in the loop.
        Vector3 velocity = rigidbody.velocity;

        // Each body becomes a loose piece with the player's mass and drag. Its velocity is turned
        // about z by a random whole number of degrees from -45 to 44, then lengthened by scale
        // magnitude / 70, about 4% at magnitude 2.87. The body is then reparented to its root.
        foreach (Rigidbody body in bodies) {
            body.isKinematic = false;
            body.useGravity = true;

            body.mass = rigidbody.mass;
            body.drag = rigidbody.drag;
            body.angularDrag = rigidbody.angularDrag;
            body.velocity = velocity;
            Vector3 rotatedVel = body.velocity;
            rotatedVel = Quaternion.Euler(0,0,Random.Range(-45,45)) * rotatedVel;
            body.velocity = rotatedVel;

            if (body.transform.name == "Spinner") {
                body.gameObject.GetComponent<MeshRenderer>().enabled = false;
            }

            body.velocity += body.velocity * this.transform.localScale.magnitude / 70;
            body.transform.parent = body.transform.root;
        }

        foreach (GameObject deathparticle in deathParticlesList)
        {
            deathparticle.SetActive(true);
            // The Fireworks emitter scales with size: magnitude 2.87 gives maxSize about 0.57 and
            // random velocity about (28.7, 28.7, 14.4).
            if (deathparticle.gameObject.name == "Fireworks")
            {
                deathparticle.GetComponent<ParticleEmitter>().maxSize = transform.localScale.magnitude / 5;
                deathparticle.GetComponent<ParticleEmitter>().rndVelocity = new Vector3((20 * (transform.localScale.magnitude / 2)), (20 * (transform.localScale.magnitude / 2)), (10 * (transform.localScale.magnitude / 2)));
                
            }
        }

		if(SFXManager.Instance != null) {
			SFXManager.Instance.PlayOneTime("Dying");
		}

        // After the wait, a present LevelManager reloads its current level; otherwise death
        // leftovers are queued for destruction and the loaded scene is reloaded by name.
        yield return new WaitForSeconds(deathRestartTimeout);
        LevelManager mgr = LevelManager.Instance;
        if (mgr == null) {
            bool check = DestroyedParticles();
            if (check) {
                Application.LoadLevel(Application.loadedLevelName);
            }
        } else {
            mgr.LoadLevel(mgr.CurrentLevel);
        }
    }

    /// <summary>
    /// Adds every object tagged deathTrail to the detached ones and destroys them all after 10 s;
    /// returns true in every case.
    /// </summary>
    bool DestroyedParticles() {
        GameObject[] trails = GameObject.FindGameObjectsWithTag("deathTrail");
        foreach (GameObject trail in trails) {
            destroyObjects.Add(trail);
        }
        foreach (GameObject go in destroyObjects) {
            Destroy(go, 10.0f);
        }
        return true;
    }


    /// <summary>
    /// The ring curves are sampled at normalized Scale, so their x axis runs from 0 at MinScale to
    /// 1 at MaxScale.
    /// </summary>
    void UpdateSize() {
        float s = Scale;
        innerRing.transform.localScale = Vector3.one * innerRingSize.Evaluate(s);
        middleRing.transform.localScale = Vector3.one * middleRingSize.Evaluate(s);
    }

    /// <summary>
    /// Moves the body and shifts the main camera by the same x-y displacement; the Vector2 drops z.
    /// Translate without a Space argument moves along the camera's own axes. With maintainVelocity
    /// false, velocity is zeroed on a non-kinematic body and the bounce child is recentered; its
    /// Start is rerun either way.
    /// </summary>
    public void Teleport(Vector3 oldPosition, Vector3 newPosition, bool maintainVelocity = true) {
		PlayerBounceThingy bounceThingy = this.GetComponentInChildren<PlayerBounceThingy>();
		Camera cam = Camera.main;

        Vector2 displacement = newPosition - oldPosition;

		transform.position = newPosition;
        cam.transform.Translate(displacement);
		
		if(maintainVelocity == false) {
			if(rigidbody.isKinematic == false)
				rigidbody.velocity = Vector3.zero;
			if(bounceThingy != null)
				bounceThingy.transform.localPosition = Vector3.zero;
		}

		if(bounceThingy != null)
			bounceThingy.Start();
    }

    /// <summary>
    /// Takes effect at the next LimitGrowth; a value above MaxScale changes nothing, since Size
    /// already clamps to MaxScale.
    /// </summary>
    public void SetTempScaleLimit(float scale) {
        tmpScaleLimit = scale;
    }

    public void RemoveTempScaleLimit() {
        tmpScaleLimit = MaxScale;
    }

    void LimitGrowth() {
        Vector3 scale = transform.localScale;
        // Caps growth, and the mass with it, at the temporary limit; Start sets it to MaxScale.
        if (scale.x > tmpScaleLimit) {
            scale.x = scale.z = tmpScaleLimit;
            transform.localScale = scale;
            rigidbody.mass = Mathf.Pow(scale.x, this.massExponent);
        }
    }

    /// <summary>
    /// Counts transitions, not frames: holding grow for many frames adds one. Each count goes
    /// through PlayerPrefs, so it persists across sessions.
    /// </summary>
    private void CountButtonPushesForAchievements() {
        if (countersActive) {
            if (currentGrowState == GrowState.growing && currentGrowState != previousGrowState) { // can count shrink- or grow push
                //increase grow counter
                GrowCounter++;
                AchievementManager.GetInstance().OnPlayerGrow(GrowCounter);
            }
            if (currentGrowState == GrowState.shrinking && currentGrowState != previousGrowState) {
                //increase shrink counter
                ShrinkCounter++;
                AchievementManager.GetInstance().OnPlayerShrink(ShrinkCounter);
            }

            if (ShrinkCounter >= 10000 && GrowCounter >= 10000) {
                countersActive = false;
            }
        }
    }

    /// <summary>
    /// Because last_stuck starts at 0, growth is also refused in the first 0.2 s after the game
    /// starts.
    /// </summary>
    private bool CanGrow{
        get { return (Time.time - last_stuck > 0.2f); }
    }

    /// <summary>
    /// Stored in plain PlayerPrefs under fixed keys; GetInt returns 0 for a missing key.
    /// </summary>
    public int GrowCounter {
        get {
            return PlayerPrefs.GetInt("growCounter");
        }
        set {
            PlayerPrefs.SetInt("growCounter", value);
        }
    }

    public int ShrinkCounter {
        get {
            return PlayerPrefs.GetInt("shrinkCounter");
        }
        set {
            PlayerPrefs.SetInt("shrinkCounter", value);
        }
    }
}
