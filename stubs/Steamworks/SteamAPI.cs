// Stand-in for Steamworks' SteamAPI: a client that is "running" unless the host says not; results of calls wait in a queue until the next RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks {
	public static class SteamAPI {
		// Host side: whether a Steam client is there for Init to find. Tests may turn it off.
		public static bool clientRunning = true;

		static bool initialized;
		static ulong lastCall;
		static List<Action> pending = new List<Action>();

		internal static bool IsReady {
			get { return initialized; }
		}

		public static bool Init() {
			initialized = clientRunning;
			return initialized;
		}

		public static void Shutdown() {
			initialized = false;
			pending.Clear();
		}

		// Delivers what was queued before this call; results queued while delivering wait for the next call.
		public static void RunCallbacks() {
			if (!initialized)
				return;
			List<Action> batch = pending;
			pending = new List<Action>();
			foreach (Action deliver in batch) {
				deliver();
			}
		}

		// Queues a result for every Callback<T> registered at delivery time.
		internal static void Post<T>(T result) where T : struct {
			pending.Add(() => Callback<T>.Dispatch(result));
		}

		// Queues a result for the CallResult<T> that is set with the returned handle at delivery time.
		internal static SteamAPICall_t Call<T>(T result) where T : struct {
			SteamAPICall_t handle = new SteamAPICall_t(++lastCall);
			pending.Add(() => CallResult<T>.Dispatch(handle, result));
			return handle;
		}
	}
}
