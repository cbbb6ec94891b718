/*
 * Each physics step, reads the Player on the same object and drives SFXManager. All player sounds
 * stop on end or death, a one-shot plays per full turn, the roll sound stops when nearly still,
 * and grow and shrink loops start and stop as the state changes. Without an SFXManager at Start,
 * the component stays silent.
 */
using UnityEngine;

public class PlayerAudio : MonoBehaviour {
	SFXManager sfx;

	float angle;

	bool shrinkActive = false;
	bool growActive = false;

	void Start () {
			angle = 0;
		if(SFXManager.Instance != null) {
			sfx = SFXManager.Instance;
		}
	}

	void FixedUpdate () {
		if (sfx == null) return;
		Player player = GetComponent<Player>();
		if (player.ended || player.Died) {
			StopPlayerSounds();
			return;
		}

		float angularVelocity = player.AngularVelocity;
		RotationSound(player.rigidbody.angularVelocity.z);
		// That is 0.01 of maxAngularVelocity, 0.6 rad/s at the default 60.
		if (angularVelocity<0.01)
			StopRollSound();


		GrowSounds(player);
	}

	void StopPlayerSounds () {
		StopRollSound();
		sfx.StopSound ("growLoop");
		sfx.StopSound ("shrinkLoop");
	}

	void StopRollSound () {
			sfx.StopRollSound();
	}

	void GrowSound (Player player) {
		if (player.Growing()) {
			growActive = true;
			if(player.ScaleForSound < 4.9) {
				sfx.PlaySoundsInOrder("startGrow", "growLoop");
			}
		}
		// growActive makes the stop sound play once, on the first step after growing ends;
		// shrinkActive does the same below.
		if (!player.Growing() &&  growActive) {
			sfx.PlayOneTime("stopGrow");
			sfx.StopSound("growLoop");
			growActive = false;
		}
	}

	void ShrinkSound (Player player) {
		if (player.Shrinking()) {
			shrinkActive = true;
			if(player.ScaleForSound > .6) {
				sfx.PlaySoundsInOrder("startShrink", "shrinkLoop");
			}
		}
		if (!player.Shrinking() && shrinkActive) {
			sfx.PlayOneTime("stopShrink");
			sfx.StopSound("shrinkLoop");
			shrinkActive = false;
		}

	}

	void GrowSounds (Player player) {
		GrowSound (player);
		ShrinkSound(player);
	}

	public void RotationSound (float rotation) {
		// Example: 2π rad/s is 360°/s; at fixedDeltaTime 0.02 that adds 7.2° per step, so the
		// one-shot plays every 50 steps, and each wrap keeps the remainder.
		rotation = Mathf.Rad2Deg * rotation;  // convert radiants to degrees
		angle = angle + rotation*Time.fixedDeltaTime;
		
		if(angle >= 360) {
			angle = angle - 360;
			sfx.PlayOneTime ("360sound");
			}
		if (angle <= -360) {
			angle = angle + 360;
			sfx.PlayOneTime ("360sound");
			}
	}
}
