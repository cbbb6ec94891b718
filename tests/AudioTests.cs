/*
 * Each test builds a scene inside Engine.Build, drives it with gamepad values, button messages and
 * direct calls on the managers, and moves the clock with Run. It then reads the result back as
 * text: Playing lists the clip of every playing AudioSource in the scene, and Audible lists only
 * the MusicManager's sources, each with its volume. Both lists are sorted and joined with spaces,
 * so several sounds at once compare as one string in alphabetical order. Events and BuildMusic
 * make the clips the managers pick from, with fixed lengths, so the timings asserted follow from
 * those lengths.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 17: the music playlist and the sound effects, one-shots and named loops.
/// </summary>
public class AudioTests : GameTest {
	/// <summary>
	/// These names are appended as events by Events, each with a 0.3 s clip. The ball's audio
	/// therefore finds a clip for every state it reports, and its start sounds end well inside the
	/// 0.2 s steps below.
	/// </summary>
	static readonly string[] ballSounds = { "startGrow", "growLoop", "stopGrow", "startShrink", "shrinkLoop", "stopShrink", "360sound", "rollEnd" };

	[Fact]
	public void TheBallPlaysItsStartSoundThenTheLoopWhileGrowingAndPausingStopsTheLoops() {
		LevelScene scene = null;
		Engine.Build(() => {
			scene = LevelScene.Build();
			SoundCollection sounds = GameObject.Find("Sounds").GetComponent<SoundCollection>();
			sounds.sounds = Events(sounds.sounds, ballSounds);
			// The component is added to the Player inside the level prefab before LoadLevel, so
			// the ball that gets loaded carries it.
			scene.collection[0].prefab.transform.Find("Player").gameObject.AddComponent<PlayerAudio>();
		});
		Run(0.3f);
		scene.levelManager.LoadLevel(scene.collection[0]);
		scene.gamepad.RightStickY.SetValue(1f);
		Run(0.2f);
		// 0.2 s in, the 0.3 s start clip is still playing; another 0.2 s puts it past its end, so
		// only the loop is left.
		Assert.Equal("startGrow", Playing());
		Run(0.2f);
		Assert.Equal("growLoop", Playing());
		scene.gamepad.RightStickY.SetValue(-1f);
		Run(0.1f);
		// Sorted joining puts startShrink before stopGrow: turning the stick round starts the
		// shrink sound and ends the grow sound in the same step.
		Assert.Equal("startShrink stopGrow", Playing());
		Run(0.4f);
		Assert.Equal("shrinkLoop", Playing());

		scene.inGameButtons.pauzeButton.gameObject.SendMessage("OnClick");
		Run(1f);
		// The ball keeps asking for its loop while paused; each is stopped and removed again.
		Assert.Equal("", Playing());
		Assert.Equal(2, SFXManager.Instance.GetComponents<AudioSource>().Length);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WithoutASoundManagerTheBallRestsGrowsAndDiesSilently() {
		LevelScene scene = null;
		Engine.Build(() => {
			scene = LevelScene.Build();
			scene.collection[0].prefab.transform.Find("Player").gameObject.AddComponent<PlayerAudio>();
		});
		// The SFXManager is gone before the first Run, so the ball's audio never finds a manager.
		// The test only checks that no exception was recorded along the way.
		Object.Destroy(GameObject.Find("SFXManager"));
		Run(0.3f);
		scene.levelManager.LoadLevel(scene.collection[0]);
		scene.gamepad.RightStickY.SetValue(1f);
		Run(0.2f);
		scene.Player.Die();
		Run(0.2f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MusicCrossfadesAlongThePlaylistReplaysOnlyOnUnmuteAndKeepsTheMuteAcrossRuns() {
		MusicManager music = BuildMusic();
		Run(0.1f);
		// Track 1 is T1 at a default volume of 0.5 + 1 × 0.1 = 0.6, as BuildMusic sets it.
		music.beginPlayback(1);
		Run(0.5f);
		Assert.Equal("T1", music.currentTrack);
		Run(0.6f);
		Assert.Equal("T1:0.6", Audible(music));
		// A second before the end of the 5 s track the next one fades in over a second.
		Run(2.8f);
		Assert.Equal("T1:0.6", Audible(music));
		Run(0.6f);
		// About 4.5 s into T1 both tracks are mid fade. The pattern allows any pair of one-decimal
		// volumes, because Audible rounds with "0.0".
		Assert.Matches(@"^T1:0\.[1-5] T2:0\.[1-6]$", Audible(music));
		Run(0.6f);
		// At 5.1 s T1 has ended and T2 plays at its 0.7.
		Assert.Equal("T2:0.7", Audible(music));
		// The next track is the one already playing: it goes on, under its name.
		music.Play(music.musicCollection.sounds[0].clip);
		Run(4f);
		Assert.Equal("T0:0.5", Audible(music));
		Assert.Equal("T0", music.currentTrack);
		AudioClip title = music.musicCollection.titleMusic.clip;
		music.Play(title);
		Run(1.1f);
		Assert.Equal("SM_Title_theme:0.5", Audible(music));
		// The playing clip is not started again.
		music.Play(title);
		Run(0.5f);
		Assert.Equal("SM_Title_theme:0.5", Audible(music));

		// Muting takes effect at once, with no Run between the setter and the check.
		music.Mute = true;
		Assert.Equal("", Audible(music));
		Engine.Reset();
		// Engine.Reset clears the engine, and DataPath is set back to the test's dataPath so the
		// rebuilt manager can read the mute saved by the first one.
		Engine.DataPath = dataPath;
		music = BuildMusic();
		Run(0.1f);
		music.Play(title);
		Run(1.1f);
		Assert.True(music.Mute);
		// A Play asked for while muted stays silent, and the later unmute starts it.
		Assert.Equal("", Audible(music));
		music.Mute = false;
		Run(1.1f);
		Assert.Equal("SM_Title_theme:0.5", Audible(music));

		// Shuffling moves every track; the playlist keeps each once.
		music.Shuffle();
		List<string> order = new List<string>();
		for (int i = 0; i < 3; i++) {
			music.beginPlayback(i);
			order.Add(music.currentTrack);
		}
		Assert.NotEqual("T0", order[0]);
		// Sorting the three names read from slots 0 to 2 gives "T0 T1 T2" only if each track is in
		// the playlist exactly once.
		order.Sort();
		Assert.Equal("T0 T1 T2", string.Join(" ", order));
	}

	[Fact]
	public void EffectsKeepOneLoopPerNameAndOneShotsLastTheirClipAndTheRollEndsOnceAfterItsStart() {
		SFXManager sfx = null;
		Engine.Build(() => {
			SoundCollection sounds = new GameObject("Sounds").AddComponent<SoundCollection>();
			sounds.sounds = Events(new SoundEvent[0], "Rotor", "rollStart", "rollLoop", "rollEnd");
			sfx = new GameObject("SFXManager").AddComponent<SFXManager>();
			sfx.soundCollection = sounds;
		});
		Run(0.1f);
		// Volume and pitch pick a point in the event's ranges; a playing loop is only retuned.
		sfx.PlaySound("Rotor", 0.5f, 0f);
		// With the ranges from Events, the arguments 1 and 1 give the top of each range: volume
		// 0.2 + 1 × (0.8 − 0.2) = 0.8 and pitch 1 + 1 × (2 − 1) = 2. The asserts below show that
		// the third call, without arguments, leaves both unchanged.
		sfx.PlaySound("Rotor", 1f, 1f);
		sfx.PlaySound("Rotor");
		AudioSource rotor = System.Array.Find(sfx.GetComponents<AudioSource>(), a => a.isPlaying);
		Assert.Equal("Rotor", Playing());
		Assert.Equal(0.8f, rotor.volume, 3);
		Assert.Equal(2f, rotor.pitch, 3);
		sfx.StopSound("Rotor");
		Run(0.02f);
		// One frame after the stop, the manager is down to two AudioSources.
		Assert.Equal(2, sfx.GetComponents<AudioSource>().Length);

		// A volume argument of 0.5 gives 0.2 + 0.5 × 0.6 = 0.5.
		AudioSource shot = sfx.PlayOneTime("rollEnd", 0.5f, 0f);
		Assert.Equal(0.5f, shot.volume, 3);
		Run(0.28f);
		Assert.Equal("rollEnd", Playing());
		Run(0.04f);
		// At 0.28 s the 0.3 s clip is still playing; by 0.32 s the one-shot's source no longer
		// exists.
		Assert.True(shot == null);

		// No end sound before a start; the loop follows the start sound.
		sfx.StopRollSound();
		Assert.Equal("", Playing());
		sfx.PlayRollSoundsInOrder("rollStart", "rollLoop");
		Assert.Equal("rollStart", Playing());
		// 0.32 s is past the 0.3 s start clip, so the repeated call below switches to the loop.
		Run(0.32f);
		sfx.PlayRollSoundsInOrder("rollStart", "rollLoop");
		Assert.Equal("rollLoop", Playing());
		// The loop fades in to its volume.
		Run(2.1f);
		Assert.Equal(1f, System.Array.Find(sfx.GetComponents<AudioSource>(), a => a.isPlaying).volume);
		sfx.StopRollSound();
		sfx.StopRollSound();
		// Stopping twice still leaves a single rollEnd; a second one would show as "rollEnd
		// rollEnd".
		Assert.Equal("rollEnd", Playing());

		sfx.Mute = true;
		sfx.PlaySound("Rotor");
		sfx.PlayOneTime("rollEnd");
		Run(0.5f);
		// With Mute set, neither the loop nor the one-shot is heard.
		Assert.Equal("", Playing());
	}

	/// <summary>
	/// T0, T1 and T2 are 5 s clips with default volumes 0.5, 0.6 and 0.7. The title clip is 4 s
	/// long and sets no volume of its own.
	/// </summary>
	static MusicManager BuildMusic() {
		MusicManager music = null;
		Engine.Build(() => {
			SoundCollection collection = new GameObject("Music").AddComponent<SoundCollection>();
			collection.sounds = new SoundEvent[3];
			for (int i = 0; i < 3; i++) {
				collection.sounds[i] = new SoundEvent { clip = new AudioClip { name = "T" + i, length = 5f }, defaultVolume = 0.5f + i * 0.1f };
			}
			collection.titleMusic = new SoundEvent { clip = new AudioClip { name = "SM_Title_theme", length = 4f } };
			music = new GameObject("MusicManager").AddComponent<MusicManager>();
			music.musicCollection = collection;
		});
		return music;
	}

	// The tracks that sound now with their volumes, sorted.
	static string Audible(MusicManager music) {
		List<string> tracks = new List<string>();
		foreach (AudioSource source in music.GetComponents<AudioSource>()) {
			// Sources at volume 0 are left out, so a track faded all the way out or muted does not
			// count as audible.
			if (source.isPlaying && source.volume > 0f) {
				tracks.Add(source.clip.name + ":" + source.volume.ToString("0.0"));
			}
		}
		tracks.Sort();
		return string.Join(" ", tracks);
	}

	/// <summary>
	/// The kept events are copied first and one event per name is appended. Each new event's clip
	/// has that same name and lasts 0.3 s, and its volume range (0.2 to 0.8) and pitch range (1 to
	/// 2) are what the asserts on volume and pitch are worked from.
	/// </summary>
	static SoundEvent[] Events(SoundEvent[] kept, params string[] names) {
		List<SoundEvent> events = new List<SoundEvent>(kept);
		foreach (string name in names) {
			events.Add(new SoundEvent { name = name, clip = new AudioClip { name = name, length = 0.3f }, defaultVolume = 1f, defaultPitch = 1f, volumeRange = new Vector2(0.2f, 0.8f), pitchRange = new Vector2(1f, 2f) });
		}
		return events.ToArray();
	}

	// The clips that sound now, sorted.
	static string Playing() {
		List<string> names = new List<string>();
		// Every AudioSource in the scene is searched, so the sources of the SFXManager and those
		// of the ball are all counted.
		foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>()) {
			if (source.isPlaying) {
				names.Add(source.clip.name);
			}
		}
		names.Sort();
		return string.Join(" ", names);
	}
}
