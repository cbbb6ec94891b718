/*
 * Holds a set of named sound events and finds them by name through a dictionary that is built on
 * the first lookup. Enumeration yields the sounds array, so titleMusic is left out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundCollection : MonoBehaviour, IEnumerable 
{
	public SoundEvent[] sounds;
	public SoundEvent titleMusic;
	//cache
	Dictionary<string, SoundEvent> dict;
	
	public IEnumerator GetEnumerator()
	{
		return sounds.GetEnumerator();
	}
	
	public SoundEvent this[string name]{
		get{
			if(dict == null){
				CreateDictionary();
			}
			// A missing name logs a warning and returns null rather than throwing.
			if(dict.ContainsKey(name)){
				return dict[name];
			}else{
				Debug.LogWarning(string.Format("Tried to acces SoundEvent '{0}' in collection '{1}' but could not be found.", name, this.name), this);
				return null;
			}
		}
	}

	void CreateDictionary(){
		dict = new Dictionary<string, SoundEvent>();
		foreach(SoundEvent evt in sounds){
			// With duplicate names the first event in the array wins and later ones are skipped.
			if(dict.ContainsKey(evt.name)){
				Debug.LogWarning(string.Format("Detected multiple sound events with the name '{0}' in currently used collection. Ignoring.", evt.name));
			}else{
				dict.Add(evt.name, evt);
			}
		}
	}
}
