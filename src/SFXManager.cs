/*
 * Plays sound effects from a SoundCollection through a singleton that is created on first access
 * from a Resources prefab. Looping sounds are AudioSources added to this object and kept in
 * audioSources by name, so each name loops at most once until it is stopped; one-shots play on
 * temporary GameObjects that are destroyed after the clip's length. The two paired methods play a
 * start clip, wait for its recorded end time and then loop a second clip, with shared flags that
 * StopRollSound and StopSound reset. Playback checks read the private mute field, which only the
 * Mute setter changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SFXManager : MonoBehaviour 
{
	private const string MUTEKEY = "settings-sfx-mute";
	private const string prefabPath = "SFXManager";
	public SoundCollection soundCollection;
	Dictionary<string, AudioSource> audioSources;
	static SFXManager instance;
	AudioSource activeAudio;
	AudioSource inactiveAudio;

	/// <summary>
	/// End time of the current start clip, shared by both paired methods.
	/// </summary>
	float start;
	float end;

	bool engineStarted = false;
	bool engineStarting = false;

	bool mute = false;

	public float fadeDuration =  2f;

	private bool firstTime = true;

	bool unique = true;

	public static SFXManager Instance{
		get{
			AssertExistence();
			return instance;
		}
	}

	/// <summary>
	/// Creates the manager on first use from a prefab at this path under a Resources folder.
	/// Instantiate runs Awake, which sets instance. Without the prefab instance stays null.
	/// </summary>
	static void AssertExistence(){
		if(instance == null){
			GameObject inst = (GameObject)Resources.Load(prefabPath, typeof(GameObject));
			if(inst == null) return;
			SFXManager script = inst.GetComponent<SFXManager>();
			instance = (SFXManager)Instantiate(script);
		}
	}

	void Awake(){
		if(instance != null) Debug.LogError("Multiple SFXManagers present in the scene!", this);
		instance = this;
		audioSources = new Dictionary<string, AudioSource>();
		activeAudio = gameObject.AddComponent<AudioSource>();
		activeAudio.volume = 0f;
		activeAudio.loop = true;
		
		inactiveAudio = gameObject.AddComponent<AudioSource>();
		inactiveAudio.volume = 0f;
		inactiveAudio.loop = true;
	}

	void Update()
	{
		// All looping sounds are stopped and destroyed for as long as the LevelManager reports a
		// pause.
		if (LevelManager.Instance != null && LevelManager.Instance.IsLevelPauzed) {
			StopAllSFX();
		}
	}

	public AudioSource PlayOneTime(string soundName)
	{
		if(!mute)
		{
			var evt = soundCollection[soundName];
			AudioClip clip = evt.clip;
			
			GameObject tempGO = new GameObject("TempAudio"); // create the temp object
			AudioSource audioSource = tempGO.AddComponent<AudioSource>(); // add an audio source

			audioSource.clip = clip; // define the clip
			audioSource.volume = evt.defaultVolume;
			audioSource.pitch = evt.defaultPitch;
			
			audioSources.Add(soundName, audioSource);
			audioSource.Play();
			// The object outlives the clip by no more than its length, so the returned source is
			// only usable until then.
			Destroy(tempGO, clip.length);
			audioSources.Remove(soundName);
			return audioSource;
		}

		return null;
	}

	public AudioSource PlayOneTime(string soundName, float volume, float pitch)
	{
		if(!mute)
		{
			var evt = soundCollection[soundName];
			AudioClip clip = evt.clip;
			
			GameObject tempGO = new GameObject("TempAudio"); // create the temp object
			AudioSource audioSource = tempGO.AddComponent<AudioSource>(); // add an audio source

			audioSource.clip = clip; // define the clip
			// Here volume and pitch are interpolation factors into the event's ranges: a
			// volumeRange of (0.2, 0.8) with 0.5 gives 0.5.
			audioSource.volume = evt.GetVolume(volume);
			audioSource.pitch = evt.GetPitch (pitch);
			
			audioSources.Add(soundName, audioSource);
			audioSource.Play();
			Destroy(tempGO, clip.length);
			audioSources.Remove(soundName);
			return audioSource;
		}

		return null;

	}

	public void PlaySound(string soundName){
		if(!mute)
		{
			// A name already in the dictionary is left as it is, so repeated calls every frame do
			// not restart the loop.
			if(!audioSources.ContainsKey(soundName))
			{
				var evt = soundCollection[soundName];
				if(evt != null){
					PlaySound(soundName, evt.defaultVolume, evt.defaultPitch);
				}
			}
		}
	}
	
	public void PlaySound(string soundName, float volume, float pitch){
		if(!mute)
		{
			var evt = soundCollection[soundName];
			AudioSource track = null;
			// For a loop already running, only volume and pitch are updated and playback is not
			// restarted.
			if(audioSources.TryGetValue(soundName, out track)){
				track.volume = evt.GetVolume(volume);
				track.pitch = evt.GetPitch(pitch);
			}else if(evt != null){
				track = gameObject.AddComponent<AudioSource>();
				track.clip = evt.clip;
				track.volume = evt.GetVolume(volume);
				track.pitch = evt.GetPitch(pitch);
				track.loop = true;
				track.Play();
				
				audioSources.Add(soundName, track);
			}
		}
	}

	public void StopSound(string soundName){
		AudioSource track = null;
		if(audioSources.TryGetValue(soundName, out track)){
			track.Stop();
			audioSources.Remove(soundName);
			Destroy(track);
		}
		// Clearing this lets PlaySoundsInOrder play its start clip again.
		unique = true;
	}

	public void StopAllSFX()
	{
		foreach(KeyValuePair<string, AudioSource> item in audioSources)
		{
			item.Value.Stop();
			Destroy(item.Value);
		}
		audioSources.Clear();
	}

	public void StopRollSound()
	{
		if(activeAudio != null && audioSources != null)
		{
			activeAudio.mute = true;
			activeAudio.Stop();
	
			// rollEnd plays only when PlayRollSoundsInOrder has run since the last stop, because
			// that method clears firstTime.
			if(!audioSources.ContainsKey("rollEnd") && firstTime == false)
			{
				PlayOneTime("rollEnd");
				firstTime =  true;
			}
	
			// Resetting both flags makes the next PlayRollSoundsInOrder call begin again with the
			// start clip.
			engineStarted = false;
			engineStarting = false;
		}

	}

	/// <summary>
	/// Meant to be called every frame. The first call plays the start one-shot and records its end
	/// time; once that time passes, the loop clip starts on activeAudio and fades in over
	/// fadeDuration.
	/// </summary>
	public void PlayRollSoundsInOrder(string startSoundName, string loopSoundName)
	{
		if(!mute)
		{
			activeAudio.mute = false;

			// engineStarting stays set until StopRollSound, so the start clip plays once per
			// sequence even though this runs every frame.
			if(!activeAudio.isPlaying && !engineStarting){
				
				var evt = soundCollection[startSoundName];
				start = Time.realtimeSinceStartup;
				end = start + evt.clip.length;
				
				PlayOneTime (startSoundName);
				
				engineStarting = true;
				firstTime = false;
			
			}

			if(!engineStarted && Time.realtimeSinceStartup > end){
				engineStarted = true;
			}
			
			// The loop clip is assigned and faded in only when activeAudio is silent, so later
			// frames leave the playing loop alone.
			if (engineStarted && !activeAudio.isPlaying) {

				var evt = soundCollection[loopSoundName];
				
				activeAudio.volume = 0f;
				activeAudio.clip = evt.clip;
				activeAudio.pitch = evt.defaultPitch;
				
				activeAudio.Play();
				StartCoroutine(FadeRoutine(activeAudio, 0f, evt.defaultVolume, fadeDuration));
			}
			
		}

	}

	public void PlaySoundsInOrder(string startSoundName, string loopSoundName)	{

		if(!mute){

			// Here the gate is unique, reset by StopSound, and the loop runs through PlaySound, so
			// it sits in audioSources under its own name.
			if(!engineStarting && unique){

				var evt = soundCollection[startSoundName];
				start = Time.realtimeSinceStartup;
				end = start + evt.clip.length;

				PlayOneTime (startSoundName);

				engineStarting = true;
				unique = false;

			}
			
			if(!engineStarted && Time.realtimeSinceStartup > end){
				engineStarted = true;
			}

			if (engineStarted) {
				PlaySound (loopSoundName);					
			}
			
		}

	}

	IEnumerator FadeRoutine(AudioSource audio, float from, float to, float duration){
		
		float start = Time.realtimeSinceStartup;
		float end = start + duration;
		// Runs on real time like the music fade; 0 to 0.8 over 2 s reaches 0.4 after 1 s.
		while(Time.realtimeSinceStartup < end){
			var t = Mathf.InverseLerp(start, end, Time.realtimeSinceStartup);
			audio.volume = Mathf.Lerp(from, to, t);
			yield return null;
		}
		audio.volume = to;
	}

	public bool Mute
	{
		get
		{
			return PlayerPrefs.GetInt(MUTEKEY, 0) != 0;
		}
		set
		{
			PlayerPrefs.SetInt(MUTEKEY, value ? 1 : 0);
			if(value)
			{
				mute = true;
			}
			else
			{
				mute = false;
			}
		}
	}
}
