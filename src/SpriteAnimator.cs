/*
 * Plays a SpriteAnimation by swapping the renderer material's main texture frame by frame. Awake
 * copies the frames, computes the frame length from fps and indexes the named frames. The Goto,
 * GotoAndPlay and GotoAndStop overloads set the current frame by index or name. While playing,
 * Update calls NextFrame once more than one frame length has passed since lastFrame, and each
 * frame's state decides what follows it.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SpriteAnimator : MonoBehaviour {
	
	public SpriteAnimation animation;
	
	Material mat;
	
	SpriteKeyFrame[] frames;
	float frameLength;
	
	int index = 0;
	
	public bool IsPlaying = false;
	public bool debug = false;
	
	float lastFrame;
	
	SpriteKeyFrame currentFrame;
	Dictionary<string,int> keys = new Dictionary<string,int>();
	
	void Awake () {
		
		frames = animation.frames;
		mat = renderer.material;
		
		frameLength = 1f / animation.fps;
		
		for (var i = 0; i < frames.Length; i++) {
			
			string key = frames[i].name;
			
			if ( key.Length > 0 ) {
				// Names must be unique: Dictionary.Add throws on a duplicate non-empty name.
				keys.Add(key, i);	
			}
		}
	}
	
	void Start() {
		if ( animation.autoPlay ) {
			GotoAndPlay(0);
		}
	}
	
	void Update () {
		
		if ( IsPlaying ) {
			
			float currentTime = Time.time;
			float deltaTime = currentTime - lastFrame;
			
			if ( deltaTime > frameLength ) {
				NextFrame();
			}
		}
	}
	
	public void Goto ( int index ) {
		
		if ( debug ) {
			Debug.Log("SpriteAnimator:" + name + " goto " + index);
		}
		
		currentFrame = frames[index];
		mat.mainTexture = currentFrame.sprite;
		
		this.index = index;
	}
	
	public void Goto ( string name ) {
		int outIndex;
		
		if ( keys.TryGetValue(name, out outIndex) ) {
			Goto(outIndex);
		}
	}
	
	public void GotoAndPlay ( int index ) {
		Goto(index);
		
		IsPlaying = true;
		lastFrame = Time.time;
	}
	
	public void GotoAndPlay ( string name ) {
		int outIndex;
		
		if ( keys.TryGetValue(name, out outIndex) ) {
			GotoAndPlay(outIndex);
		}
	}
	
	public void GotoAndStop ( int index ) {
		Goto(index);
		
		IsPlaying = false;
	}
	public void GotoAndStop ( string name ) {
		int outIndex;
		
		if ( keys.TryGetValue(name, out outIndex) ) {
			GotoAndStop(outIndex);
		}
	}
	
	void NextFrame () {
		
		lastFrame = Time.time;
		
		if ( currentFrame.state == AnimState.Stop ) {
			IsPlaying = false;
		} else if ( currentFrame.state == AnimState.Loop ) {
			// Loop jumps to the frame index stored in loop; Next wraps, so from the last of 5
			// frames (index 4) it returns to 0.
			index = currentFrame.loop;
		} else {
			index = (index+1) % frames.Length;
		}
		
		Goto(index);
	}
}
