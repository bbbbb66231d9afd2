using UnityEngine;

/// <summary>
/// Builds a flat ring mesh in the local XY plane: the arc from startAngle to endAngle (degrees,
/// clockwise from up), or the whole ring when fullCircle, from innerRadius out by circleWidth.
/// Rebuilds by itself when a field changes, or at once on ForceRefreshMesh.
/// </summary>
public class BuildCircleMesh : MonoBehaviour {
	public bool fullCircle;
	public float startAngle;
	public float endAngle = 360;
	public float circleWidth = 7.5f;
	public float innerRadius = 14.47f;
	public int segments = 64;

	// Inner and outer vertex of each step along the arc, two triangles per segment.
	public Vector3[] vertices;
	public int[] triangles;

	private bool builtFull;
	private float builtStart, builtEnd, builtWidth, builtRadius;

	void Update() {
		if (vertices == null || builtFull != fullCircle || builtStart != startAngle || builtEnd != endAngle || builtWidth != circleWidth || builtRadius != innerRadius) {
			ForceRefreshMesh();
		}
	}

	public void ForceRefreshMesh() {
		builtFull = fullCircle;
		builtStart = startAngle;
		builtEnd = endAngle;
		builtWidth = circleWidth;
		builtRadius = innerRadius;

		float from = fullCircle ? 0f : startAngle;
		float to = fullCircle ? 360f : endAngle;
		// Each segment spans at most 360 / segments degrees; an empty arc still keeps one.
		int steps = Mathf.Max(1, Mathf.CeilToInt(Mathf.Abs(to - from) / 360f * segments));
		vertices = new Vector3[(steps + 1) * 2];
		triangles = new int[steps * 6];
		for (int i = 0; i <= steps; i++) {
			float angle = (from + (to - from) * i / steps) * Mathf.PI / 180f;
			Vector3 dir = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0f);
			vertices[i * 2] = dir * innerRadius;
			vertices[i * 2 + 1] = dir * (innerRadius + circleWidth);
			if (i < steps) {
				int v = i * 2, t = i * 6;
				triangles[t] = v; triangles[t + 1] = v + 1; triangles[t + 2] = v + 2;
				triangles[t + 3] = v + 2; triangles[t + 4] = v + 1; triangles[t + 5] = v + 3;
			}
		}
	}
}
