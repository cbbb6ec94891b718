/*
 * Each time LevelManager reports that a level has loaded, creates a new sparks effect and makes it
 * a child of the Player-tagged object.
 */
using UnityEngine;

public class Enhancements : MonoBehaviour {

	public GameObject sparksPrefab;	
	public GameObject smokePrefab;

	void Awake () {
	
	}
	
	void Start () {
		// Subscribing in Start requires LevelManager.Instance to exist by then.
		LevelManager.Instance.LevelLoaded += OnLevelLoaded;
	}
	
	void Update () {
	
	}
	
	GameObject getPlayer() {

		return GameObject.FindGameObjectWithTag("Player");
	}

	void OnLevelLoaded() {

		AddSparks();
	}

	void AddSparks() {

		GameObject player = getPlayer();
		GameObject sparks = GameObject.Instantiate(sparksPrefab) as GameObject;
		sparks.transform.parent = player.transform;
	}
	
	void AddSmoke() {

		GameObject player = getPlayer();
		GameObject smoke = GameObject.Instantiate(smokePrefab) as GameObject;
		smoke.transform.parent = player.transform;
	}
}
