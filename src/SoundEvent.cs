using System;
using UnityEngine;

[Serializable]
public class SoundEvent
{
	/// <summary>
	/// The name of the sound event. Used to look it up in a SoundCollection.
	/// </summary>
	public string name;
	/// <summary>
	/// The clip that will used for playing.
	/// </summary>
	public AudioClip clip;
	/// <summary>
	/// Default volume
	/// </summary>
	public float defaultVolume;
	/// <summary>
	/// Default pitch
	/// </summary>
	public float defaultPitch;
	/// <summary>
	/// Minimum and maximum random volume.
	/// </summary>
	public Vector2 volumeRange;
	/// <summary>
	/// Minimum and maximum random pitch.
	/// </summary>
	public Vector2 pitchRange;
	/// <summary>
	/// Settings for looping.
	/// </summary>
	public bool loop;

	/// <summary>
	/// The no-argument getters ignore volumeRange and pitchRange.
	/// </summary>
	public float GetVolume(){
		return defaultVolume;
	}

	public float GetPitch(){
		return defaultPitch;
	}
	
	/// <summary>
	/// t is clamped to [0,1]. With volumeRange (0.2, 0.8), t = 0.5 gives 0.5 and t = 2 gives 0.8.
	/// </summary>
	public float GetVolume(float t){
		return Mathf.Lerp(volumeRange.x, volumeRange.y, t);
	}
	
	public float GetPitch(float t){
		return Mathf.Lerp(pitchRange.x, pitchRange.y, t);
	}
}
