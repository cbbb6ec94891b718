/*
 * Exposes one global ReleaseManager holding the current release profile; a second instance logs an
 * error in Awake and then replaces the first.
 */
using UnityEngine;

public class ReleaseManager : MonoBehaviour {
	
	public ReleaseProfile currentProfile;
	private static ReleaseManager instance;
	
	public static ReleaseManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		if (instance != null)
			Debug.LogError("Multiple ReleaseManagers present in the scene!", this);
		
		instance = this;
	}
	
}
