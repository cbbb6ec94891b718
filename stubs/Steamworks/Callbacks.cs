// Stand-in for Steamworks' Callback<T> and CallResult<T>: handlers registered in memory, called from SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks {
	public class Callback<T> where T : struct {
		static List<Callback<T>> registered = new List<Callback<T>>();

		Action<T> func;

		public static Callback<T> Create(Action<T> func) {
			Callback<T> callback = new Callback<T>();
			callback.func = func;
			registered.Add(callback);
			return callback;
		}

		internal static void Dispatch(T result) {
			foreach (Callback<T> callback in registered.ToArray()) {
				callback.func(result);
			}
		}
	}

	public class CallResult<T> where T : struct {
		static List<CallResult<T>> registered = new List<CallResult<T>>();

		Action<T, bool> func;
		SteamAPICall_t handle = SteamAPICall_t.Invalid;

		public static CallResult<T> Create(Action<T, bool> func) {
			CallResult<T> callResult = new CallResult<T>();
			callResult.func = func;
			registered.Add(callResult);
			return callResult;
		}

		// Waits for the result of this call; a call set earlier and not yet delivered is dropped.
		public void Set(SteamAPICall_t hAPICall) {
			handle = hAPICall;
		}

		internal static void Dispatch(SteamAPICall_t hAPICall, T result) {
			foreach (CallResult<T> callResult in registered.ToArray()) {
				if (callResult.handle.m_SteamAPICall != 0 && callResult.handle.m_SteamAPICall == hAPICall.m_SteamAPICall) {
					callResult.handle = SteamAPICall_t.Invalid;
					callResult.func(result, false);
				}
			}
		}
	}
}
