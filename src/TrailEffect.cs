/*
 * Draws a ribbon trail behind the object from a chain of verlet points joined by springs. Each
 * UpdateEffect pins the first point to the transform, lets the simulation drag the rest behind it,
 * and has UpdateMesh rebuild a strip two vertices wide along the chain. UpdateEffect is called
 * from outside and also steps the flow fiber, which deactivates the object once the TurnOn/TurnOff
 * count falls to zero or below.
 */
using UnityEngine;
using System.Collections;   
using VerletPhysics;

public class TrailEffect : MonoBehaviour
{

	public int pointCount = 5;
	public float distanceBetweenPoints = 0.1f;
	public float thickness = 0.5f;
	public Material material;
	public MeshFilter meshFilter;
	public AnimationCurve alphaCurve;

	private Spring[] springs;
	private Simulation simulation;

	private bool shouldTurnOff = false;
	private Point[] points;
	/// <summary>
	/// Net count of TurnOn minus TurnOff calls since the last Reset; the trail stays on while it is
	/// above zero.
	/// </summary>
	private int activatedCounter = 0;
	private Mesh mesh;
	private Material instanceMaterial;
	private Fibers.Fiber flowFiber;
	private Color destColor;
	private Vector3[] vertices;

	private IEnumerator Animate (Material material, Color s, Color d, float duration, AnimationCurve curve)
	{
		float timer = 0;

		while (timer <= duration) {
			timer += Time.deltaTime;
			yield return null;
		}
	}

	void Awake ()
	{
		simulation = new Simulation ();
		flowFiber = new Fibers.Fiber (Fibers.FiberBucket.Manual);

		CreateMesh ();
	}

	/// <summary>
	/// pointCount must be at least 2, because there are pointCount-1 springs and UpdateMesh reads a
	/// neighbour of every point.
	/// </summary>
	void CreateMesh ()
	{
		points = new Point[pointCount];

		springs = new Spring[pointCount - 1];

		Vector3 pos = transform.position;
		// Points start in a straight line along -x from the current position, spaced
		// distanceBetweenPoints apart.
		for (int i = 0; i < pointCount; i++) {
			Point p = new Point ();
			points [i] = p;
			p.Move (pos);
			simulation.AddPoint (p);
			
			pos += new Vector3 (-distanceBetweenPoints, 0, 0);
		}
		
		for (int i = 0; i < pointCount - 1; i++) {
			Spring s = new Spring ();
			s.Elasticity = 0.1f;
			springs [i] = s;
			s.SetPoints (points [i], points [i + 1]);
			
			simulation.AddSpring (s);
		}

		vertices = new Vector3[pointCount * 2];

		Color[] colors = new Color[vertices.Length];
		Vector3[] normals = new Vector3[vertices.Length];
		Vector2[] uv = new Vector2[vertices.Length];
		int[] triangles = new int[(pointCount - 1) * 6];

		for (int i = 0; i < colors.Length; i += 2) {
			// Each point owns vertices i and i+1, so i/2 is the point index. Example with 5
			// points: progress runs 0, 0.25, 0.5, 0.75, 1 along the trail, and alpha is taken from
			// alphaCurve at each value.
			float progress = (float)(i / 2) / (pointCount - 1);
			colors [i] = new Color (1f, 1f, 1f, alphaCurve.Evaluate (progress));
			colors [i + 1] = colors [i];
			
			uv [i] = new Vector2 (progress, 0);
			uv [i + 1] = new Vector2 (progress, 1);
		}

		for (int i = 0; i < normals.Length; ++i) {
			normals [i] = new Vector3 (0, 0, -1);
		}

		int tp = 0;
		for (int i = 0; i < pointCount - 1; ++i) {
			// Each segment gets two triangles from its two vertex pairs; for s = 0 they are
			// (0,1,3) and (0,3,2).
			int s = i * 2;

			triangles [tp + 0] = s;
			triangles [tp + 1] = s + 1;
			triangles [tp + 2] = s + 3;
			triangles [tp + 3] = s;
			triangles [tp + 4] = s + 3;
			triangles [tp + 5] = s + 2;
			
			
			tp += 6;
		}
		
		mesh = new Mesh ();
		
		// Vertex positions stay at zero here and are filled in by UpdateMesh.
		mesh.vertices = vertices;
		
		mesh.colors = colors;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = triangles;

		meshFilter.mesh = mesh;
		
		// Reading renderer.material gives this renderer its own material copy, which OnDestroy
		// destroys; its _TintColor is kept as the full colour.
		instanceMaterial = renderer.material;
		destColor = instanceMaterial.GetColor ("_TintColor");
	}

