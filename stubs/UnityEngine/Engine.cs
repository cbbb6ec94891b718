// Stand-in for the Unity player loop: the host (example, tests) drives frames with Step and sets up scenes, prefabs, resources and input through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public static class Engine {
		class Scene {
			public string name;
			public int index;
			public Action builder;
		}

		class InvokeCall {
			public MonoBehaviour owner;
			public string methodName;
			public double dueTime;
		}

		class DelayedDestroy {
			public Object target;
			public double dueTime;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<DelayedDestroy> destroys = new List<DelayedDestroy>();
		static readonly List<Scene> scenes = new List<Scene>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static int suspendActivation;
		static bool inFrame;
		static int callDepth;
		static Scene pendingScene;
		static double fixedAccumulator;
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "rolling-ball-game");

		/// <summary>Exceptions thrown by game code during messages, coroutines and invokes; they are logged and the frame goes on, as in Unity.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Set by Application.Quit; the host ends its loop.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>The folder behind Application.persistentDataPath (PlayerPrefs live in its PlayerPrefs subfolder).</summary>
		public static string DataPath {
			get { return dataPath; }
			set { dataPath = value; }
		}

		// ---------------------------------------------------------------- host calls

		/// <summary>Advances one frame of dt seconds (unscaled): Start, FixedUpdate steps, Update, coroutines, Invoke, LateUpdate, OnGUI, then Destroys and a pending level load.</summary>
		public static void Step(float dt) {
			inFrame = true;
			Time.frameCount++;
			double scaled = dt * (double)Time.timeScale;
			Time.realtime += dt;
			Time.timeD += scaled;
			Time.levelTime += scaled;
			Time.deltaTime = (float)scaled;
			Input.BeginFrame();

			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.started || !mb.awoken || !mb.enabled || mb.destroyed || !mb.gameObject.IsLiveInScene) continue;
				mb.started = true;
				object result = Call(mb, "Start", null, false);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}

			fixedAccumulator += scaled;
			Time.inFixedStep = true;
			// Fixed steps are not capped: a long dt runs as many FixedUpdate calls as fit, whereas
			// Unity clamps a frame's time to Time.maximumDeltaTime.
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f) {
				fixedAccumulator -= Time.fixedDeltaTime;
				RunMessage("FixedUpdate");
			}
			Time.inFixedStep = false;

			RunMessage("Update");
			RunCoroutines();
			RunInvokes();
			RunMessage("LateUpdate");
			// OnGUI is sent once per frame here; Unity calls it at least twice per frame, for
			// layout and repaint, and again for each input event.
			RunMessage("OnGUI");
			RunDestroys();
			inFrame = false;

			if (pendingScene != null) {
				Scene scene = pendingScene;
				pendingScene = null;
				DoLoadLevel(scene);
			}
		}

		/// <summary>Destroys every object (without messages), forgets scenes, resources and bundles, and resets time (frameCount keeps counting), input, screen and settings; PlayerPrefs are read again from DataPath on next use.</summary>
		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			scenes.Clear();
			resources.Clear();
			bundles.Clear();
			Exceptions.Clear();
			suspendActivation = 0;
			inFrame = false;
			callDepth = 0;
			pendingScene = null;
			fixedAccumulator = 0;
			QuitRequested = false;
			Time.ResetClock();
			Input.ResetDevice();
			Screen.ResetScreen();
			Application.ResetState();
			QualitySettings.ResetLevel();
			PlayerPrefs.Unload();
		}

		/// <summary>Registers the builder that creates the objects of a scene; Application.LoadLevel(index or name) runs it. Awake/OnEnable of what it builds run after it returns.</summary>
		public static void RegisterScene(string name, int index, Action builder) {
			scenes.RemoveAll(s => s.index == index || s.name == name);
			scenes.Add(new Scene { name = name, index = index, builder = builder });
		}

		/// <summary>Runs builder as a scene load does: objects it creates and the fields it sets are all in place before Awake and OnEnable run, after it returns.</summary>
		public static void Build(Action builder) {
			suspendActivation++;
			try {
				builder();
			} finally {
				suspendActivation--;
			}
			if (suspendActivation > 0) return;
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) ActivateTree(go);
			}
		}

		/// <summary>Makes what Resources.Load(path) returns.</summary>
		public static void RegisterResource(string path, Object asset) {
			resources[path] = asset;
		}

		/// <summary>Makes what new WWW(url).assetBundle returns; a file path also answers "file://" + path.</summary>
		public static void RegisterBundle(string urlOrPath, AssetBundle bundle) {
			bundles[urlOrPath] = bundle;
		}

		/// <summary>A prefab root: it and the objects parented under it are assets (no messages, not found, not updated) until Instantiate copies them into the scene.</summary>
		public static GameObject CreatePrefab(string name) {
			GameObject go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		public static void PressKey(KeyCode key) { Input.deviceKeys.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.deviceKeys.Remove(key); }

		/// <summary>A finger touches the screen (pixels, origin bottom left); next frame it reads Began.</summary>
		public static void TouchDown(int fingerId, Vector2 position) { Input.FingerDown(fingerId, position); }
		/// <summary>The finger moves; next frame it reads Moved with the delta.</summary>
		public static void TouchMove(int fingerId, Vector2 position) { Input.FingerMove(fingerId, position); }
		/// <summary>The finger leaves; next frame it reads Ended, then it is gone.</summary>
		public static void TouchUp(int fingerId) { Input.FingerUp(fingerId); }

		/// <summary>Whether the device has a touch screen (Input.touchSupported); false until set.</summary>
		public static void SetTouchSupported(bool supported) { Input.touchSupported = supported; }

		public static void SetDeviceOrientation(DeviceOrientation orientation) { Input.orientation = orientation; }
		public static void SetGravity(Vector3 gravity) { Input.gyro.gravityValue = gravity; }

		public static void SetScreen(int width, int height, float dpi) {
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}

		// ---------------------------------------------------------------- objects

		internal static void Register(GameObject go) {
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects() {
			foreach (GameObject go in objects.ToArray()) {
				if (go.IsLiveInScene) yield return go;
			}
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> result = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray()) {
				if (!go.IsLiveInScene) continue;
				foreach (Component c in go.components) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) result.Add(mb);
				}
			}
			return result;
		}

		// Objects destroyed in this frame are not found any more, so a level reloaded in the same
		// frame finds its own new objects rather than the old ones.
		internal static Object[] FindObjects(Type type, bool firstOnly) {
			List<Object> result = new List<Object>();
			foreach (GameObject go in LiveObjects()) {
				// Unity would still find such objects until its deferred Destroy runs at the end
				// of the frame.
				if (Leaving(go)) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) result.Add(c);
				}
				if (firstOnly && result.Count > 0) break;
			}
			return result.ToArray();
		}

		static bool Leaving(GameObject go) {
			foreach (DelayedDestroy d in destroys) {
				GameObject target = d.target as GameObject;
				if (target == null || d.dueTime > Time.timeD) continue;
				for (Transform t = go.transform; t != null; t = t.parent) {
					if (t.gameObject == target) return true;
				}
			}
			return false;
		}

		internal static Component AddComponent(GameObject go, Type type) {
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (req.requiredType.IsAbstract || go.components.Exists(c => req.requiredType.IsInstanceOfType(c))) continue;
				AddComponent(go, req.requiredType);
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = go;
			go.components.Add(component);
			if (go.IsLiveInScene) Activate(component);
			return component;
		}

		// Awake once, then OnEnable when the behaviour is enabled.
		static void Activate(Component c) {
			if (suspendActivation > 0 || c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (!c.awoken) {
				c.awoken = true;
				if (mb != null) Call(mb, "Awake", null, false);
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !b.enableNotified && c.gameObject.IsLiveInScene) {
				b.enableNotified = true;
				if (mb != null) Call(mb, "OnEnable", null, false);
			}
		}

		static void Deactivate(Component c) {
			Behaviour b = c as Behaviour;
			if (b == null || !b.enableNotified) return;
			b.enableNotified = false;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Call(mb, "OnDisable", null, false);
		}

		static void ActivateTree(GameObject go) {
			if (!go.IsLiveInScene) return;
			foreach (Component c in go.components.ToArray()) {
				if (!go.IsLiveInScene) return;
				Activate(c);
			}
			foreach (Transform child in go.transform.children.ToArray()) ActivateTree(child.gameObject);
		}

		static void DeactivateTree(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				Deactivate(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) StopCoroutines(mb);
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
			}
		}

		internal static void ActivationChanged(GameObject go, bool wasLive) {
			bool isLive = go.IsLiveInScene;
			if (isLive && !wasLive) ActivateTree(go);
			else if (!isLive && wasLive) DeactivateTree(go);
		}

		internal static void EnabledChanged(Behaviour b) {
			if (!b.awoken || b.gameObject == null || !b.gameObject.IsLiveInScene) return;
			if (b.enabled) Activate(b);
			else Deactivate(b);
		}

		internal static void KeepOnLoad(Object target) {
			Component c = target as Component;
			GameObject go = c != null ? c.gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		// ---------------------------------------------------------------- Instantiate

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation) {
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component asComponent = original as Component;
			GameObject sourceRoot = asComponent != null ? asComponent.gameObject : original as GameObject;
			if (sourceRoot == null) return original.CloneAsset();

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			suspendActivation++;
			try {
				root = CloneTree(sourceRoot, null, map);
				foreach (KeyValuePair<object, object> pair in map) {
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
				}
				root.name = sourceRoot.name + "(Clone)";
				root.transform.localPosition = placed ? position : sourceRoot.transform.position;
				root.transform.localRotation = placed ? rotation : sourceRoot.transform.rotation;
			} finally {
				suspendActivation--;
			}
			if (suspendActivation == 0) ActivateTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (parent != null) go.transform.SetParentRaw(parent);
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)copy).SetEnabledSilently(b.enabled);
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Game scripts copy what Unity serializes (public or [SerializeField] fields of serializable types);
		// stand-in components (this assembly) copy all their fields but delegates. References to objects inside
		// the copied hierarchy are pointed at their copies; arrays, lists and [Serializable] classes are copied.
		static void CopyFields(object source, object target, Dictionary<object, object> map, int depth) {
			for (Type type = source.GetType(); type != null && !IsEngineBase(type); type = type.BaseType) {
				bool stubType = type.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
					if (!stubType && !IsSerialized(field)) continue;
					field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
				}
			}
		}

		static bool IsEngineBase(Type type) {
			return type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour);
		}

		static bool IsSerialized(FieldInfo field) {
			if (field.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) return false;
			return IsSerializableType(field.FieldType);
		}

		static bool IsSerializableType(Type t) {
			// Any struct counts here, while Unity serializes a custom struct only when it is
			// marked [Serializable], so on a Unity copy such a field keeps its default.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			// Arrays or lists whose elements are themselves arrays or lists pass too; Unity does
			// not serialize nested collections.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && IsSerializableClass(t);
		}

		// A [Serializable] class of the game or the stand-ins; framework collections such as Dictionary are not copied.
		static bool IsSerializableClass(Type t) {
			bool framework = t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
			return !framework && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth) {
			// A null stays null; a Unity copy would hold an empty array or list, or a new default
			// instance of a [Serializable] class, for such a field.
			if (value == null) return null;
			Type t = value.GetType();
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (t.IsValueType || t == typeof(string)) return value;
			if (t.IsArray) {
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map, depth), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			if (depth < 10 && IsSerializableClass(t)) {
				bool hasDefault = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
				object copy = hasDefault ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}

		// ---------------------------------------------------------------- Destroy and scenes

		internal static void ScheduleDestroy(Object obj, float delay) {
			if (Object.IsNull(obj)) return;
			destroys.Add(new DelayedDestroy { target = obj, dueTime = Time.timeD + delay });
		}

		static void RunDestroys() {
			foreach (DelayedDestroy d in destroys.ToArray()) {
				if (d.dueTime > Time.timeD) continue;
				destroys.Remove(d);
				DestroyNow(d.target);
			}
		}

		static void DestroyNow(Object obj) {
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null) {
				if (go.IsLiveInScene) DeactivateTree(go);
				SendDestroyTree(go);
				go.transform.SetParentRaw(null);
				MarkDestroyed(go);
			} else if (component != null) {
				// Unity logs an error for an attempt to destroy a Transform; here it is ignored
				// silently.
				if (component is Transform) return;
				Deactivate(component);
				MonoBehaviour mb = component as MonoBehaviour;
				if (mb != null) {
					StopCoroutines(mb);
					CancelInvokes(mb);
					if (mb.awoken) Call(mb, "OnDestroy", null, false);
				}
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			} else {
				obj.destroyed = true;
			}
		}

		static void SendDestroyTree(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken) Call(mb, "OnDestroy", null, false);
			}
			foreach (Transform child in go.transform.children.ToArray()) SendDestroyTree(child.gameObject);
		}

		static void MarkDestroyed(GameObject go) {
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) {
				c.destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					StopCoroutines(mb);
					CancelInvokes(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
		}

		// Called from game code the load happens at the end of the frame (the next one when between frames);
		// called by the host itself between frames it happens at once.
		internal static void LoadLevel(int index, string name) {
			Scene scene = scenes.Find(s => name != null ? s.name == name : s.index == index);
			if (scene == null) {
				Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (inFrame || callDepth > 0) pendingScene = scene;
			else DoLoadLevel(scene);
		}

		static void DoLoadLevel(Scene scene) {
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || go.IsAsset || go.transform.parent != null || go.keepOnLoad) continue;
				DestroyNow(go);
			}
			Application.loadedLevel = scene.index;
			Application.loadedLevelName = scene.name;
			Time.levelTime = 0;
			Build(scene.builder);
		}

		// ---------------------------------------------------------------- messages

		static void RunMessage(string methodName) {
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.IsLiveInScene) Call(mb, methodName, null, false);
			}
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue) {
			if (!go.IsLiveInScene) return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				// A message that no component answers is dropped silently; Unity's default
				// RequireReceiver option logs an error for it.
				if (mb != null && !mb.destroyed) Call(mb, methodName, value, hasValue);
			}
		}

		internal static void BroadcastMessage(GameObject go, string methodName) {
			if (!go.IsLiveInScene) return;
			SendMessage(go, methodName, null, false);
			foreach (Transform child in go.transform.children.ToArray()) BroadcastMessage(child.gameObject, methodName);
		}

		// Calls an instance method by name (private and inherited ones too) taking no argument or one.
		static object Call(MonoBehaviour target, string methodName, object value, bool hasValue) {
			MethodInfo method = FindMethod(target.GetType(), methodName, hasValue);
			if (method == null) return null;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			if (parameters.Length == 1) {
				Type pt = parameters[0].ParameterType;
				// A one-parameter method called without a value gets that type's default (0 or
				// null); Unity logs an error that the function requires a parameter and does not
				// call it.
				args[0] = hasValue ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
			}
			callDepth++;
			try {
				return method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			} catch (ArgumentException e) {
				Report(e);
			} finally {
				callDepth--;
			}
			return null;
		}

		static MethodInfo FindMethod(Type type, string methodName, bool hasValue) {
			string key = type.AssemblyQualifiedName + ":" + methodName;
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found)) {
				found = new MethodInfo[2];
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						int count = m.GetParameters().Length;
						if (m.Name == methodName && count <= 1 && found[count] == null) found[count] = m;
					}
				}
				methodCache[key] = found;
			}
			return hasValue ? (found[1] ?? found[0]) : (found[0] ?? found[1]);
		}

		static void Report(Exception e) {
			Exceptions.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		// ---------------------------------------------------------------- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.gameObject.IsLiveInScene) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Advance(Coroutine c) {
			c.waitFor = null;
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool more;
				callDepth++;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Report(e);
					Finish(c);
					return;
				} finally {
					callDepth--;
				}
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0) Finish(c);
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null) {
					c.stack.Push(nested);
					continue;
				}
				// Any other yielded value waits one frame, resuming after Update; Unity gives some
				// yield instructions their own timing, such as the end of the frame or after the
				// next fixed step.
				c.resumeFrame = Time.frameCount + 1;
				c.resumeTime = 0;
				WaitForSeconds wait = yielded as WaitForSeconds;
				if (wait != null) c.resumeTime = Time.timeD + wait.seconds;
				c.waitFor = yielded as Coroutine;
				return;
			}
		}

		static void Finish(Coroutine c) {
			c.done = true;
			coroutines.Remove(c);
		}

		static void RunCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.waitFor != null && !c.waitFor.done) continue;
				if (c.waitFor == null && (Time.frameCount < c.resumeFrame || Time.timeD < c.resumeTime)) continue;
				Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (ReferenceEquals(c.owner, owner)) Finish(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay) {
			invokes.Add(new InvokeCall { owner = owner, methodName = methodName, dueTime = Time.timeD + delay });
		}

		internal static void CancelInvokes(MonoBehaviour owner) {
			invokes.RemoveAll(i => ReferenceEquals(i.owner, owner));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName) {
			return invokes.Exists(i => ReferenceEquals(i.owner, owner) && i.methodName == methodName);
		}

		static void RunInvokes() {
			List<InvokeCall> due = invokes.FindAll(i => i.dueTime <= Time.timeD);
			due.Sort((a, b) => a.dueTime.CompareTo(b.dueTime));
			foreach (InvokeCall call in due) {
				if (!invokes.Remove(call) || call.owner.destroyed) continue;
				if (FindMethod(call.owner.GetType(), call.methodName, false) == null) {
					Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.methodName + " couldn't be called.");
					continue;
				}
				Call(call.owner, call.methodName, null, false);
			}
		}

		// ---------------------------------------------------------------- resources

		internal static Object LoadResource(string path) {
			Object asset;
			return resources.TryGetValue(path, out asset) ? asset : null;
		}

		internal static AssetBundle LoadBundle(string url) {
			AssetBundle bundle;
			if (bundles.TryGetValue(url, out bundle)) return bundle;
			const string filePrefix = "file://";
			if (url.StartsWith(filePrefix) && bundles.TryGetValue(url.Substring(filePrefix.Length), out bundle)) return bundle;
			return null;
		}
	}
}
