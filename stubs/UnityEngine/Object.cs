// Stand-in for UnityEngine's Object: instance ids, names, Instantiate/Destroy/Find through the Engine frame loop, and null for destroyed objects.
using System;

namespace UnityEngine {
	public class Object {
		static int nextInstanceID;
		int instanceID;
		string objectName = string.Empty;
		internal bool destroyed;

		public Object() {
			// Ids here count up from 1 for every object, clones included, so they are always
			// positive. Unity gives objects created at run time negative instance ids.
			instanceID = ++nextInstanceID;
		}

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID() {
			return instanceID;
		}

		internal Object CloneAsset() {
			Object clone = (Object)MemberwiseClone();
			clone.instanceID = ++nextInstanceID;
			clone.destroyed = false;
			clone.name = name + "(Clone)";
			return clone;
		}

		public static Object Instantiate(Object original) {
			return Engine.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone(original, true, position, rotation);
		}

		public static void Destroy(Object obj) {
			Engine.ScheduleDestroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t) {
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target) {
			Engine.KeepOnLoad(target);
		}

		public static Object FindObjectOfType(Type type) {
			Object[] found = Engine.FindObjects(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			Object[] found = Engine.FindObjects(typeof(T), false);
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++) result[i] = (T)found[i];
			return result;
		}

		internal static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object other) {
			Object o = other as Object;
			if (o == null && other != null) return false;
			return this == o;
		}

		public override int GetHashCode() {
			return instanceID;
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}
	}
}
