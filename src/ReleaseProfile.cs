/*
 * Holds inspector settings for one release configuration: a description and three feature flags.
 */
using UnityEngine;

public class ReleaseProfile : MonoBehaviour {
	
	public string description;
	public bool unlockAllContent;
	public bool showAdvertisements;
	public bool contentStore;
	
}
