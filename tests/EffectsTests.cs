/*
 * Each test checks one effect or level part in one of two ways. Some go through Load, which builds
 * the level scene, adds the sound events the effects ask for, lets a callback fit extra components
 * onto the prefab's Player and loads the first level. Others build bare objects inside
 * Engine.Build. The tests then move the clock with Run, set velocities, scales or input directly,
 * and send collision and trigger messages by SendMessage rather than waiting for physics. The
 * results are read back from transforms, particle system and emitter settings, material properties
 * and the AudioSources that are playing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 18: the player's and the level's effects, driven by the ball's state or their own timing.
/// </summary>
public class EffectsTests : GameTest {
	/// <summary>
	/// Set by Load; the tests read its gamepad, levelManager and collection after the level has
	/// loaded.
	/// </summary>
	LevelScene scene;

	// Loads the first level after add has put its parts into the level prefab (given its Player);
	// the ball is then made kinematic so the stand-in's forces leave it where a test puts it.
	Player Load(System.Action<GameObject> add = null) {
		scene = LevelScene.Build();
		SoundCollection sounds = Object.FindObjectOfType<SoundCollection>();
		// Each added event has a 1 s clip and a volume range of 0 to 1, so effects that ask for
		// Bounce, BallT, Elevator or Rotor find a clip.
		sounds.sounds = sounds.sounds.Concat(new[] { "Bounce", "BallT", "Elevator", "Rotor" }.Select(n =>
			new SoundEvent { name = n, clip = new AudioClip { name = n, length = 1f }, volumeRange = new Vector2(0f, 1f) })).ToArray();
		// The parts go into the prefab before LoadLevel, so the loaded level's Player is a copy
		// that already has them.
		if (add != null) add(scene.collection[0].prefab.transform.Find("Player").gameObject);
		Run(0.1f);
		scene.levelManager.LoadLevel(scene.collection[0]);
		Run(0.1f);
		scene.Player.rigidbody.isKinematic = true;
		return scene.Player;
	}

	static GameObject Obj(string name, GameObject parent = null) {
		GameObject go = new GameObject(name);
		// Setting parent keeps the new object's world position.
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static AudioSource[] Playing(string clip) {
		// Sources without a clip are skipped, and a source that is not playing does not count.
		return Object.FindObjectsOfType<AudioSource>().Where(s => s.clip != null && s.clip.name == clip && s.isPlaying).ToArray();
	}

	static Collision Hit(Collider other, Vector3 point) {
		// Each collision carries exactly one contact point.
		return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
	}

	[Fact]
	public void FollowCamWaitsForInputThenFocusesOnTheBallAndFollowsItFasterAtSpeed() {
		Player player = Load();
		Camera cam = Camera.main;
		player.transform.position = new Vector3(6f, 2f, 0f);
		Run(1f);
		Assert.Equal(new Vector3(0f, 0f, -10f), cam.transform.position);
		// With no input yet, the camera keeps its start position and size even though the ball is
		// 6 units away.
		Assert.Equal(10f, cam.orthographicSize);

		scene.gamepad.Direction.SetValue(1f, 0f);
		Run(0.5f);
		Assert.InRange(cam.transform.position.x, 2.5f, 3.5f);
		Run(0.6f);
		Assert.InRange(cam.transform.position.x, 5.9f, 6f);
		Assert.InRange(cam.transform.position.y, 1.95f, 2f);
		Assert.Equal(-10f, cam.transform.position.z);
		// Once input arrives, it is about halfway after 0.5 s and almost on the ball after 1.1 s.
		// Its z stays at −10 and its size has come down to 8.
		Assert.Equal(8f, cam.orthographicSize, 2);

		// At rest it closes 2% of the gap per frame; at a speed of 10, four times that.
		player.transform.position = new Vector3(16f, 2f, 0f);
		float x = cam.transform.position.x;
		Run(0.02f);
		// Worked example: if x is 6, one frame at rest moves it to 6 + 10 × 0.02 = 6.2.
		Assert.Equal(x + (16f - x) * 0.02f, cam.transform.position.x, 3);
		player.rigidbody.velocity = new Vector3(10f, 0f, 0f);
		Run(0.02f);
		// x is read after one frame at the new velocity, so the step measured is the one taken at
		// speed 10.
		x = cam.transform.position.x;
		Run(0.02f);
		Assert.Equal(x + (16f - x) * 0.08f, cam.transform.position.x, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EndEffectsPutTheBallOnTheGoalHoldItsShapeForASecondThenShrinkItAway() {
		Player player = Load(p => {
			// End is looked up under the Player's parent, so it is a sibling of the Player inside
			// the level prefab.
			GameObject end = p.transform.parent.Find("End").gameObject;
			EndEffects effects = end.AddComponent<EndEffects>();
			effects.particles = Obj("Particles", end);
			effects.particles.AddComponent<ParticleSystem>();
			effects.particles2 = Obj("Particles 2", end);
			effects.particles2.AddComponent<ParticleSystem>();
		});
		player.transform.localScale = new Vector3(3f, 0.5f, 3f);
		scene.ReachEnd();
		// ReachEnd puts the ball on the goal at x = 20, and the camera follows it there at once.
		Assert.Equal(new Vector3(20f, 0f, 0f), player.transform.position);
		Assert.Equal(new Vector3(20f, 0f, -10f), Camera.main.transform.position);
		Transform particles = scene.levelManager.currentLevelRoot.transform.Find("End/Particles 2");
		Assert.Equal(new Vector3(2f, 0.1f, 2f), particles.localScale);
		Assert.Equal(70f, particles.particleSystem.emissionRate);
		Assert.Equal(4f, particles.particleSystem.startLifetime);

		Run(0.9f);
		// After 0.9 s the ball's scale is (1, 0.5, 1). By 1.3 s the shrink is under way, and by
		// 1.7 s the ball is inactive.
		Assert.Equal(new Vector3(1f, 0.5f, 1f), player.transform.localScale);
		Run(0.4f);
		Assert.InRange(player.transform.localScale.x, 0.3f, 0.8f);
		Assert.True(player.gameObject.activeSelf);
		Run(0.4f);
		Assert.False(player.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TrailsTintBlendAndParticleSizeFollowTheBallsSpeedScaleAndTorque() {
		Player player = Load(p => {
			p.AddComponent<PlayerParticleTrails>().particleSystems = new[] { Obj("Trail", p).AddComponent<ParticleSystem>() };
			p.AddComponent<TricycleParticleTrails>().particleSystems = new[] { Obj("Trike", p).AddComponent<ParticleSystem>() };
			GameObject tintObject = Obj("Tint", p), blendObject = Obj("Blend", p);
			tintObject.AddComponent<Renderer>();
			blendObject.AddComponent<Renderer>();
			PlayerTint tint = tintObject.AddComponent<PlayerTint>();
			PlayerBlend blend = blendObject.AddComponent<PlayerBlend>();
			tint.player = blend.player = p.GetComponent<Player>();
			tint.input = Player.PlayerProperty.Scale;
			// The tint runs from clear black to white and follows Scale, so every channel of the
			// color equals the scale.
			tint.from = new Color(0f, 0f, 0f, 0f);
			tint.to = Color.white;
			// The blend follows TorqueInput; a torque of −0.7 shows as a weight of 0.7.
			blend.input = Player.PlayerProperty.TorqueInput;
			Obj("Size", p).AddComponent<ParticleSystem>().gameObject.AddComponent<ParticlesTransformSize>();
		});
		scene.gamepad.RightStickY.SetValue(1f);
		scene.gamepad.Direction.SetValue(-0.7f, 0f);
		Run(0.3f);
		// The stick is released before reading, so the scale that was reached, between 0.2 and
		// 0.4, holds still while the colors are compared.
		scene.gamepad.RightStickY.SetValue(0f);
		Run(0.04f);
		Material tintMaterial = player.transform.Find("Tint").renderer.material;
		Assert.InRange(player.Scale, 0.2f, 0.4f);
		Assert.Equal(new Color(player.Scale, player.Scale, player.Scale, player.Scale), tintMaterial.color);
		Assert.Equal(tintMaterial.color, tintMaterial.GetColor("_TintColor"));
		Assert.Equal(-0.7f, player.TorqueInput, 3);
		Assert.Equal(0.7f, player.transform.Find("Blend").renderer.material.GetFloat("_BlendWeight"), 3);
		// The Size child's particles start at the ball's x scale.
		Assert.Equal(player.transform.localScale.x, player.transform.Find("Size").particleSystem.startSize);

		// Trails need a speed above 2, the tricycle's above 1; a dying ball trails at any speed.
		ParticleSystem trail = player.transform.Find("Trail").particleSystem, trike = player.transform.Find("Trike").particleSystem;
		// The limits are strict: a speed of 2.01 turns on the trail, but exactly 2 does not.
		player.rigidbody.velocity = new Vector3(0f, 2.01f, 0f);
		Run(0.02f);
		Assert.True(trail.enableEmission && trike.enableEmission);
		player.rigidbody.velocity = new Vector3(0f, 2f, 0f);
		Run(0.02f);
		Assert.False(trail.enableEmission);
		Assert.True(trike.enableEmission);
		player.rigidbody.velocity = new Vector3(0f, 1f, 0f);
		Run(0.02f);
		Assert.False(trike.enableEmission);
		// Being set to dying brings the trail back on even at a speed of 1.
		player.dying = true;
		Run(0.02f);
		Assert.True(trail.enableEmission);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EachLoadedBallGetsSparksForFastHitsWithUpHeldAndSmokeForBrakingHits() {
		Player player = Load(p => {
			Obj("Smoke", p).AddComponent<ParticleSystem>().startSize = 0.2f;
			p.transform.Find("Smoke").gameObject.AddComponent<PlayerCollisionSmoke>();
			GameObject blend = Obj("Blend", p);
			blend.AddComponent<Renderer>();
			blend.AddComponent<PlayerBlend>().player = p.GetComponent<Player>();
			GameObject sparks = Engine.CreatePrefab("Sparks");
			sparks.AddComponent<ParticleSystem>().startSize = 0.5f;
			sparks.AddComponent<PlayerCollisionSparks>();
			// Enhancements puts a copy of this prefab on each ball that is loaded; it shows up
			// under the Player as "Sparks(Clone)".
			Obj("Enhancements").AddComponent<Enhancements>().sparksPrefab = sparks;
		});
		ParticleSystem sparkSystem = player.transform.Find("Sparks(Clone)").particleSystem;
		ParticleSystem smoke = player.transform.Find("Smoke").particleSystem;
		player.transform.localScale = new Vector3(3f, 0.5f, 3f);
		Run(0.02f);
		// With the ball at x scale 3, the sparks' world x scale is still 1.
		Assert.Equal(1f, sparkSystem.transform.lossyScale.x, 4);

		Collision hit = Hit(Obj("Wall").AddComponent<Collider>(), new Vector3(1f, -1f, 0f));
		player.rigidbody.velocity = new Vector3(15f, 0f, 0f);
		player.gameObject.SendMessage("OnCollisionEnter", hit);
		// A speed of 15 without the up key held makes no particles at all.
		Assert.Equal(0, sparkSystem.particleCount + smoke.particleCount);

		// Up held and a sudden spin: sparks at 0.3 of the speed, smoke at twice it, both sized by the ball.
		Engine.PressKey(KeyCode.W);
		player.rigidbody.angularVelocity = new Vector3(0f, 0f, 10f);
		// The frame between setting the spin and the collision is what makes it a sudden change.
		Run(0.02f);
		player.gameObject.SendMessage("OnCollisionStay", hit);
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[2];
		Assert.Equal(1, sparkSystem.GetParticles(particles));
		Assert.Equal(4.5f, particles[0].velocity.magnitude, 3);
		Assert.Equal(1.5f, particles[0].size, 4);
		Assert.Equal(1, smoke.GetParticles(particles));
		// Sparks move at 0.3 × 15 = 4.5 with size 0.5 × 3 = 1.5. Smoke moves at 2 × 15 = 30 with
		// size 0.2 × 3 = 0.6, and it starts at the contact point.
		Assert.Equal(30f, particles[0].velocity.magnitude, 3);
		Assert.Equal(0.6f, particles[0].size, 4);
		Assert.Equal(new Vector3(1f, -1f, 0f), particles[0].position);

		// A steady spin is no braking, and 14 is not fast enough for sparks.
		Run(0.02f);
		player.rigidbody.velocity = new Vector3(14f, 0f, 0f);
		player.gameObject.SendMessage("OnCollisionEnter", hit);
		// The count stays at the 2 from before, so this hit added neither sparks nor smoke.
		Assert.Equal(2, sparkSystem.particleCount + smoke.particleCount);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void HitsOnLinesAndBallsPlayTheirSoundsOnceAtAVolumeFromTheSpeedIntoTheLine() {
		Player player = Load();
		player.rigidbody.velocity = new Vector3(18f, 3f, 0f);
		player.gameObject.SendMessage("OnCollisionEnter", Hit(Obj("Line").AddComponent<Collider>(), new Vector3(2f, 0f, 0f)));
		// The hit at speed (18, 3, 0) on a Line plays Bounce at volume 0.25.
		Assert.Equal(0.25f, Playing("Bounce").Single().volume, 3);
		player.gameObject.SendMessage("OnCollisionEnter", Hit(Obj("Ball light").AddComponent<Collider>(), Vector3.zero));
		Assert.Single(Playing("BallT"));
		// The hit on a Wall is only checked, through the totals below, to add no sound.
		player.gameObject.SendMessage("OnCollisionEnter", Hit(Obj("Wall").AddComponent<Collider>(), Vector3.zero));

		// Of two balls of one name touching, only one plays the sound.
		Collider a = null, b = null;
		Engine.Build(() => {
			a = Obj("Ball").AddComponent<Collider>();
			b = Obj("Ball").AddComponent<Collider>();
			a.gameObject.AddComponent<BallCollider>();
			b.gameObject.AddComponent<BallCollider>();
		});
		a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
		b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
		Assert.Equal(2, Playing("Bounce").Length);
		// The three sounds so far each play from an object named TempAudio: the Bounce from the
		// line, the BallT, and the Bounce from the two balls.
		Assert.Equal(3, Object.FindObjectsOfType<AudioSource>().Count(s => s.name == "TempAudio"));
	}

	[Fact]
	public void BounceThingyStaysOnTheNearSideWithinReachAndSpringsBackToItsBody() {
		Rigidbody body = null;
		PlayerBounceThingy thingy = null;
		Engine.Build(() => {
			body = Obj("Body").AddComponent<Rigidbody>();
			thingy = Obj("Thingy").AddComponent<PlayerBounceThingy>();
			thingy.parent = body;
		});
		Run(0.02f);
		body.transform.position = new Vector3(10f, 0f, 0f);
		Run(0.02f);
		// One frame after the body jumps 10 units, the thingy trails it by 2 to 2.5 units. Within
		// 3 s it has sprung back onto the body.
		Assert.InRange(thingy.transform.position.x, 7.5f, 8f);
		Run(3f);
		Assert.Equal(10f, thingy.transform.position.x, 2);
	}

	[Fact]
	public void BoostersAndForceAreasPushWhatTouchesThemAndTheAreaSizesItsParticlesByTheBall() {
		Player player = Load();
		Rigidbody ball = Obj("Ball").AddComponent<Rigidbody>(), ball2 = Obj("Ball 2").AddComponent<Rigidbody>();
		Booster booster = null, loose = null;
		ForceArea area = null;
		ParticleEmitter emitter = null;
		Engine.Build(() => {
			booster = Obj("Booster").AddComponent<Booster>();
			booster.gameObject.AddComponent<Rigidbody>();
			// Turned 90° about z, the booster's x axis points up, which is why the push shows up
			// in y.
			booster.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			booster.force = 10f;
			booster.forceMode = ForceMode.VelocityChange;
			loose = Obj("Loose Booster").AddComponent<Booster>();
			area = Obj("Force Area").AddComponent<ForceArea>();
			area.transform.localScale = new Vector3(10f, 4f, 1f);
			area.force = 100f;
			area.forceMode = ForceMode.Acceleration;
			area.scaleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			emitter = Obj("Force Particles").AddComponent<ParticleEmitter>();
			emitter.localVelocity = new Vector3(0f, 0f, 1f);
			emitter.rndVelocity = new Vector3(0f, 0f, 2f);
			emitter.gameObject.AddComponent<ParticleAnimator>().damping = 0.5f;
			emitter.gameObject.AddComponent<ParticleRenderer>();
			area.forceParticleSystems = new[] { emitter.transform };
		});
		Collider ballCollider = ball.gameObject.AddComponent<Collider>();
		booster.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = ballCollider });
		loose.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = ballCollider });
		Run(0.1f);
		Assert.Equal(0f, ball.velocity.x, 4);
		// VelocityChange adds 10 each frame, so the 0.1 s run gives 50. The booster without a
		// Rigidbody adds nothing.
		Assert.Equal(50f, ball.velocity.y, 3);
		booster.gameObject.SendMessage("OnCollisionExit", new Collision { collider = ballCollider });
		Run(0.1f);
		// After OnCollisionExit the ball is no longer pushed, and its velocity stays at 50.
		Assert.Equal(50f, ball.velocity.y, 3);

		// Upward while slower than 14; a dead ball gets nothing.
		area.gameObject.SendMessage("OnTriggerEnter", ball2.gameObject.AddComponent<Collider>());
		Run(0.5f);
		// The area pushes upward at 100 per second squared, but the speed is capped at 14.
		Assert.Equal(new Vector3(0f, 14f, 0f), ball2.velocity);
		area.gameObject.SendMessage("OnTriggerExit", ball2.collider);
		player.dying = true;
		player.rigidbody.isKinematic = false;
		player.rigidbody.velocity = ball2.velocity = Vector3.zero;
		area.gameObject.SendMessage("OnTriggerEnter", player.collider);
		Run(0.1f);
		// Neither the ball that left nor the dying player gets any push.
		Assert.Equal(Vector3.zero, ball2.velocity + player.rigidbody.velocity);

		// Emission by the area's width, lifetime by its height, sizes by the ball's scale, bounds in view space.
		Assert.Equal(100f, emitter.maxEmission);
		// An area 10 wide emits at most 100, and its height of 4 gives a minimum energy of 4.
		Assert.Equal(4f, emitter.minEnergy);
		Assert.Equal(0.2f * (1f + area.scaleCurve.Evaluate(player.Scale)), emitter.minSize, 4);
		player.dying = false;
		player.transform.localScale = new Vector3(5f, 0.5f, 5f);
		Run(0.02f);
		// At scale 5 the curve is at its top key, so the size is 0.2 × (1 + 1) = 0.4.
		Assert.Equal(0.4f, emitter.maxSize, 4);
		Material material = emitter.GetComponent<ParticleRenderer>().material;
		Assert.Equal(0.2f, material.GetVector("_TopLeft").y, 4);
		Assert.Equal(-0.2f, material.GetVector("_BottomRight").y, 4);
		Assert.Equal(-material.GetVector("_TopLeft").x, material.GetVector("_BottomRight").x, 4);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PlatformsTravelBetweenStopsAndMotorsTurnBothHoldingWhileTheLevelIsPaused() {
		Load(p => {
			GameObject root = p.transform.parent.gameObject;
			MovingPlatform platform = Obj("Platform", root).AddComponent<Rigidbody>().gameObject.AddComponent<MovingPlatform>();
			platform.destination1 = Obj("Stop 1", root).transform;
			platform.destination2 = Obj("Stop 2", root).transform;
			// The platform travels between Stop 1 at the root's origin and Stop 2, 10 units along
			// x.
			platform.destination2.localPosition = new Vector3(10f, 0f, 0f);
			Motor motor = Obj("Motor", root).AddComponent<Motor>();
			motor.axis = Vector3.forward;
			motor.speed = 90f;
		});
		Transform platformTransform = scene.levelManager.currentLevelRoot.transform.Find("Platform");
		Transform motorTransform = scene.levelManager.currentLevelRoot.transform.Find("Motor");
		Assert.Single(Playing("Rotor"));
		Run(0.8f);
		// For the first 0.8 s the platform waits at its first stop.
		Assert.Equal(0f, platformTransform.position.x);
		Run(0.6f);
		Assert.InRange(platformTransform.position.x, 3.5f, 6.5f);
		Assert.Single(Playing("Elevator"));

		float x = platformTransform.position.x, angle = motorTransform.rotation.eulerAngles.z;
		scene.levelManager.IsLevelPauzed = true;
		Run(1f);
		Assert.Equal(x, platformTransform.position.x);
		// While the level is paused, neither the platform nor the motor moves, and both of their
		// sounds stop.
		Assert.Equal(angle, motorTransform.rotation.eulerAngles.z);
		Assert.Empty(Playing("Elevator").Concat(Playing("Rotor")));

		scene.levelManager.IsLevelPauzed = false;
		Run(1f);
		// In the second after the pause ends, a motor at 90° per second turns 90°; the sum adds
		// 360 and takes the remainder so that wrap-around does not matter. The platform reaches
		// Stop 2 in that same second.
		Assert.Equal(90f, (motorTransform.rotation.eulerAngles.z - angle + 360f) % 360f, 2);
		Assert.Equal(10f, platformTransform.position.x, 3);
		Assert.Single(Playing("Rotor"));
		Run(1f);
		Assert.InRange(platformTransform.position.x, 4f, 8f);

		// The restarted level's motor keeps its rotor playing.
		GameObject root = scene.levelManager.currentLevelRoot;
		// Holding R for 0.1 s restarts the level, which builds a new level root.
		Engine.PressKey(KeyCode.R);
		Run(0.1f);
		Engine.ReleaseKey(KeyCode.R);
		Assert.NotSame(root, scene.levelManager.currentLevelRoot);
		Assert.Single(Playing("Rotor"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AirshipSpeedsUpHoldsSlowsDownHoldsAndRepeatsOnAFixedLine() {
		Airship ship = null;
		Engine.Build(() => {
			ship = Obj("Airship").AddComponent<Airship>();
			ship.gameObject.AddComponent<Rigidbody>();
			ship.transform.position = new Vector3(3f, 5f, 7f);
			ship.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
			ship.lowspeed = 2f;
			ship.highspeed = 6f;
			ship.speedupforce = 100f;
			ship.slowdownforce = 50f;
			ship.timeathighspeed = ship.timeatlowspeed = 0.5f;
		});
		Run(0.3f);
		Assert.Equal(6f, ship.rigidbody.velocity.x, 4);
		// Within 0.3 s the ship has reached its high speed of 6. Its y and z have gone to 0 and
		// its rotation is cleared, so it moves only along x.
		Assert.Equal(new Vector3(3f, 0f, 0f), ship.transform.position);
		Assert.Equal(Quaternion.identity, ship.transform.rotation);
		Run(0.5f);
		Assert.Equal(2f, ship.rigidbody.velocity.x, 4);
		Run(0.3f);
		// It slows to 2 and holds that speed; within the next 0.4 s it is back at 6.
		Assert.Equal(2f, ship.rigidbody.velocity.x, 4);
		Run(0.4f);
		Assert.Equal(6f, ship.rigidbody.velocity.x, 4);
	}

	[Fact]
	public void LevelPartsSetUpTheirCollisionsRotationsAndShadersFromTheirPlace() {
		Collider a = null, b = null;
		Transform parent = null, child = null;
		Renderer line = null;
		Engine.Build(() => {
			a = Obj("A").AddComponent<Collider>();
			b = Obj("B").AddComponent<Collider>();
			a.gameObject.AddComponent<IgnoreCollision>().ToIgnore = b;
			parent = Obj("Parent").transform;
			child = Obj("Particles", parent.gameObject).transform;
			parent.rotation = Quaternion.Euler(0f, 0f, 30f);
			parent.localScale = new Vector3(3f, 3f, 3f);
			child.gameObject.AddComponent<RotateParticles>();
			child.gameObject.AddComponent<ResetRotation>();
			child.gameObject.AddComponent<ParticlesTransformSize>();
			line = Obj("Line").AddComponent<Renderer>();
			line.gameObject.AddComponent<ShaderControl>();
		});
		Run(0.02f);
		// The ignore is checked in the order (b, a), the reverse of the order it was set up in.
		Assert.True(Physics.GetIgnoreCollision(b, a));
		Assert.Equal(-30f * Mathf.Deg2Rad, child.particleSystem.startRotation, 4);
		Assert.Equal(Quaternion.identity, child.rotation);
		// The child sits under a parent turned 30° and scaled by 3. The particles start turned
		// −30° in radians, the child's world rotation is cleared, and the start size follows the 3
		// that the child inherits.
		Assert.Equal(3f, child.particleSystem.startSize);
		Assert.Equal(3f, line.material.GetFloat("_LineHardness"));
		Assert.Equal(5f, line.material.GetFloat("_BrightnessFactor"));
		Assert.Equal(2.5f, line.material.GetFloat("_BrightnessHardness"));
	}

	[Fact]
	public void SpriteAnimatorStepsFramesAtItsRateLoopsAndStopsOnAStopFrame() {
		SpriteAnimator animator = null;
		Engine.Build(() => {
			SpriteAnimation animation = Obj("Animation").AddComponent<SpriteAnimation>();
			animation.autoPlay = true;
			animation.fps = 8f;
			animation.frames = new[] {
				new SpriteKeyFrame { sprite = new Texture { name = "a" }, state = AnimState.Next },
				new SpriteKeyFrame { sprite = new Texture { name = "b" }, state = AnimState.Next, name = "spin" },
				new SpriteKeyFrame { sprite = new Texture { name = "c" }, state = AnimState.Loop, loop = 1 },
				new SpriteKeyFrame { sprite = new Texture { name = "d" }, state = AnimState.Stop, name = "end" }
			};
			animator = Obj("Sprite").AddComponent<SpriteAnimator>();
			animator.animation = animation;
		});
		Material material = animator.renderer.material;
		string shown = "";
		for (int i = 0; i < 60; i++) {
			Run(0.02f);
			if (!shown.EndsWith(material.mainTexture.name)) shown += material.mainTexture.name;
		}
		// At 8 fps each frame lasts 0.125 s. Frame c has the state Loop with loop 1, which sends
		// it back to b, so after a the letters alternate b and c until the 60 steps run out.
		Assert.Equal("abcbcbcbc", shown);
		animator.Goto("missing");
		animator.GotoAndPlay("end");
		Run(0.3f);
		Assert.Equal("d", material.mainTexture.name);
		// A name that no frame has is ignored, with no exception. GotoAndPlay("end") lands on d, a
		// Stop frame, so playing ends there.
		Assert.False(animator.IsPlaying);
		animator.GotoAndStop("spin");
		Run(0.3f);
		// GotoAndStop("spin") shows b and stays on it.
		Assert.Equal("b", material.mainTexture.name);
		Assert.Empty(Engine.Exceptions);
	}
}