	/// <summary>
	/// Waits about 0.25 s, then waits until a TurnOff brings the count to zero, then waits about
	/// 0.5 s more before deactivating the object.
	/// </summary>
	IEnumerator Flow ()
	{
		yield return Animate (instanceMaterial, new Color (destColor.r, destColor.g, destColor.b, 0), destColor, 0.25f, AnimationCurve.EaseInOut (0, 0, 1, 1));

		while (!shouldTurnOff) {
			yield return null;
		}
		
		yield return Animate (instanceMaterial, destColor, new Color (destColor.r, destColor.g, destColor.b, 0), 0.5f, AnimationCurve.EaseInOut (0, 0, 1, 1));
		gameObject.SetActive (false);
	}

	private void OnDestroy ()
	{
		simulation.Clear ();
		meshFilter.mesh = null;
		Destroy (mesh);
		Destroy (instanceMaterial);
	}

	/// <summary>
	/// Each enable restarts Flow from its beginning and clears the turn-off request.
	/// </summary>
	void OnEnable ()
	{
		shouldTurnOff = false;
		flowFiber.Start (Flow ());
	}

	public void Reset ()
	{
		activatedCounter = 0;
	}

	/// <summary>
	/// Extra TurnOff calls push the count below zero, and a later TurnOn must bring it back above
	/// zero before the trail shows. Example: from a count of -1, TurnOn gives 0 and the trail stays
	/// off.
	/// </summary>
	public void TurnOff ()
	{
		activatedCounter--;
		shouldTurnOff = activatedCounter <= 0;
	}

	public void TurnOn ()
	{
		activatedCounter++;
		if (activatedCounter > 0) {
			// A TurnOn while the trail fades out after a TurnOff starts its flow again.
			if (shouldTurnOff)
				OnEnable ();
			gameObject.SetActive (true);
		}
	}

	public void UpdateEffect ()
	{
		if (flowFiber != null) {
			flowFiber.Step ();
		}
		
		//update first point of the array
		Vector3 pos = transform.position;
		Vector3 offset = pos - points [0].Position;
		points [0].Position = pos;
		// A jump of more than 1 unit in one update lays the chain out straight again, so the
		// ribbon does not stretch across the gap.
		if (offset.sqrMagnitude > 1) {
			for (int i = 0; i < pointCount; ++i) {
				points [i].Move (pos);
				pos += new Vector3 (-distanceBetweenPoints, 0, 0);
			}
		}

		// Uses a fixed step of about 1/60 s per call, independent of frame time.
		simulation.Simulate (0.0166666f, 0f, 5, 0.0005f);
		
		UpdateMesh ();
	}

	void UpdateMesh ()
	{
		int vertexIndex = 0;
		for (int i = 0; i < pointCount; ++i) {
			Vector3 cur = points [i].Position;
			
			Vector3 dir;
			// The direction along the trail is a forward difference at the head, a backward one at
			// the tail and a central one everywhere else.
			if (i == 0) {
				Vector3 next = points [i + 1].Position;
				dir.x = next.x - cur.x;
				dir.y = next.y - cur.y;
				dir.z = next.z - cur.z;
			} else if (i == pointCount - 1) {
				Vector3 prev = points [i - 1].Position;
				dir.x = cur.x - prev.x;
				dir.y = cur.y - prev.y;
				dir.z = cur.z - prev.z;
			} else {
				Vector3 next = points [i + 1].Position;
				Vector3 prev = points [i - 1].Position;
				dir.x = next.x - prev.x;
				dir.y = next.y - prev.y;
				dir.z = next.z - prev.z;
			}
			// Positions are converted to local space because the mesh is drawn with this
			// transform.
			cur = transform.InverseTransformPoint (cur);
			
			dir.Normalize ();
			// Crossing with +z gives the side direction in the xy plane. Example: dir (1,0,0)
			// gives (0,-1,0), so the two vertices sit thickness below and above the point.
			Vector3 cross = Vector3.Cross (dir, new Vector3 (0, 0, 1f));
			
			
			vertices [vertexIndex].x = (cur.x + cross.x * thickness);
			vertices [vertexIndex].y = (cur.y + cross.y * thickness);
			vertices [vertexIndex].z = (cur.z + cross.z * thickness);
			
			
			vertices [vertexIndex + 1].x = (cur.x - cross.x * thickness);
			vertices [vertexIndex + 1].y = (cur.y - cross.y * thickness);
			vertices [vertexIndex + 1].z = (cur.z - cross.z * thickness);
			
			vertexIndex += 2;

		}		

		mesh.vertices = vertices;
		// Bounds must follow the moving vertices, or the strip can be culled while it is on
		// screen.
		mesh.RecalculateBounds ();
	}
}
