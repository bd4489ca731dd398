/*
 * Samples a cubic Bezier curve. MakeBezierPoints steps t along the curve and gets each point from
 * CalculateBezierPoint, which uses the two tangents as the inner control points.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bezier : MonoBehaviour
{
	public static Vector3[] MakeBezierPoints (Vector3 startPosition , Vector3 endPosition , Vector3 startTangent , Vector3 endTangent , int division) {
		List<Vector3> points = new List<Vector3> ();
		// t runs from 1/division to 1, so the start point is left out and the end point is kept.
		// With division 4, t is 0.25, 0.5, 0.75 and 1; a division of zero or less gives an empty
		// array.
		for (int i = 1 ; i <= division ; i++) {
			float t = (float)i / (float)division;
			Vector3 point = CalculateBezierPoint ( t , startPosition, startTangent, endTangent, endPosition);
			points.Add (point);
		}
		return points.ToArray ();
	}

	public static Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3){
		float u = 1f - t;
		float t2 = t*t;
		float u2 = u*u;
		float u3 = u2 * u;
		float t3 = t2 * t;
		
		Vector3 result =
			(u3) * p0 +
			(3f * u2 * t) * p1 +
			(3f * u * t2) * p2 +
			(t3) * p3;
		
		return result;
	}

}
