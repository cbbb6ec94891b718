/*
 * Holds a 2D outline and turns it into triangle index lists. The two strip methods assume the
 * outline runs down one side and back up the other, pairing vertex i with vertex n-1-i, and build
 * two triangles from each two neighbouring pairs. TriStrip shares vertices, while
 * TriStripSeperateTriangles duplicates them per triangle and fades the ends. EarClipping
 * triangulates a simple polygon by repeatedly cutting off ear vertices, using IsReflex and
 * IsInTriangle to classify them.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Polygon : System.ICloneable
{
		public List<Vector2> verts;

		public Polygon (IEnumerable<Vector2> verts)
		{
				this.verts = new List<Vector2> (verts);
		}

		public static void TriStrip (Polygon poly, out Vector2[] verts, out Vector2[] uv, out int[] tris)
		{		
				verts = poly.verts.ToArray ();
			
				int noOfVerts = verts.Length;
				// Example: a 10-vertex outline gives 8 triangles in 4 quads, and vertices i, i+1,
				// n-1-i and n-2-i form quad i.
				int noOfTris = noOfVerts - 2;
			
				uv = new Vector2[noOfVerts];
				tris = new int[noOfTris * 3];
			
			
				for (int i = 0; i<noOfTris/2; i++) {
						int i0 = i;
						int i1 = i + 1;
					
						int i2 = noOfVerts - 1 - i;
						int i3 = i2 - 1;

						int triPtr = i * 6;

						// Each quad is split along the diagonal from i+1 to n-1-i.
						tris [triPtr] = i0;
						tris [triPtr + 1] = i2;
						tris [triPtr + 2] = i1;
						tris [triPtr + 3] = i2;
						tris [triPtr + 4] = i3;
						tris [triPtr + 5] = i1;
				}
			
				// The first half of the outline, one side, gets UV (1,1) and the rest (0,0), so
				// the UV changes across the width.
				for (int i = 0; i<noOfVerts/2; i++) {
						uv [i] = Vector2.one;
				}
			
				for (int i = noOfVerts/2; i<noOfVerts; i++) {
						uv [i] = Vector2.zero;
				}		
		}

		public static void TriStripSeperateTriangles (Polygon poly, out Vector2[] verts, out Vector2[] uv, out int[] tris, out Vector3[] normals, out Color[] colors)
		{		
				Vector2[] v = poly.verts.ToArray ();
			
				int noOfVerts = v.Length;
				int noOfTris = noOfVerts - 2;
			
				// Three unshared vertices per triangle, so tris is simply 0, 1, 2 and so on,
				// filled at the end.
				verts = new Vector2[noOfTris * 3];
				normals = new Vector3[noOfTris * 3];
				uv = new Vector2[noOfTris * 3];
				colors = new Color[noOfTris * 3];
				tris = new int[noOfTris * 3];
			
				for (int i = 0; i<noOfTris/2; i++) {
						int i0 = i;
						int i1 = i + 1;
					
						int i2 = noOfVerts - 1 - i;
						int i3 = i2 - 1;

						Vector2 uv0, uv1, uv2, uv2_;
						uv0 = new Vector2 (0.5f, 0);
						uv1 = new Vector2 (0.5f, 0);
						uv2 = new Vector2 (0.5f, 1);
						uv2_ = new Vector2 (0.5f, 1);

						Color c0, c1, c2, c2_;
						c0 = Color.white;
						c1 = Color.white;
						c2 = Color.white;
						c2_ = Color.white;

						// outer strips fade out
						if (i == 0) {
								// horizontal fade
								uv0 = new Vector2 (0, 0);
								// Quad 0 holds the start cap: outline vertices 0 and n-1 get alpha
								// 0 and u = 0, and the inner pair gets u = 0.5.
								uv1 = new Vector2 (0.5f, 0);
								uv2 = new Vector2 (0, 1);
								uv2_ = new Vector2 (0.5f, 1);
								
								// alpha fade
								c0.a = 0;
								c2.a = 0;
						} else if (i == noOfTris/2-1) {
								// horizontal fade
								uv0 = new Vector2 (0.5f, 0);
								// The last quad, n/2-1, holds the end cap, so its far pair i+1 and
								// n-2-i fade and get u = 1; with a single quad only the first-quad
								// case applies.
								uv1 = new Vector2 (1, 0);
								uv2 = new Vector2 (0.5f, 1);
								uv2_ = new Vector2 (1, 1);

								// alpha fade
								c1.a = 0;
								c2_.a = 0;
						}

						// Each vertex's normal is the unit vector across the strip toward its
						// partner on the other side, stored with z = 0.
						Vector3 normal0 = (v [i2] - v [i0]).normalized;
						Vector3 normal1 = (v [i3] - v [i1]).normalized;

						Vector3 normal0_ = -normal0;
						Vector3 normal1_ = -normal1;
			
						verts [i * 6 + 0] = v [i0];
						verts [i * 6 + 1] = v [i2];
						verts [i * 6 + 2] = v [i1];
						verts [i * 6 + 3] = v [i2];
						verts [i * 6 + 4] = v [i3];
						verts [i * 6 + 5] = v [i1];

						uv [i * 6 + 0] = uv0;
						uv [i * 6 + 1] = uv2;
						uv [i * 6 + 2] = uv1;
						uv [i * 6 + 3] = uv2;
						uv [i * 6 + 4] = uv2_;
						uv [i * 6 + 5] = uv1;
								
						normals [i * 6 + 0] = normal0;
						normals [i * 6 + 1] = normal0_;
						normals [i * 6 + 2] = normal1;
						normals [i * 6 + 3] = normal0_;
						normals [i * 6 + 4] = normal1_;
						normals [i * 6 + 5] = normal1;

						colors [i * 6 + 0] = c0;
						colors [i * 6 + 1] = c2;
						colors [i * 6 + 2] = c1;
						colors [i * 6 + 3] = c2;
						colors [i * 6 + 4] = c2_;
						colors [i * 6 + 5] = c1;
				}

				for (int i = 0; i < noOfTris*3; i++) {
						tris [i] = i;
				}
		}

		public static void EarClipping (Polygon poly, out Vector2[] verts, out int[] tris)
		{
				verts = poly.verts.ToArray ();
		
				List<int> result = new List<int> ();
		
				List<int> all = new List<int> ();
				List<int> reflex = new List<int> ();
				List<int> convex = new List<int> ();
				List<int> ears = new List<int> ();

				for (int i = 0; i < verts.Length; i++) {
						all.Add (i);
				}

				// Classifies each vertex as the middle of the triple i, i+1, i+2, so entry i
				// decides vertex i+1.
				for (int i = 0; i < all.Count; i++) {
						int index = i;
						int successor = Util.Mod (i + 1, verts.Length);
						int other = Util.Mod (i + 2, verts.Length);
			
						bool isReflex = IsReflex (verts [index], verts [successor], verts [other]);
			
						bool isEar = false;
			
						if (isReflex) {
								reflex.Add (successor);
						} else {
								convex.Add (successor);			
								isEar = IsEar (poly.verts, all, successor);
								if (isEar) {
										ears.Add (successor);
								}
						}
				}

				// The loop stops after 100 cut ears, even if more than two vertices remain.
				int failSafe = 0;

				while (all.Count > 2) {

						failSafe++;
						
						if (failSafe > 100) {
								break;
						}

						// Throws if no ear is listed; Shape.UpdateMesh catches and logs that.
						int e = ears [0];
						int pp = all [Util.Mod (all.IndexOf (e) - 2, all.Count)];
						int p = all [Util.Mod (all.IndexOf (e) - 1, all.Count)];
						int n = all [Util.Mod (all.IndexOf (e) + 1, all.Count)];
						int nn = all [Util.Mod (all.IndexOf (e) + 2, all.Count)];
			
						Vector2 vPP = verts [pp];
						Vector2 vP = verts [p];
						Vector2 vN = verts [n];
						Vector2 vNN = verts [nn];

						// Each triangle is written as next, ear, previous, the reverse of outline
						// order.
						result.Add (n);
						result.Add (e);
						result.Add	(p);

						convex.Remove (e);
						ears.Remove (e);
						// Removing the ear changes the neighbours of p and n, so only those two
						// are reclassified below.
						all.Remove (e);

						if (reflex.Contains (p)) {
								if (!IsReflex (vPP, vP, vN)) {
										reflex.Remove (p);
										convex.Add (p);
										if (IsEar (verts, all, p)) {
												ears.Insert (0, p);
										}
								}
						} else if (ears.Contains (p)) {
								if (!IsEar (verts, all, p)) {
										ears.Remove (p);
								} 	
						} else if (convex.Contains (p) && !ears.Contains (p) && IsEar (verts, all, p)) {
								// A convex p that was not an ear can become one once e is gone.
								ears.Insert (0, p);
						}
						

						if (reflex.Contains (n)) {
								if (!IsReflex (vP, vN, vNN)) {
										reflex.Remove (n);
										convex.Add (n);
										if (IsEar (verts, all, n)) {
												ears.Insert (0, n);
										}
								}
						} else if (ears.Contains (n)) {
								if (!IsEar (verts, all, n)) {
										ears.Remove (n);
								}		
						}	

						if (convex.Contains (n) && !ears.Contains (n) && IsEar (verts, all, n)) {
								ears.Insert (0, n);
						}
				}

				tris = result.ToArray ();
		}

		private static bool IsEar (IList<Vector2> verts, List<int> poly, int vertex)
		{
				// The vertex is an ear when no other remaining vertex lies inside the triangle it
				// forms with its current neighbours in poly.
				int el1 = vertex;
				int el0 = poly [Util.Mod (poly.IndexOf (el1) - 1, poly.Count)];
				int el2 = poly [Util.Mod (poly.IndexOf (el1) + 1, poly.Count)];
		
				Vector2 p0 = verts [el0];
				Vector2 p1 = verts [el1];
				Vector2 p2 = verts [el2];
		
				for (int i = 0; i < poly.Count; i++) {
						int vi = poly [i];
						if (vi == el0 || vi == el1 || vi == el2) {
								continue;
						}
				
						Vector2 cur = verts [vi];
				
						if (IsInTriangle (cur, p0, p1, p2)) {
								return false;
						}						
				}
		
				return true;
		}

		private static bool IsEar (List<Vector2> verts, int index)
		{
				int i = (index - 1 + verts.Count) % verts.Count;
				int j = (index + 1) % verts.Count;
				int k = (index + 2) % verts.Count;
		
				Vector2 a = verts [i];
				Vector2 b = verts [j];
				Vector2 c = verts [k];
		
				for (int l = 0; l < verts.Count; l++) {
						if (l == i || l == j || l == k) {
								continue;
						}
				
						Vector2 cur = verts [l];
				
						if (IsInTriangle (cur, a, b, c)) {
								return false;
						}						
				}		

				return true;
		}

		/// <summary>
		/// Sign of the 2D cross product of b-a and c-a. For a=(1,1), b=(-1,1), c=(-1,-1), the first
		/// turn of Shape's default square, it is 4, so b is convex; collinear points count as
		/// reflex.
		/// </summary>
		public static bool IsReflex (Vector2 a, Vector2 b, Vector2 c)
		{
				float i = (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
				return i <= 0;
		}
		
		public static bool IsInTriangle (Vector2 p, Vector2 a, Vector2 b, Vector2 c)
		{
				// Compute vectors        
				Vector2 v0 = (c - a);
				Vector2 v1 = (b - a);
				Vector2 v2 = (p - a);
		
				// Compute dot products
				float dot00 = Vector2.Dot (v0, v0);
				float dot01 = Vector2.Dot (v0, v1);
				float dot02 = Vector2.Dot (v0, v2);
				float dot11 = Vector2.Dot (v1, v1);
				float dot12 = Vector2.Dot (v1, v2);
		
				// Compute barycentric coordinates
				var invDenom = 1 / (dot00 * dot11 - dot01 * dot01);
				// Solves p - a = u(c - a) + v(b - a); the point is inside when u and v are
				// non-negative and sum below 1, so points on edges ab and ac count as inside but
				// points on bc do not.
				var u = (dot11 * dot02 - dot01 * dot12) * invDenom;
				var v = (dot00 * dot12 - dot01 * dot02) * invDenom;
		
				// Check if point is in triangle
				return (u >= 0) && (v >= 0) && (u + v < 1);
		}
		#region ICloneable implementation
		public object Clone ()
		{
				// The constructor copies the list, so the clone's vertices are independent.
				return new Polygon (verts);
		}
		#endregion		
}
