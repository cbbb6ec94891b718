/*
 * Lazily created singleton that adds scaled frame time to Elapsed while Running is true.
 */
using UnityEngine;

public class LevelTimer : MonoBehaviour
{
	private static LevelTimer instance;
	public static LevelTimer Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (new GameObject ("LevelTimer")).AddComponent<LevelTimer>();
			}
			
			return instance;
		}
	}
	
	public bool Running { get; set; }
	
	public float Elapsed { get; private set; }
	
	public void StartTimer()
	{
		Running = true;
	}
	
	public void Stop()
	{
		Running = false;
	}
	
	/// <summary>
	/// Same as Stop; Elapsed is kept in both cases, and only Reset clears it, without stopping.
	/// </summary>
	public void Pauze()
	{
		Running = false;
	}
	
	public void Resume()
	{
		Running = true;
	}
	
	public void Reset()
	{
		Elapsed = 0.0f;
	}
	
	void Update()
	{
		if (Running)
		{
			Elapsed += Time.deltaTime;
		}
	}
}
