/*
 * Holds the control points of a path as a serializable array. InsertPoint(Vector3) finds the
 * segment nearest the position, including the closing segment from the last point back to the
 * first, and inserts right after that segment's start. The index overloads rebuild the array
 * through a List, and Clone copies each ControlPoint through its own Clone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Expandaball
{
		[Serializable]
		public class Path : ICloneable
		{
				public ControlPoint[] points;

				public Path ()
				{
						points = new ControlPoint[0];
				}

				public Path (Vector3[] pts)
				{
						points = new ControlPoint[pts.Length];

						for (int i = 0; i < points.Length; i++) {
								points [i] = new ControlPoint (pts [i]);
						}
				}

				public int InsertPoint (Vector3 position)
				{
						// find nearest point to position
						float nearestDistance = float.MaxValue;
						int nearestIndex = 0;

						for (int i = 0; i < points.Length; i++) {
								float d = MinimumDistance (points [i].Position, points [(i + 1) % points.Length].Position, position);

								if (d < nearestDistance) {
										nearestDistance = d;
										nearestIndex = i;
								}
						}

						// Example: in a three-point path the nearest segment is last-to-first, so
						// 3 % 3 = 0 puts the new point at the front; an empty path throws
						// DivideByZeroException here.
						int insertIndex = (nearestIndex + 1) % points.Length;

						InsertPoint (insertIndex, position);

						return insertIndex;
				}

				public void InsertPoint (int index, Vector3 position)
				{
						ControlPoint c = new ControlPoint (position);
						List<ControlPoint> tmp = new List<ControlPoint> (points);
						tmp.Insert (index, c);

						points = tmp.ToArray ();
				}

				public void RemovePoint (int index)
				{
						List<ControlPoint> tmp = new List<ControlPoint> (points);
						tmp.RemoveAt (index);

						points = tmp.ToArray ();
				}

				public int GetNearest (Vector3 position)
				{
						// find nearest point to position
						float nearestDistance = float.MaxValue;
						int nearestIndex = 0;

						for (int i = 0; i < points.Length; i++) {
								ControlPoint point = points [i];

								// Squared distance keeps the same ordering without a square root;
								// an empty path returns 0.
								float d = (position - point.Position).sqrMagnitude;

								if (d < nearestDistance) {
										nearestDistance = d;
										nearestIndex = i;
								}
						}

						return nearestIndex;
				}

				private static float MinimumDistance (Vector3 a, Vector3 b, Vector3 p)
				{
						// Projects p onto ab and clamps to the ends: a=(0,0), b=(10,0), p=(4,3)
						// projects to 4, inside 0..10, giving 3; p=(-2,0) projects to -2, giving
						// the distance to a, which is 2.
						Vector3 pa = p - a;
						Vector3 ba = (b - a).normalized;
						float maxDist = (b - a).magnitude;
						float dist = Vector3.Dot (ba, pa);
			
						if (dist < 0) {
								return Vector3.Distance (a, p);
						} else if (dist > maxDist) {
								return Vector3.Distance (b, p);
						} else {
								ba *= dist;
								Vector3 r = a + ba;
								return Vector3.Distance (r, p);
						}
				}

				#region ICloneable implementation

				public object Clone ()
				{
						Path p = new Path ();
						p.points = new ControlPoint[points.Length];

						for (int i = 0; i < p.points.Length; i++) {
								ControlPoint c = points [i];
								p.points [i] = (ControlPoint)c.Clone ();
						}
						
						return p;
				}

				#endregion

				public int Length {
						get { 
								return points.Length;
						}
				}
		}
}
