/*
 * Builds a filled mesh from a closed Bezier path. The path is sampled into an outline, including
 * the curve from the last point back to the first, and Polygon.EarClipping triangulates it.
 * UpdateMesh puts the result on the MeshFilter and gives the MeshCollider the same mesh.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Expandaball;

[RequireComponent(typeof(MeshFilter))]

public class Shape : MonoBehaviour
{
		public int bezierCurveResolution = 10;
		public Path path;

		public void Reset ()
		{	
				// The default square runs counterclockwise, the order in which IsReflex sees its
				// corners as convex.
				Vector3[] pts = new Vector3[] {
            new Vector3 (1f, 1f),
            new Vector3 (-1f, 1f),
            new Vector3 (-1f, -1f),
            new Vector3 (1f, -1f)
        }; 

				path = new Path (pts);
				UpdateMesh ();
		}

		private Polygon CreatePolygon ()
		{
				List<Vector2> points = new List<Vector2> ();

				for (int j = 0; j<path.points.Length; j++) {
						ControlPoint p0 = path.points [j];
						ControlPoint p1 = path.points [(j + 1) % path.points.Length];

						points.Add (p0.Position);
					
						// Unlike Line, there is no last-point check, so a curved end point also
						// curves the closing edge.
						if (p0.Curved || p1.Curved) {
								// bezier curve resolution = how many dots are put on a bezier curve
								for (int p = 0; p < bezierCurveResolution; p++) {
										float t = (p + 1f) / (bezierCurveResolution + 1);
										Vector2 res = Util.Bezier3 (p0.Position, p0.Handle2, p1.Handle1, p1.Position, t);
										points.Add (res);
								}
						}
				}

				Vector2[] result = points.ToArray ();

				return new Polygon (result);
		}

		private Mesh CreateMesh (Mesh mesh)
		{
				Polygon poly2d = CreatePolygon ();

				Vector2[] input;
				int[] output;
				Polygon.EarClipping (poly2d, out input, out output);

				Vector3[] verts = new Vector3[input.Length];

				for (int i = 0; i < verts.Length; i++) {
						verts [i] = input [i];
				}

				mesh.Clear ();

				mesh.vertices = verts;
				mesh.triangles = output;
				mesh.uv = new Vector2[verts.Length];
				mesh.RecalculateNormals ();

				return mesh;
		}

		[ContextMenu("Update Mesh")]
		public void UpdateMesh ()
		{
				MeshFilter filter = GetComponent<MeshFilter> ();
				MeshCollider collider = GetComponent<MeshCollider> ();

				try {
						Mesh mesh = new Mesh ();
						CreateMesh (mesh);
						filter.sharedMesh = mesh;
				} catch	 {
						// On failure the filter keeps its previous mesh, which the collider then
						// receives below.
						Debug.LogError ("Misformed Polygon!", this);
				}

				if (collider) {
						collider.sharedMesh = filter.sharedMesh;
				}
		}
}
