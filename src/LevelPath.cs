using UnityEngine;
using System;
using System.Collections.Generic;

/** Path class for levels.
 * The path is computed using hermite splines given from all child PathNode objects.
 * @Param length How long the path is, computed from the control points.
   @Param smoothIntervals How many quad calculations to do to render the path (higher numbers are more rounded out)
   
   */
public class LevelPath : MonoBehaviour {
	
	public float length = -1;
	
	public int smoothIntervals = 1;
	
	private List<PathNode> controlPoints;
	
	public float scale;
	
	private int intervals;
	
	private float[] lengths;
	private Vector3[] tangents;
	
	private bool started = false;
	
	/** Compute the path once if it's enabled. */
	void Start() {
		if (this.enabled) {
			ResetCurve();
			started = true;
		}
	}
	
	/// <summary>
	/// Two nodes with pathIndex set are ordered by index, and any other pair by x position truncated
	/// to whole units, so nodes less than one unit apart compare equal.
	/// </summary>
	int CompareControlPoints(PathNode first, PathNode second) {
		if (first.pathIndex > -1 && second.pathIndex > -1) {
			return first.pathIndex - second.pathIndex;
		} else {
			return (int) (first.transform.position.x - second.transform.position.x);
		}
	}
	/// <summary>
	/// Runs once; the started flag stops rebuilding after Start, but the editor gizmos rebuild it
	/// each draw before play.
	/// </summary>
	private void ResetCurve() {
		if (started) {
			return;
		}
		controlPoints = new List<PathNode>();
		foreach (PathNode node in GetComponentsInChildren<PathNode>()) {
			controlPoints.Add(node);
		}
		controlPoints.Sort(CompareControlPoints);
		// Needs at least one node and at least one interval overall, otherwise the lengths array
		// size goes negative.
		intervals = controlPoints.Count * smoothIntervals;
		
		tangents = new Vector3[controlPoints.Count];
		lengths = new float[intervals - 1];
		
		for (int i = 0; i < tangents.Length; i++) {
			// The tangent is the node's local right axis, scaled by the path scale, with
			// tangentScale -1 meaning 1, then turned by the node's Y offset.
			tangents[i] = controlPoints[i].transform.InverseTransformDirection(Vector3.right).normalized * scale * (controlPoints[i].tangentScale == -1 ? 1 : controlPoints[i].tangentScale);
			tangents[i] = Quaternion.AngleAxis(controlPoints[i].tangentYRotOffset, Vector3.up) * tangents[i];
		}
		for (int i = 0; i < controlPoints.Count; i++) {
				// Each node gets its parameter value along the path, e.g. node 2 of 4 gets 0.5.
				controlPoints[i].SetPath(this, ((float) i) / controlPoints.Count);
		}
		length = 0;
		Vector3 lastPos = controlPoints[0].transform.position;
		for (int i = 0; i < lengths.Length; i++) {
			lengths[i] = 0;
		} 
		// The lengths are chords between sampled points, so they only approximate the arc length;
		// sampling more finely with smoothIntervals tightens this.
		for (int i = 1; i < intervals; i++) {
			float t = ((float) i) / intervals;
			Vector3 contPos = ComputePoint(t);
			float dist = (lastPos - contPos).magnitude;
			
			length += dist;
			lengths[i - 1] += dist;
			lastPos = contPos;
		}
	}

	/** Compute the point in the curve at %t. */
	public Vector3 ComputePoint(float t) {
		// Outside 0 to 1 the path goes on as a straight line left or right of the end nodes.
		if (t < 0) {
			return controlPoints[0].transform.position + Vector3.left * -t;
		} else if (t > 1) {
			return controlPoints[controlPoints.Count - 1].transform.position + Vector3.right * (t - 1);
		}
		int whichControl = (int) (controlPoints.Count * t);
		
		t = (t * controlPoints.Count) - whichControl;
		// Near t = 1 the last segment clamps to the end node, so the final span of the curve
		// collapses onto that point.
		if (whichControl >= controlPoints.Count - 1) {
			return controlPoints[controlPoints.Count - 1].transform.position;
		} else if (whichControl < 0) {
			return controlPoints[0].transform.position;
		}
		
		//2t3 - 3t2 + 1, -2t3 + 3t2, t3 - 2t2 + t, t3 - t2
		
		float p1 = (2 * Mathf.Pow(t, 3)) - (3 * Mathf.Pow(t, 2)) + 1;
		float p2 = (-2 * Mathf.Pow(t, 3)) + (3 * Mathf.Pow(t, 2));
		float v1 = Mathf.Pow(t, 3) - (2 * Mathf.Pow(t, 2)) + t;
		float v2 = Mathf.Pow(t, 3) - Mathf.Pow(t, 2);
		
		
		Vector3 point1 = controlPoints[whichControl].transform.position;
		Vector3 point2 = controlPoints[whichControl + 1].transform.position;
		
		return (point1 * p1) + (point2 * p2) + (tangents[whichControl] * v1) + (tangents[whichControl + 1] * v2);
	}
	
	/// <summary>
	/// Walks u by a world distance, one interval at a time, using the stored interval lengths;
	/// outside the sampled range it just adds the distance to u directly.
	/// </summary>
	public float GetPosition(float u, float distance) {
		while (Mathf.Abs(distance) > 0.001) {
			int interval = (int) (u * intervals);
			float len = -1;
			if (interval < 0 || interval >= intervals - 1) {
				return u + distance;
			} 
			len = lengths[interval];
			// Intervals that are nearly zero length are stepped over in the direction of travel.
			if (Mathf.Abs(len) < 0.01f) {
				u += 1f / intervals * (distance / Mathf.Abs(distance));
			} else {
				// move length up or down
				float perc = distance / len;
				if (perc < -1) {
					// For more than one whole interval, this steps a little over one interval,
					// carrying the rest of the distance forward to the next loop.
					float move = perc / (int) perc;
					u -= move / intervals;
					distance += move * len;
				} else if (perc > 1) {
					float move = perc / (int) perc;
					u += move / intervals;
					distance -= move * len;
				
				} else {
					
					u += perc / intervals;
					break;
				}
			}
		}
		return u;
	}
	
	public int GetNumPoints() {
		return controlPoints.Count;
	}
	
	/** Draw the path and its tangents as gizmos. */
	void OnDrawGizmos() {
		if (!this.enabled) {
			return;
		}
		ResetCurve();
		Vector3 last = Vector3.zero;
		for (int i = 0; i < tangents.Length; i++) {
			Gizmos.color = Color.blue;
			Gizmos.DrawRay(controlPoints[i].transform.position, tangents[i] / 10);
		}
		double step = 1.0 / intervals;
		
		for (double i = 0.0; i < 1.0; i += step) {
			Vector3 contPos = ComputePoint((float) i);
			Gizmos.color = new Color((float) i, 0, 0, 1);
			if (i == 0) {
				Gizmos.DrawRay(controlPoints[0].transform.position, Vector3.left * 10);
			} else {
				Gizmos.DrawLine(last, contPos);
			}
			if (i >= 1 - step) {
				Gizmos.DrawRay(contPos, Vector3.right * 10);
			}
			Gizmos.color = Color.red;
			last = contPos;
		}
	}
}
