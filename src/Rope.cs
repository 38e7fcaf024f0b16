/*
 * Builds a thin three-sided tube mesh along a chain of Verlet points and redraws it every frame.
 * Awake allocates fixed-size vertex, UV, color and index arrays for numberOfSprings+1 rings.
 * Initialize then lays the points on a straight line between two positions, links neighbours with
 * springs and runs one settling step. After that, Update advances the simulation each frame and
 * UpdateMesh rebuilds every ring from the current point positions. The ring count in CreateMesh
 * and the point count in CreatePhysics both come from numberOfSprings, so each point has exactly
 * one ring.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Rope : MonoBehaviour
{
    /// <summary>
    /// Sets both the point count (this plus one) and the ring count, so CreateMesh and
    /// CreatePhysics must both see the same value.
    /// </summary>
    private int numberOfSprings = 10;

    /// <summary>
    /// Overwritten in Awake with the MeshFilter on this GameObject.
    /// </summary>
    public MeshFilter meshFilter;

    private Color[] meshColors;

    private Mesh meshRope;

    private int[] meshTriangles;

    private Vector2[] meshUVs;

    private Vector3[] meshVertices;
    
    /// <summary>
    /// Index 0 and the last index are the rope's two ends, which Start and End read and write.
    /// </summary>
    private BetterList<VerletPhysics.Point> points = new BetterList<VerletPhysics.Point>();

    /// <summary>
    /// Vertices per ring; 3 makes each ring a triangle around its point.
    /// </summary>
    private int radialSegments = 3;

    /// <summary>
    /// Stays null until Initialize, which is what IsInitialized and Update test.
    /// </summary>
    private VerletPhysics.Simulation simulation;

    private BetterList<VerletPhysics.Spring> springs = new BetterList<VerletPhysics.Spring>();

    private Vector3 startPosition;

    private void Awake()
    {
        this.meshFilter = base.GetComponent<MeshFilter>();
        this.CreateMesh();
    }

    /// <summary>
    /// Only sizes the arrays and writes the index buffer; vertex positions are filled later by
    /// UpdateMesh, so the mesh has no geometry until the first simulated frame.
    /// </summary>
    private void CreateMesh()
    {
        int ringCount = this.numberOfSprings + 1;
        // 11 rings of 3 vertices gives 33 entries, stored ring by ring so ring j starts at
        // j*radialSegments.
        this.meshVertices = new Vector3[ringCount*this.radialSegments];
        this.meshUVs = new Vector2[this.meshVertices.Length];
        this.meshColors = new Color[this.meshVertices.Length];
        // Each of the ringCount-1 gaps between rings gets one quad (two triangles, six indices) per
        // radial segment: 10*6*3 = 180 indices.
        this.meshTriangles = new int[(ringCount - 1)*6*this.radialSegments];
        for (int i = 0; i < this.meshColors.Length; i++)
        {
            this.meshColors[i] = Color.white;
        }
        int triangleIndex = 0;
        for (int j = 0; j < ringCount - 1; j++)
        {
            int ringStart = j*this.radialSegments;
            for (int k = 0; k < this.radialSegments - 1; k++)
            {
                // Each quad joins vertices k and k+1 on this ring with the same two on the next
                // ring, one stride of radialSegments ahead; for ring 0 and k = 0 this gives
                // triangles 0,4,1 and 0,3,4.
                int vertex = ringStart + k;
                this.meshTriangles[triangleIndex++] = vertex;
                this.meshTriangles[triangleIndex++] = vertex + 1 + this.radialSegments;
                this.meshTriangles[triangleIndex++] = vertex + 1;
                this.meshTriangles[triangleIndex++] = vertex;
                this.meshTriangles[triangleIndex++] = vertex + this.radialSegments;
                this.meshTriangles[triangleIndex++] = vertex + 1 + this.radialSegments;
            }
            // The closing quad wraps the last vertex back to the ring's first so the tube is
            // closed all the way round; for ring 0 it is 2,3,0 and 2,5,3.
            int lastVertex = ringStart + this.radialSegments - 1;
            this.meshTriangles[triangleIndex++] = lastVertex;
            this.meshTriangles[triangleIndex++] = ringStart + this.radialSegments;
            this.meshTriangles[triangleIndex++] = ringStart;
            this.meshTriangles[triangleIndex++] = lastVertex;
            this.meshTriangles[triangleIndex++] = lastVertex + this.radialSegments;
            this.meshTriangles[triangleIndex++] = ringStart + this.radialSegments;
        }
        this.meshRope = new Mesh();
        // Marked dynamic because UpdateMesh rewrites the vertices every frame.
        this.meshRope.MarkDynamic();
        this.meshFilter.sharedMesh = this.meshRope;
    }

    /// <summary>
    /// Reuses one Simulation across calls, clearing it and both lists so that a repeated Initialize
    /// rebuilds the rope rather than adding to it.
    /// </summary>
    private void CreatePhysics(Vector3 startPosition, Vector3 endPosition)
    {
        if (this.simulation == null)
        {
            this.simulation = new VerletPhysics.Simulation();
        }
        this.points.Clear();
        this.springs.Clear();
        this.simulation.Clear();
        for (int i = 0; i <= this.numberOfSprings; i++)
        {
            // Spreads the points evenly: with numberOfSprings 10, point i sits i/10 of the way
            // from start to end.
            float interpolation = i/(float) this.numberOfSprings;
            VerletPhysics.Point point = new VerletPhysics.Point();
            point.Move(Vector3.Lerp(startPosition, endPosition, interpolation));
            // Only interior points 1 to 9 are enabled; the two ends are the points that Start, End
            // and SetStartAndEnd position.
            point.Enabled = i > 0 && i < this.numberOfSprings;
            this.points.Add(point);
            this.simulation.AddPoint(point);
        }
        for (int j = 0; j < this.points.size - 1; j++)
        {
            VerletPhysics.Spring spring = new VerletPhysics.Spring();
            spring.SetPoints(this.points[j], this.points[j + 1]);
            spring.Elasticity = 1.5f;
            this.simulation.AddSpring(spring);
            // Cuts each spring's rest length to 95% after the spring is added, e.g. 0.1 becomes
            // 0.095.
            spring.RestLength *= 0.95f;
            this.springs.Add(spring);
        }
        float timeStep = 0.01666667f;
        float gravity = 6f;
        // Runs a single settling step at a fixed 1/60 s with gravity 6 before the first frame.
        for (int k = 0; k < 1; k++)
        {
            this.simulation.Simulate(timeStep, gravity, 10, 0.9f);
        }
    }

    /// <summary>
    /// Maps a 0..1 position along the rope to two neighbouring point indices and the fraction
    /// between them. With 11 points, 0.37 gives source 3, dest 4 and amount 0.7; 1.0 gives source
    /// 10, dest clamped from 11 to 10, and amount 0.
    /// </summary>
    private void GetPoints(float position, out int sourcePoint, out int destPoint, out float amount)
    {
        position = Mathf.Clamp01(position);
        float segmentCount = this.points.size - 1;
        float segmentLength = 1f/(this.points.size - 1);
        sourcePoint = Mathf.FloorToInt(segmentCount*position);
        destPoint = sourcePoint + 1;
        sourcePoint = Mathf.Clamp(sourcePoint, 0, this.points.size - 1);
        destPoint = Mathf.Clamp(destPoint, 0, this.points.size - 1);
        amount = (position - segmentLength*sourcePoint)/segmentLength;
    }

    private Vector3 GetPositionOnRope(float position)
    {
        int sourcePoint;
        int destPoint;
        float t;
        this.GetPoints(position, out sourcePoint, out destPoint, out t);
        return Vector3.Lerp(this.points[sourcePoint].Position, this.points[destPoint].Position, t);
    }

    public void Initialize(Vector3 start, Vector3 end)
    {
        this.CreatePhysics(start, end);
    }

    /// <summary>
    /// A mesh made with new Mesh is not freed together with its GameObject, so it is destroyed
    /// here.
    /// </summary>
    private void OnDestroy()
    {
        if (this.meshRope != null)
        {
            UnityEngine.Object.Destroy(this.meshRope);
            this.meshRope = null;
        }
    }

    /// <summary>
    /// Snaps every point back onto the straight line and sets each rest length to the new spacing,
    /// so ends 1 unit apart give rest lengths of 0.1 without the 95% cut. Needs Initialize first,
    /// because it indexes numberOfSprings+1 points and the springs.
    /// </summary>
    public void SetStartAndEnd(Vector3 startPosition, Vector3 endPosition)
    {
        for (int i = 0; i <= this.numberOfSprings; i++)
        {
            float interpolation = i/(float) this.numberOfSprings;
            this.points[i].Move(Vector3.Lerp(startPosition, endPosition, interpolation));
        }
        for (int j = 0; j < this.points.size - 1; j++)
        {
            VerletPhysics.Spring spring = this.springs[j];
            Vector3 offset = this.points[j].Position - this.points[j + 1].Position;
            spring.RestLength = offset.magnitude;
        }
    }

    private void Update()
    {
        if (this.simulation != null)
        {
            this.UpdatePhysics();
        }
    }

    /// <summary>
    /// Rebuilds every ring from the current point positions, converting world positions into this
    /// transform's local space because the mesh is drawn with this transform.
    /// </summary>
    private void UpdateMesh()
    {
        int vertexIndex = 0;
        float textureV = 0f;
        float angleStep = 6.283185f/this.radialSegments;
        float radius = 0.025f;
        for (int i = 0; i < this.points.size; i++)
        {
            Vector3 position = this.points[i].Position;
            Vector3 direction;
            Vector3 next;
            if (i == 0)
            {
                direction = this.points[i + 1].Position - position;
            }
            else if (i == this.points.size - 1)
            {
                Vector3 previous = this.points[i - 1].Position;
                direction = position - previous;
            }
            else
            {
                next = this.points[i + 1].Position;
                Vector3 previous = this.points[i - 1].Position;
                // Interior rings face along next minus previous, the sum of both neighbouring
                // segments, so each ring bisects the bend; the end rings use their single segment.
                direction = Vector3.zero + (next - position);
                direction += position - previous;
            }
            direction.Normalize();
            Matrix4x4 ringMatrix = Matrix4x4.TRS(position, Quaternion.LookRotation(direction), Vector3.one);
            for (int j = 0; j < this.radialSegments; j++)
            {
                float angle = angleStep*j;
                // Places the ring's vertices at radius 0.025 in the ring's local XY plane, at
                // right angles to the direction; with 3 segments the angles are 0, 2.094 and 4.189
                // radians.
                Vector3 vertex = ringMatrix.MultiplyPoint3x4(new Vector3(Mathf.Sin(angle)*radius, Mathf.Cos(angle)*radius, 0f));
                this.meshVertices[vertexIndex + j] = base.transform.InverseTransformPoint(vertex);
                // U is the raw angle in radians and V is the running rope length times 8, so a
                // segment 0.1 long advances V by 0.8.
                this.meshUVs[vertexIndex + j] = new Vector2(angle, textureV);
            }
            vertexIndex += this.radialSegments;
            if (i < this.points.size - 1)
            {
                Debug.DrawLine(this.points[i].Position, this.points[i + 1].Position);
                Vector3 segment = this.points[i].Position - this.points[i + 1].Position;
                textureV += segment.magnitude*8f;
            }
        }
        this.meshRope.vertices = this.meshVertices;
        this.meshRope.uv = this.meshUVs;
        this.meshRope.colors = this.meshColors;
        this.meshRope.triangles = this.meshTriangles;
        // Bounds are recomputed because the points move every frame.
        this.meshRope.RecalculateBounds();
    }

    private void UpdatePhysics()
    {
        if (this.simulation != null)
        {
            // Steps by a fixed 1/60 s whatever Time.deltaTime is, so the rope's speed follows the
            // frame rate.
            this.simulation.Simulate(0.01666667f, 6f, 2, 0.6f);
            this.UpdateMesh();
        }
    }

    /// <summary>
    /// Indexes the last point, so it needs Initialize first.
    /// </summary>
    public Vector3 End
    {
        get
        {
            return this.points[this.points.size - 1].Position;
        }
        set
        {
            this.points[this.points.size - 1].Position = value;
        }
    }

    /// <summary>
    /// Becomes true at the first Initialize and never returns to false.
    /// </summary>
    public bool IsInitialized
    {
        get
        {
            return (this.simulation != null);
        }
    }

    public Vector3 Start
    {
        get
        {
            return this.points[0].Position;
        }
        set
        {
            this.points[0].Position = value;
        }
    }
}
