/*
 * Builds a ribbon mesh along an open Bezier path and a separate, optionally extruded collision
 * mesh. UpdateMesh samples the path into points, offsets them sideways into a closed outline with
 * extended ends, then triangulates that outline as a strip through Polygon. The render mesh gets
 * separate vertices per triangle with faded ends. The collider uses shared vertices and, when
 * lineDepth is positive, two copies in z joined by side walls. Each build overwrites the poly
 * field, so the gizmos show the last outline made.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Expandaball;

[RequireComponent(typeof(MeshFilter))]

public class Line : MonoBehaviour
{
		/// <summary>
		/// Half the visible width: LineToOutline offsets each side this far from the path.
		/// </summary>
		public float lineWidth = 0.5f;
		public float lineColliderWidth = 0.5f;
		public float lineDepth = 1f;
		/// <summary>
		/// Distance each end is pushed past the first or last point, as a multiple of lineWidth.
		/// </summary>
		public float fadeInOutWidthTop = 0f;
		public float fadeInOutWidthBottom = 0f;
        
		/// <summary>
		/// Collider counterparts of the fade widths, passed in their place.
		/// </summary>
		public float colliderSizeBottom = 1;
		public float colliderSizeTop = 1;

		public int bezierCurveResolution = 10;
		public Path path;
        public bool locked = false;

		[SerializeField]
		private Polygon poly;

		public int TriangleCount {
				get {
						MeshFilter filter = GetComponent<MeshFilter> ();
						if (filter != null && filter.sharedMesh != null) {
								return filter.sharedMesh.triangles.Length / 3;
						}
						return 0;
				}
		}

	void OnDrawGizmos ()
	{
			// Setting the matrix makes the local-space outline points draw where the mesh is.
			Gizmos.matrix = transform.localToWorldMatrix;

			for (int i = 0; i < poly.verts.Count; i++) {
					Vector3 point = poly.verts [i];
					Gizmos.DrawWireSphere (point, 0.01f);
			} 
	}
	
		void Awake ()
		{
				UpdateMesh ();
		}

		public void Reset ()
		{	
				Vector3[] pts = new Vector3[] {
            new Vector3 (-10, 10),
            new Vector3 (-10, -10),
            new Vector3 (10, -10)
        }; 

				path = new Path (pts);
				UpdateMesh ();
		}

		[ContextMenu("Update Mesh")]
		public void UpdateMesh ()
		{
				MeshFilter filter = GetComponent<MeshFilter> ();
				MeshCollider collider = GetComponent<MeshCollider> ();

				try {
						Mesh mesh = new Mesh ();
						// Render and collision meshes are separate Mesh objects, so their outlines
						// can differ in width and end length.
						CreateRenderMesh (mesh);
						filter.sharedMesh = mesh;

						if(collider)
						{
							mesh = new Mesh ();
							CreateCollisionMesh (mesh);
							collider.sharedMesh = mesh;
						}

				} catch (System.Exception ex) {
						Debug.LogError ("Misformed Polygon!", this);
						throw ex;
				}
		}

		private void CreateRenderMesh (Mesh mesh)
		{
				poly = CreatePolygon (this.lineWidth, fadeInOutWidthTop, fadeInOutWidthBottom);

				Vector2[] input;
				Vector2[] uvs;
				int[] triangles;
				Vector3[] normals;
				Color[] colors;

				// Each triangle gets its own three vertices, so the end quads can carry UVs,
				// colors and normals different from their neighbours.
				Polygon.TriStripSeperateTriangles (poly, out input, out uvs, out triangles, out normals, out colors);

				Vector3[] output = new Vector3[input.Length];

				for (int i = 0; i < output.Length; i++) {
						output [i] = input [i];
				}

				mesh.Clear ();

				mesh.vertices = output;
				mesh.triangles = triangles;
				mesh.normals = normals;
				mesh.uv = uvs;
				mesh.colors = colors;
				mesh.normals = normals;

				mesh.RecalculateBounds ();
				mesh.Optimize ();
		}

		private Mesh CreateCollisionMesh (Mesh mesh)
		{
				poly = CreatePolygon (this.lineColliderWidth, colliderSizeTop, colliderSizeBottom);

				Vector2[] input;
				Vector2[] uvs;
				int[] triangles;

				Polygon.TriStrip (poly, out input, out uvs, out triangles);

				Vector3[] output = new Vector3[input.Length];

				for (int i = 0; i < output.Length; i++) {
						output [i] = input [i];
				}

				// Example: lineDepth 1 gives z = -0.5 for the first copy and +0.5 for the second;
				// with 10 outline points that is 20 vertices and 60 extra indices, two triangles
				// per outline edge.
				if (lineDepth > 0) {
						Vector3 zOffset = Vector3.forward * lineDepth * 0.5f;
						int len = input.Length;
						int len2 = len * 2;

						Vector3[] newVert = new Vector3[len * 2];
						Vector2[] newUv = new Vector2[len * 2];
						int[] newTris = new int[triangles.Length + len2 * 3];
					
						output.CopyTo (newVert, 0);
						uvs.CopyTo (newUv, 0);
						triangles.CopyTo (newTris, 0);
					
						for (int i = 0; i < len; i++) {
							Vector3 t = output [i];
							// Overwrites the copied front vertices with the -z copy; the strip
							// triangles copied above index only this first half.
							newVert [i] = t - zOffset;
							newVert [i + len] = t + zOffset;
						
							int start = triangles.Length + i * 6;
						
							newTris [start] = i;
							// The modulo joins the last outline vertex back to the first, so the
							// side walls close.
							newTris [start + 1] = (i + 1) % (len);
							newTris [start + 2] = (i + len) % (newVert.Length);
						
							newTris [start + 3] = (i + 1) % (len);
							newTris [start + 4] = (i + 1) % (len) + len;
							newTris [start + 5] = (i + len) % (newVert.Length);
						}
					
						output = newVert;
						uvs = newUv;
						triangles = newTris;
				}

				Vector3[] normals = new Vector3[output.Length];
				for (int i = 0; i < normals.Length; i++) {
						normals [i] = -Vector3.forward;
				}
			
				mesh.Clear ();

				mesh.vertices = output;
				mesh.triangles = triangles;
				mesh.uv = uvs;
				mesh.normals = normals;

				mesh.RecalculateBounds ();
				mesh.Optimize ();

				return mesh;
		}
	
		private Polygon CreatePolygon (float lineWidth, float fadeInOutWidthTop, float fadeInOutWidthBottom)
		{
				List<Vector2> points = BezierToSegmented (path, bezierCurveResolution);

				List<Vector2> outline = LineToOutline (points, lineWidth, fadeInOutWidthTop, fadeInOutWidthBottom);

				Vector2[] result = outline.ToArray ();

				return new Polygon (result);
		}

		/// <summary>
		/// For each control point, adds its position; if it or the next point is curved, also adds
		/// bezierCurveResolution samples at t = (p+1)/(resolution+1). With resolution 10 that is t
		/// = 1/11 to 10/11, so the end points are not repeated.
		/// </summary>
		public static List<Vector2> BezierToSegmented (Path path, int bezierCurveResolution)
		{
				List<Vector2> points = new List<Vector2> ();

				for (int j = 0; j<path.points.Length; j++) {
						ControlPoint p0 = path.points [j];
						ControlPoint p1 = path.points [(j + 1) % path.points.Length];

						points.Add (p0.Position);
					
						if (p0.Curved || p1.Curved) {
								// Skips the last point's curve back to the first, keeping the path
								// open.
								if (j < path.points.Length - 1) {
										// bezier curve resolution = how many dots are put on a bezier curve
										for (int p = 0; p < bezierCurveResolution; p++) {
												float t = (p + 1f) / (bezierCurveResolution + 1);
												Vector2 res = Util.Bezier3 (p0.Position, p0.Handle2, p1.Handle1, p1.Position, t);
												points.Add (res);
										}
								}
						}
				}

				return points;
		}

		private static List<Vector2> LineToOutline (List<Vector2> points, float lineWidth, float fadeInOutWidthTop, float fadeInOutWidthBottom)
		{
				List<Vector2> outline = new List<Vector2> ();

				// first intersection
				Vector2 p0 = points [0];
				// Needs at least two points. Each end is offset along its end segment, and the
				// caps below are pushed outward by lineWidth times the fade width: lineWidth 0.5
				// and fade 2 put the start corners 1 unit before the first point.
				Vector2 p1 = points [1];
				Vector2 dir0 = p1 - p0;
				Vector2 intL1 = (Util.Orthogonal (dir0).normalized * lineWidth) + p0;
				Vector2 intR1 = (-Util.Orthogonal (dir0).normalized * lineWidth) + p0;

				// last intersection
				Vector2 pn = points [points.Count - 1];
				Vector2 pm = points [points.Count - 2];
				Vector2 dir1 = pn - pm;
				Vector2 intL2 = (Util.Orthogonal (dir1).normalized * lineWidth) + pn;
				Vector2 intR2 = (-Util.Orthogonal (dir1).normalized * lineWidth) + pn;


			
				// 1. fade in out
				// top left
				Vector2 start = intL1 - (dir0.normalized * lineWidth * fadeInOutWidthTop);
				// top right
				Vector2 start2 = intR1 - (dir0.normalized * lineWidth * fadeInOutWidthTop);

				// bottom left
				Vector2 end1 = intL2 + (dir1.normalized * lineWidth * fadeInOutWidthBottom);
				// bottom right
				Vector2 end2 = intR2 + (dir1.normalized * lineWidth * fadeInOutWidthBottom);

				// Outline order is start cap, one side forward, end cap, then the other side
				// backward, so vertex i on one side matches vertex n-1-i on the other, which
				// Polygon's strip methods rely on.
				outline.Add (start);
				outline.Add (intL1);

				for (int i = 1; i < points.Count-1; i++) {
						// predecessor
						Vector2 prev = points [i - 1];
						// current point
						Vector2 cur = points [i];
						// successor
						Vector2 next = points [i + 1];

						Vector2 dir2 = cur-prev;
						Vector2 dir3 = next-cur;

						Vector2 left1 = (Util.Orthogonal (dir2).normalized * lineWidth) + cur;
						Vector2 left2 = (Util.Orthogonal (dir3).normalized * lineWidth) + cur;

						// Passes both offset lines, each as a point and a direction, to
						// Util.Intersect to form the corner.
						Vector2 intersection = Util.Intersect (left1, dir2, left2, dir3);
						outline.Add (intersection);
			    }

				outline.Add (intL2);
				outline.Add (end1);
				outline.Add (end2);
				outline.Add (intR2);

				// Walks the points backward with reversed directions to build the other side.
				for (int i = points.Count-2; i > 0; i--) {
						// predecessor
						Vector2 next = points [i+1];
						// current point
						Vector2 cur = points [i];
						// successor
						Vector2 prev = points [i - 1];
						
						Vector2 dir3 = cur-next;
						Vector2 dir2 = prev-cur;
						
						Vector2 left1 = (Util.Orthogonal (dir3).normalized * lineWidth) + cur;
						Vector2 left2 = (Util.Orthogonal (dir2).normalized * lineWidth) + cur;
						
						Vector2 intersection = Util.Intersect (left1, dir3, left2, dir2);
						outline.Add (intersection);
				}

				outline.Add (intR1);
				outline.Add (start2);

				return outline;
		}
}
