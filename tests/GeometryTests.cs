/*
 * Tests level geometry built from paths: ear clipping of outlines, the band mesh and extruded
 * collider a Line builds, particles spread along a path, Bezier sampling for Line and Shape, and
 * Path editing. Small helpers take signed triangle areas, sum the areas of a mesh's first
 * triangles, and count the triangles that strictly cover a point. Scenes are made inside
 * Engine.Build and advanced with Run before their meshes and particles are checked.
 */
using System.Collections.Generic;
using Expandaball;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 19: level geometry built from paths.
/// </summary>
public class GeometryTests : GameTest {
	static Vector2 V(float x, float y) { return new Vector2(x, y); }

	static float Area(Vector3 a, Vector3 b, Vector3 c) {
		// Half the cross product, so counterclockwise points in x,y give a positive area and z is
		// ignored; for example (0,0),(2,0),(0,2) gives (2*2-0*0)/2 = 2.
		return ((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2f;
	}

	// Summed absolute area of the first count indices' triangles.
	static float MeshArea(Vector3[] v, int[] t, int count) {
		float sum = 0f;
		// count must be a multiple of 3; the absolute value makes winding irrelevant.
		for (int i = 0; i < count; i += 3) sum += Mathf.Abs(Area(v[t[i]], v[t[i + 1]], v[t[i + 2]]));
		return sum;
	}

	// How many triangles hold p strictly inside.
	static int Covering(Vector2[] v, int[] t, Vector2 p) {
		int n = 0;
		for (int i = 0; i < t.Length; i += 3) {
			float a = Area(v[t[i]], v[t[i + 1]], p), b = Area(v[t[i + 1]], v[t[i + 2]], p), c = Area(v[t[i + 2]], v[t[i]], p);
			// p is inside only when all three signed areas share a sign, so a point on an edge
			// counts for no triangle; the grid offsets below never land on x or y equal to 1.
			if ((a > 0 && b > 0 && c > 0) || (a < 0 && b < 0 && c < 0)) n++;
		}
		return n;
	}

	[Fact]
	public void EarClippingCoversASquareAndAnLShapeExactlyOnce() {
		Vector2[] square = { V(0, 0), V(2, 0), V(2, 2), V(0, 2) };
		Vector2[] shapeL = { V(0, 0), V(2, 0), V(2, 1), V(1, 1), V(1, 2), V(0, 2) };
		foreach (Vector2[] outline in new[] { square, shapeL }) {
			Vector2[] verts;
			int[] tris;
			Polygon.EarClipping(new Polygon(outline), out verts, out tris);
			Assert.Equal(outline, verts);
			// An outline of n points clips into n-2 triangles: 6 indices for the square, 12 for
			// the L.
			Assert.Equal((outline.Length - 2) * 3, tris.Length);
			// Points spread over the 2x2 box lie in one triangle when inside the outline, else in none.
			for (float x = 0.07f; x < 2f; x += 0.19f) {
				for (float y = 0.11f; y < 2f; y += 0.23f) {
					// The L leaves out only the quarter where both x and y are at least 1.
					bool inside = outline == square || x < 1f || y < 1f;
					Assert.Equal(inside ? 1 : 0, Covering(verts, tris, V(x, y)));
				}
			}
		}
	}

	[Fact]
	public void LineBuildsItsBandAndColliderOnAwakeAndItsParticlesFollowIt() {
		Line line = null;
		LineMeshParticles particles = null;
		GraphLine graph = null;
		Engine.Build(() => {
			GameObject go = new GameObject("Line");
			go.AddComponent<MeshCollider>();
			line = go.AddComponent<Line>();
			line.path = new Path(new[] { new Vector3(-10, 10), new Vector3(-10, -10), new Vector3(10, -10) });
			GameObject child = new GameObject("Particles");
			child.transform.parent = go.transform;
			child.AddComponent<MeshFilter>();
			particles = child.AddComponent<LineMeshParticles>();
			child = new GameObject("Graph");
			child.transform.parent = go.transform;
			child.AddComponent<Renderer>();
			graph = child.AddComponent<GraphLine>();
		});
		Mesh mesh = line.GetComponent<MeshFilter>().sharedMesh;
		// A band 2 x 0.5 wide along 40 units of a bent path, mitred at the corner.
		Assert.Equal(8, line.TriangleCount);
		// The 20+20 units of path times a band width of 1 give 40.
		Assert.Equal(40f, MeshArea(mesh.vertices, mesh.triangles, mesh.triangles.Length), 3);
		Assert.Same(mesh, particles.GetComponent<MeshFilter>().sharedMesh);

		// The collider outline reaches half a width past both ends and is extruded 0.5 to each side.
		Mesh collider = line.GetComponent<MeshCollider>().sharedMesh;
		// The first half of the collider's vertices is the outline at z -0.5 and the second half
		// the same outline at z 0.5.
		int front = collider.vertices.Length / 2;
		// The first front-2 triangles are the front cap; half a width added at each end makes the
		// length 41, so its area is 41.
		Assert.Equal(41f, MeshArea(collider.vertices, collider.triangles, (front - 2) * 3), 3);
		// One cap plus two triangles for each of the front side quads.
		Assert.Equal((front - 2 + 2 * front) * 3, collider.triangles.Length);
		for (int i = 0; i < front; i++) {
			Assert.Equal(-0.5f, collider.vertices[i].z);
			Assert.Equal((Vector2)collider.vertices[i], (Vector2)collider.vertices[i + front]);
			Assert.Equal(0.5f, collider.vertices[i + front].z);
		}

		// The graph spreads its particles over the path by length.
		Run(0.02f);
		ParticleSystem.Particle[] shown = new ParticleSystem.Particle[10];
		Assert.Equal(10, graph.GetComponent<ParticleSystem>().GetParticles(shown));
		Assert.InRange((shown[0].position - new Vector3(-10, 10)).magnitude, 0f, 0.01f);
		// Particles sit at i/9 of the 40 units; particle 4 is 160/9 (about 17.8) down the first
		// leg.
		Assert.InRange((shown[4].position - new Vector3(-10, 10 - 40f * 4 / 9)).magnitude, 0f, 0.01f);
		// Particle 7 is 280/9 along, about 11.1 past the corner at 20.
		Assert.InRange((shown[7].position - new Vector3(-10 + 40f * 7 / 9 - 20, -10)).magnitude, 0f, 0.01f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CurvedPointsAddSamplesLineLeavesTheClosingSegmentOpenShapeCurvesIt() {
		Path path = new Path(new[] { new Vector3(1, 1), new Vector3(-1, 1), new Vector3(-1, -1), new Vector3(1, -1) });
		path.points[0].Curved = true;
		path.points[0].Handle2 = new Vector3(1, 2);
		path.points[1].Handle1 = new Vector3(-1, 2);
		path.points[0].Handle1 = new Vector3(2, 0);
		path.points[3].Handle2 = new Vector3(2, 0);
		List<Vector2> open = Line.BezierToSegmented(path, 1);
		// Resolution 1 adds one midpoint per curved segment: the cubic from (1,1) over
		// (1,2),(-1,2) to (-1,1) at t 0.5 gives (0,1.75); the closing segment adds none.
		Assert.Equal(new[] { V(1, 1), V(0, 1.75f), V(-1, 1), V(-1, -1), V(1, -1) }, open);

		Shape shape = null;
		Engine.Build(() => {
			shape = new GameObject("Shape").AddComponent<Shape>();
			shape.gameObject.AddComponent<MeshCollider>();
			shape.bezierCurveResolution = 1;
			shape.path = path;
		});
		shape.UpdateMesh();
		Mesh mesh = shape.GetComponent<MeshFilter>().sharedMesh;
		// Shape samples the closing segment too: from (1,-1) over (2,0),(2,0) to (1,1) the
		// midpoint is (1.75,0).
		Assert.Equal(new Vector3(1.75f, 0), mesh.vertices[5]);
		Assert.Equal(12, mesh.triangles.Length);
		// The square's 4 plus two bulges, each with base 2 and height 0.75, for 0.75 each.
		Assert.Equal(4f + 0.75f + 0.75f, MeshArea(mesh.vertices, mesh.triangles, 12), 4);
		Assert.Same(mesh, shape.GetComponent<MeshCollider>().sharedMesh);

		// A clockwise outline has no ear: the error is logged and the meshes stay as they were.
		shape.path = new Path(new[] { new Vector3(0, 0), new Vector3(0, 1), new Vector3(1, 0) });
		shape.UpdateMesh();
		Assert.Same(mesh, shape.GetComponent<MeshFilter>().sharedMesh);
		Assert.Same(mesh, shape.GetComponent<MeshCollider>().sharedMesh);
	}

	[Fact]
	public void PathInsertsOnTheNearestSegmentRemovesFindsNearestAndClonesDeep() {
		Path path = new Path(new[] { new Vector3(0, 0), new Vector3(4, 0), new Vector3(4, 4), new Vector3(0, 4) });
		// (5,2) is nearest the segment from (4,0) to (4,4), so it goes in between, at index 2.
		Assert.Equal(2, path.InsertPoint(new Vector3(5, 2)));
		Assert.Equal(new Vector3(5, 2), path.points[2].Position);
		// Nearest to the closing segment (last back to first): the point goes in front.
		Assert.Equal(0, path.InsertPoint(new Vector3(-1, 2)));
		Assert.Equal(6, path.Length);
		// The order is now (-1,2),(0,0),(4,0),(5,2),(4,4),(0,4), so (5,2) sits at index 3.
		Assert.Equal(3, path.GetNearest(new Vector3(5, 2.5f)));
		path.RemovePoint(0);
		Assert.Equal(new Vector3(0, 0), path.points[0].Position);

		Path copy = (Path)path.Clone();
		// Changing the copy's point must leave the original's point as it was.
		copy.points[0].Position = new Vector3(9, 9);
		Assert.Equal(new Vector3(0, 0), path.points[0].Position);
	}
}
