// Stand-in for UnityEngine's rendering types (Camera, Renderer, Material, Mesh, textures, text, Gizmos): keep what callers set, draw nothing.
using System.Collections.Generic;

namespace UnityEngine {

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera on an active GameObject tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) {
						return cam;
					}
				}
				return null;
			}
		}

		// Orthographic view along +z from the camera's position: (0,0) bottom left and (1,1) top
		// right of the camera's rect; z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position) {
			float width = Screen.width * rect.width;
			float height = Screen.height * rect.height;
			float aspect = width / height;
			Vector3 d = position - transform.position;
			return new Vector3(d.x / (2f * orthographicSize * aspect) + 0.5f, d.y / (2f * orthographicSize) + 0.5f, d.z);
		}

		// The viewport point in pixels, from the bottom left of the screen.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = WorldToViewportPoint(position);
			float width = Screen.width * rect.width;
			float height = Screen.height * rect.height;
			return new Vector3(Screen.width * rect.x + v.x * width, Screen.height * rect.y + v.y * height, v.z);
		}
	}

	public class Material : Object {
		public Texture mainTexture;

		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		// The renderer whose own copy this is, if any.
		internal Renderer owner;

		public Color color {
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color color) {
			colors[propertyName] = color;
		}

		public Color GetColor(string propertyName) {
			Color c;
			colors.TryGetValue(propertyName, out c);
			return c;
		}

		public void SetFloat(string propertyName, float value) {
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName) {
			float f;
			floats.TryGetValue(propertyName, out f);
			return f;
		}

		public void SetVector(string propertyName, Vector4 vector) {
			vectors[propertyName] = vector;
		}

		public Vector4 GetVector(string propertyName) {
			Vector4 v;
			vectors.TryGetValue(propertyName, out v);
			return v;
		}

		// A copy with its own values, as a renderer makes on first use of its material.
		internal Material Copy() {
			Material m = new Material();
			m.name = name + " (Instance)";
			m.mainTexture = mainTexture;
			m.colors = new Dictionary<string, Color>(colors);
			m.floats = new Dictionary<string, float>(floats);
			m.vectors = new Dictionary<string, Vector4>(vectors);
			return m;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;

		// This renderer's own copy of sharedMaterial, made on first use; it then is the shared one.
		public Material material {
			get {
				if (sharedMaterial == null || sharedMaterial.owner != this) {
					Material copy = sharedMaterial != null ? sharedMaterial.Copy() : new Material();
					copy.owner = this;
					sharedMaterial = copy;
				}
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
				if (value != null) {
					value.owner = this;
				}
			}
		}

		public Material[] materials {
			get { return new Material[] { material }; }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;

		public Mesh mesh {
			get {
				if (sharedMesh == null) {
					sharedMesh = new Mesh();
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Color[] colors = new Color[0];

		public void Clear() {
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			normals = new Vector3[0];
			colors = new Color[0];
		}

		// Each vertex normal is the normalized sum of the (area weighted) normals of its triangles.
		public void RecalculateNormals() {
			Vector3[] n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) {
				n[i] = n[i].normalized;
			}
			normals = n;
		}

		// Bounds are not kept: nothing reads them.
		public void RecalculateBounds() {
		}

		// The vertex order is kept as it is.
		public void Optimize() {
		}
	}

	public enum TextureFormat {
		RGBA32
	}

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {
		byte[] data;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) {
			this.width = width;
			this.height = height;
		}

		public void LoadRawTextureData(byte[] data) {
			this.data = (byte[])data.Clone();
		}

		// Nothing to upload.
		public void Apply() {
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class TextMesh : Component {
		public string text;
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public static class Gizmos {
		public static Matrix4x4 matrix;

		public static void DrawWireSphere(Vector3 center, float radius) {
		}
	}
}
