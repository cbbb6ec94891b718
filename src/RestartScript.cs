using UnityEngine;

public class RestartScript : MonoBehaviour {

	void Start () {
	
		// Also removes objects a scene load alone would keep, such as ones kept with
		// DontDestroyOnLoad. Destroy is deferred to the end of the frame.
		foreach (GameObject tempInstance in FindObjectsOfType<GameObject>())
		{
			Destroy(tempInstance.gameObject);
		}

		Application.LoadLevel(0);	
	}
}
