/*
 * Plays background music from a SoundCollection, crossfading between two AudioSources that swap
 * roles on every new clip. Awake registers the singleton, copies the collection's clips into the
 * playlist and creates both sources at volume 0. beginPlayback starts at a given index and
 * schedules PlayNextTrack through Invoke, which keeps rescheduling itself one second before each
 * clip ends while selectedTrack advances and wraps. The mute flag lives in PlayerPrefs, so it
 * survives sessions and is read fresh on every check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour 
{
	private const string MUTEKEY = "settings-music-mute";
	public SoundCollection musicCollection;
	List<AudioClip> playlist;

	bool unMute = false;
	int selectedTrack = 0;

	AudioSource activeAudio;
	AudioSource inactiveAudio;

	static MusicManager instance;
	public string currentTrack;




	public bool loop = true;
	public float fadeDuration = 1f;
	
	int previous = 20;
	
	public static MusicManager Instance
	{
		get {
			return instance;
		}
	}

	void Awake ()
	{
		// A second instance only logs an error and then replaces the first as the static instance.
		if (instance != null) Debug.LogError("Multiple MusicManagers present in the scene!", this);
		instance = this;

		playlist = new List<AudioClip>();

		CreatePlayList();
 
		activeAudio = gameObject.AddComponent<AudioSource>();
		activeAudio.volume = 0f;
		activeAudio.loop = loop;
		
		inactiveAudio = gameObject.AddComponent<AudioSource>();
		inactiveAudio.volume = 0f;
		inactiveAudio.loop = loop;

	}

	public bool Mute{
		get{
			return PlayerPrefs.GetInt(MUTEKEY, 0) != 0;
		}
		set{
			PlayerPrefs.SetInt(MUTEKEY, value ? 1 : 0);
			if(value ){
				activeAudio.Stop();
				inactiveAudio.Stop();
			}else{
				// unMute makes Play restart even when the clip is already on activeAudio, because
				// Stop left it assigned but silent.
				unMute = true;
				PlayCurrentTrack();
			}
		}
	}

	public int getNewEntryPoint()
	{
		// Random.Range with ints excludes the upper bound, so this picks an index from 0 to
		// Count-1.
		int temp = Random.Range(0,playlist.Count);

		// Only one redraw is made, so the result can still repeat the previous pick.
		if(temp == previous)
		{
			temp = Random.Range(0,playlist.Count);
		}

		previous = temp;

		return temp;
	}

	void PlayCurrentTrack(){
		if(activeAudio.clip != null && !Mute){
			Play(activeAudio.clip);
		}
	}

	[ContextMenu ("PlayNextTrack")]
	void PlayNextTrack(){
		// While the title theme is current, the title music keeps replacing itself and the
		// playlist index is left untouched.
		if(currentTrack.Equals("SM_Title_theme"))
		{
			Play(musicCollection.titleMusic.clip);
			// Rescheduling one second before the clip ends lets the next fade overlap the tail; a
			// 180 s clip queues the next call at 179 s.
			Invoke("PlayNextTrack", musicCollection.titleMusic.clip.length - 1);
		}
		else
		{
			currentTrack = playlist[selectedTrack].name;
			Play(playlist[selectedTrack]);
			Invoke ("PlayNextTrack", playlist[selectedTrack].length - 1);
			NextTrack();
		}
	}

	public void beginPlayback(int entryPoint)
	{
		Play(playlist[entryPoint]);
		selectedTrack = entryPoint;
		currentTrack = playlist[entryPoint].name;
		Invoke("PlayNextTrack", playlist[entryPoint].length - 1);
		NextTrack();
	}

	void NextTrack(){
		// With 3 tracks, index 2 becomes 3 and wraps to 0.
		selectedTrack++;
		
		if(selectedTrack >= playlist.Count){
			selectedTrack = 0;
		}
	}

	public void Play(AudioClip track){
		
		// Calls for the clip already playing are ignored unless an unmute forced a restart.
		if(track != activeAudio.clip || unMute){

			unMute = false;

			// Swapping first means the new clip goes on the silent source while the old one keeps
			// sounding so it can fade out.
			AudioSource temp = activeAudio;
			activeAudio = inactiveAudio;
			inactiveAudio = temp;
			
			activeAudio.volume = 0f;
			activeAudio.clip = track;
			currentTrack = track.name;
			
			// Clips not found in the collection fall back to volume 0.5.
			float vol = 0.5f;
			var se = FindSongInCollection(track);
			if(se != null){
				vol = se.defaultVolume;
			}
			
			if(!Mute){
				activeAudio.Play();
				// Stopping earlier fades stops them from fighting over the same sources
				// mid-crossfade.
				StopAllCoroutines();
				StartCoroutine(FadeRoutine(activeAudio, activeAudio.volume, vol, fadeDuration));
				StartCoroutine(FadeRoutine(inactiveAudio, inactiveAudio.volume, 0f, fadeDuration));
			}
		}
	}

	public void Shuffle() {
		System.Random rng = new System.Random();
		int n = playlist.Count - 1;
		
		// Walks from the last index down, swapping position n with an index k from 0 to n-1.
		while (n >= 1)
		{
			int k = rng.Next(n);
			AudioClip tempClip = playlist[k];
			playlist[k] = playlist[n];
			playlist[n] = tempClip;
			n--;
		}
	}

	IEnumerator FadeRoutine(AudioSource audio, float from, float to, float duration){

		// Uses real time, so fades continue when Time.timeScale is 0; fading 0 to 0.5 over 1 s
		// gives 0.25 at the halfway point.
		float start = Time.realtimeSinceStartup;
		float end = start + duration;
		while(Time.realtimeSinceStartup < end){
			var t = Mathf.InverseLerp(start, end, Time.realtimeSinceStartup);
			audio.volume = Mathf.Lerp(from, to, t);
			yield return null;
		}
		// The loop ends before t reaches 1, so the target volume is set exactly here.
		audio.volume = to;
	}

	SoundEvent FindSongInCollection(AudioClip track){
		// Matches by clip reference and returns the first event that uses the clip.
		for(int ii = 0; ii < musicCollection.sounds.Length; ii++){
			SoundEvent inst = musicCollection.sounds[ii];
			
			if(inst.clip == track){
				return inst;
			}
		}
		
		return null;
	}

	void CreatePlayList()
	{

		// Enumerating the collection yields only its sounds array, in array order, so titleMusic
		// is not added to the playlist.
		foreach(SoundEvent inst in musicCollection){
			playlist.Add(inst.clip);
		}
	}


}
