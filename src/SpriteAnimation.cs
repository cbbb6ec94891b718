/*
 * Serializable data for a texture-swap animation: keyframes, each with a stop, loop-back or
 * advance rule, played at fps.
 */
using System;
using UnityEngine;

public enum AnimState {
	Stop,
	Loop,
	Next
}

[Serializable]
public class SpriteKeyFrame {
	
	public Texture sprite;
	
	public AnimState state;
	public int loop;
	public string name = string.Empty;
}

public class SpriteAnimation : MonoBehaviour {

	public bool autoPlay  = false;
	public SpriteKeyFrame[] frames;
	
	public float fps = 25;
}
