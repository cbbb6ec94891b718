/*
 * Runs an action one frame later through a coroutine on the given behaviour, so it is dropped if
 * that object is deactivated or destroyed first.
 */
using UnityEngine;
using System;
using System.Collections;


public static class MonoBehaviourExtensions
{
	public static void InvokeNextFrame(this MonoBehaviour obj, Action action)
	{
		obj.StartCoroutine(_InvokeNextFrame(obj, action));
	}

	public static IEnumerator _InvokeNextFrame(this MonoBehaviour obj, Action action)
	{
		yield return null;
		action();
	}

}
