using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Rope : MonoBehaviour
{
    private int numberOfSprings = 10;

    public MeshFilter meshFilter;

    private Color[] meshColors;

    private Mesh meshRope;

    private int[] meshTriangles;

    private Vector2[] meshUVs;

    private Vector3[] meshVertices;
    
    private BetterList<VerletPhysics.Point> points = new BetterList<VerletPhysics.Point>();

    private int radialSegments = 3;

    private VerletPhysics.Simulation simulation;

    private BetterList<VerletPhysics.Spring> springs = new BetterList<VerletPhysics.Spring>();

    private Vector3 startPosition;

    private void Awake()
    {
        this.meshFilter = base.GetComponent<MeshFilter>();
        this.CreateMesh();
    }

    private void CreateMesh()
    {
        // One ring of vertices per point, so points = springs + 1; with 10 springs and 3 segments
        // that is 33 vertices.
        int num = this.numberOfSprings + 1;
        this.meshVertices = new Vector3[num*this.radialSegments];
        this.meshUVs = new Vector2[this.meshVertices.Length];
        this.meshColors = new Color[this.meshVertices.Length];
        // Each of the num-1 gaps between rings gets one quad (two triangles, six indices) per
        // radial segment: 10*6*3 = 180 indices.
        this.meshTriangles = new int[(num - 1)*6*this.radialSegments];
        for (int i = 0; i < this.meshColors.Length; i++)
        {
            this.meshColors[i] = Color.white;
        }
        int num2 = 0;
        for (int j = 0; j < num - 1; j++)
        {
            int num3 = j*this.radialSegments;
            for (int k = 0; k < this.radialSegments - 1; k++)
            {
                int num4 = num3 + k;
                this.meshTriangles[num2++] = num4;
                this.meshTriangles[num2++] = num4 + 1 + this.radialSegments;
                this.meshTriangles[num2++] = num4 + 1;
                this.meshTriangles[num2++] = num4;
                this.meshTriangles[num2++] = num4 + this.radialSegments;
                this.meshTriangles[num2++] = num4 + 1 + this.radialSegments;
            }
            // The last segment of a ring wraps back to the ring's first vertex, so it is written
            // apart from the loop above.
            int num5 = num3 + this.radialSegments - 1;
            this.meshTriangles[num2++] = num5;
            this.meshTriangles[num2++] = num3 + this.radialSegments;
            this.meshTriangles[num2++] = num3;
            this.meshTriangles[num2++] = num5;
            this.meshTriangles[num2++] = num5 + this.radialSegments;
            this.meshTriangles[num2++] = num3 + this.radialSegments;
        }
        this.meshRope = new Mesh();
        // Vertices are rewritten every frame from UpdateMesh, so the mesh is flagged dynamic.
        this.meshRope.MarkDynamic();
        // The mesh is created here and destroyed in OnDestroy; sharedMesh keeps the filter from
        // making its own copy.
        this.meshFilter.sharedMesh = this.meshRope;
    }

    /// <summary>
    /// Rebuilds all points and springs from scratch; the simulation object is reused across calls.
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
            float interpolation = i/(float) this.numberOfSprings;
            VerletPhysics.Point item = new VerletPhysics.Point();
            item.Move(Vector3.Lerp(startPosition, endPosition, interpolation));
            // Both end points are disabled so the simulation leaves them where they are put; only
            // the inner points move.
            item.Enabled = i > 0 && i < this.numberOfSprings;
            this.points.Add(item);
            this.simulation.AddPoint(item);
        }
        for (int j = 0; j < this.points.size - 1; j++)
        {
            VerletPhysics.Spring item2 = new VerletPhysics.Spring();
            item2.SetPoints(this.points[j], this.points[j + 1]);
            item2.Elasticity = 1.5f;
            this.simulation.AddSpring(item2);
            // Shortening the rest length after AddSpring keeps the rope slightly taut rather than
            // slack.
            item2.RestLength *= 0.95f;
            this.springs.Add(item2);
        }
        float timeStep = 0.01666667f;
        float gravity = 6f;
        // One settling step runs at once so the rope does not start as a straight line.
        for (int k = 0; k < 1; k++)
        {
            this.simulation.Simulate(timeStep, gravity, 10, 0.9f);
        }
    }

    /// <summary>
    /// Maps 0..1 along the rope to the two neighbouring points and the blend between them. With 11
    /// points, 0.35 gives points 3 and 4 with amount 0.5.
    /// </summary>
    private void GetPoints(float position, out int sourcePoint, out int destPoint, out float amount)
    {
        position = Mathf.Clamp01(position);
        float num = (float) (this.points.size - 1);
        float num2 = 1f/(this.points.size - 1);
        sourcePoint = Mathf.FloorToInt(num*position);
        destPoint = sourcePoint + 1;
        // At position 1 destPoint would be one past the end; the clamp keeps both indices in
        // range, and amount comes out as 0 there.
        sourcePoint = Mathf.Clamp(sourcePoint, 0, this.points.size - 1);
        destPoint = Mathf.Clamp(destPoint, 0, this.points.size - 1);
        amount = (position - num2*sourcePoint)/num2;
    }

    private Vector3 GetPositionOnRope(float position)
    {
        int num;
        int num2;
        float t;
        this.GetPoints(position, out num, out num2, out t);
        return Vector3.Lerp(this.points[num].Position, this.points[num2].Position, t);
    }

    public void Initialize(Vector3 start, Vector3 end)
    {
        this.CreatePhysics(start, end);
    }

    private void OnDestroy()
    {
        if (this.meshRope != null)
        {
            UnityEngine.Object.Destroy(this.meshRope);
            this.meshRope = null;
        }
    }

    /// <summary>
    /// Moves every point onto the straight line again and resets each rest length to the new
    /// spacing; it assumes CreatePhysics has already filled points and springs.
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
            Vector3 vector = this.points[j].Position - this.points[j + 1].Position;
            spring.RestLength = vector.magnitude;
        }
    }

    private void Update()
    {
        if (this.simulation != null)
        {
            this.UpdatePhysics();
        }
    }

    private void UpdateMesh()
    {
        int num = 0;
        float num2 = 0f;
        float num3 = 6.283185f/this.radialSegments;
        float num4 = 0.025f;
        for (int i = 0; i < this.points.size; i++)
        {
            Vector3 position = this.points[i].Position;
            Vector3 lhs;
            Vector3 vector3;
            // The end points have only one neighbour, so their direction comes from that one
            // segment; inner points add both segments.
            if (i == 0)
            {
                lhs = this.points[i + 1].Position - position;
            }
            else if (i == this.points.size - 1)
            {
                Vector3 vector2 = this.points[i - 1].Position;
                lhs = position - vector2;
            }
            else
            {
                vector3 = this.points[i + 1].Position;
                Vector3 vector4 = this.points[i - 1].Position;
                lhs = Vector3.zero + (vector3 - position);
                lhs += position - vector4;
            }
            lhs.Normalize();
            // The ring is built in the plane facing along the rope, so the tube follows the curve.
            Matrix4x4 matrixx = Matrix4x4.TRS(position, Quaternion.LookRotation(lhs), Vector3.one);
            for (int j = 0; j < this.radialSegments; j++)
            {
                float num6 = num3*j;
                // 0.025 is the tube radius in world units; each vertex sits at angle 2π/segments
                // times j around the point.
                Vector3 vector5 = matrixx.MultiplyPoint3x4(new Vector3(Mathf.Sin(num6)*num4, Mathf.Cos(num6)*num4, 0f));
                // The simulation works in world space, while the mesh needs local coordinates.
                this.meshVertices[num + j] = base.transform.InverseTransformPoint(vector5);
                this.meshUVs[num + j] = new Vector2(num6, num2);
            }
            num += this.radialSegments;
            if (i < this.points.size - 1)
            {
                Debug.DrawLine(this.points[i].Position, this.points[i + 1].Position);
                Vector3 vector6 = this.points[i].Position - this.points[i + 1].Position;
                // V grows with the world length of the rope, 8 units per world unit, so the
                // texture keeps its size when the rope stretches.
                num2 += vector6.magnitude*8f;
            }
        }
        this.meshRope.vertices = this.meshVertices;
        this.meshRope.uv = this.meshUVs;
        this.meshRope.colors = this.meshColors;
        this.meshRope.triangles = this.meshTriangles;
        this.meshRope.RecalculateBounds();
    }

    private void UpdatePhysics()
    {
        if (this.simulation != null)
        {
            this.simulation.Simulate(0.01666667f, 6f, 2, 0.6f);
            this.UpdateMesh();
        }
    }

    /// <summary>
    /// Setting Start or End moves only that point, and the springs keep their rest lengths.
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
    /// True once Initialize has run; Update runs no physics before then.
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
