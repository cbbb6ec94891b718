// Stand-in for UnityEngine's MonoBehaviour and coroutine types: Invoke timers and coroutines run on the Engine frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke(string methodName, float time) {
			Engine.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke() {
			Engine.CancelInvokes(this);
		}

		public bool IsInvoking(string methodName) {
			return Engine.IsInvoking(this, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines() {
			Engine.StopCoroutines(this);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;
		internal bool done;
	}
}
