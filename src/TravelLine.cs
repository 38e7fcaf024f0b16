/*
 * Draws a curved path between two points. SetEndPoints builds a four-node spline with randomly
 * angled inner control points and nudges them until the curve's real length exceeds a minimum.
 * CreateMesh then turns that spline into a flat strip mesh. SetEndPoints must be called first, and
 * the static Randomizer must be assigned before that. The static lastEndSpeed carries one line's
 * end direction into the next, so consecutive lines do not start the way the previous one
 * finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class TravelLine : MonoBehaviour
{
    public MeshFilter meshFilter;

    private Vector2 end;
    private Vector2 start;
    private Mesh mesh;
    private List<Vector3> vertices;
    private List<int> triangles;
    private Spline2 spline;

    public static System.Random Randomizer;
    static Vector2 lastEndSpeed = Vector2.zero;
	
    public void CreateMesh(float width, int segments)
    {
        if (mesh == null)
        {
            mesh = new Mesh();

            vertices = new List<Vector3>();
            triangles = new List<int>();
        }

        vertices.Clear();
        triangles.Clear();

        // Samples segments + 1 points evenly along the spline, each adding two vertices offset by
        // width on either side, so the strip is 2 * width wide. For example, segments 2 gives 6
        // vertices and 4 triangles.
        float segmentSize = spline.FullLength / segments;
        for (int i = 0; i <= segments; ++i)
        {
            float t = i * segmentSize;

            Vector2 pos = GetPosition(t);
            // Direction comes from a point 0.01 further along, and the normal is that direction
            // turned 90 degrees.
            Vector2 dir = GetPosition(t + 0.01f) - pos;
            dir.Normalize();
            Vector2 normal = new Vector2(-dir.y, dir.x);

            Vector2 v0 = pos + normal * width;
            Vector2 v1 = pos - normal * width;

            int vertex0 = vertices.Count;
            vertices.Add(new Vector3(v0.x, v0.y, 0.1f));
            vertices.Add(new Vector3(v1.x, v1.y, 0.1f));

            if (i < segments)
            {
                // These two triangles join this vertex pair to the next one, making one quad per
                // segment.
                triangles.Add(vertex0);
                triangles.Add(vertex0 + 3);
                triangles.Add(vertex0 + 1);

                triangles.Add(vertex0);
                triangles.Add(vertex0 + 2);
                triangles.Add(vertex0 + 3);
            }
        }

        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateBounds();

        meshFilter.mesh = mesh;
    }

    public float GetLength()
    {
        return spline.FullLength;
    }

    public Vector2 GetPosition(float progress)
    {
        return spline.Evaluate(progress);
    }

    public float GetRealLength()
    {
        return spline.RealLength;
    }

    public void SetEndPoints(Vector2 start, Vector2 end, float minimumLength)
    {
        this.start = start;
        this.end = end;

        Vector2[] speeds = new Vector2[2];

        // The start direction is a random angle between -40 and 70 degrees, and the end direction
        // below is one between 110 and 220 degrees.
        float angle1 = Mathf.Lerp(-40, 70, (float)Randomizer.NextDouble()) * Mathf.Deg2Rad;
		speeds[0] = new Vector2(Mathf.Cos(angle1), Mathf.Sin(angle1));
		
		// After the first line, up to 100 new start angles are drawn until one is more than 60
		// degrees from the previous line's end direction. If none is, the last draw is kept.
		if (!Mathf.Approximately(lastEndSpeed.x, 0) || !Mathf.Approximately(lastEndSpeed.y, 0))
		{
			for (int i = 0; i < 100; i ++)
			{
				angle1 = Mathf.Lerp(-40, 70, (float)Randomizer.NextDouble()) * Mathf.Deg2Rad;
				speeds[0] = new Vector2(Mathf.Cos(angle1), Mathf.Sin(angle1));
				
				if (Vector2.Angle(lastEndSpeed, speeds[0]) > 60)
				{
					break;
				}
			}
		}
		
		float angle2 = Mathf.Lerp(110, 220, (float)Randomizer.NextDouble()) * Mathf.Deg2Rad;
		speeds[1] = new Vector2(Mathf.Cos(angle2), Mathf.Sin(angle2));
		
		
		lastEndSpeed = speeds[1];
		
		spline = new Spline2();
        spline.Nodes.Add(start);
        spline.Nodes.Add(start + speeds[0] * 0.5f);
        spline.Nodes.Add(end + speeds[1] * 0.5f);
        spline.Nodes.Add(end);

        float minNodeDist = 0.5f;

        // Each failed try moves both inner control points 0.05 along their direction, bouncing off
        // start.x and end.x, then pushes them away from any node nearer than 0.5. After 1000 tries
        // the loop stops whatever the length.
        for (int tries = 0; tries < 1000;)
        {
            spline.MakeDirty();
            spline.CalculateSpline();
            
            if (spline.RealLength > minimumLength)
            {
                break;
            }

            tries++;
            for (int i = 0; i < 2; i ++)
            {
                spline.Nodes[i + 1] = spline.Nodes[i + 1] + speeds[i] * 0.05f;
                Vector2 pos = spline.Nodes[i + 1];

                if (pos.x < start.x)
                {
                    pos.x = start.x;
                    speeds[i].x = -speeds[i].x;
                }

                if (pos.x > end.x)
                {
                    pos.x = end.x;
                    speeds[i].x = -speeds[i].x;
                }

                spline.Nodes[i + 1] = pos;
            }

            for (int i = 0; i < spline.Nodes.Count; i ++)
            {
                for (int j = 0; j < spline.Nodes.Count; j++)
                {
                    if (j == 1 || j == 2)
                    {
                        if (i != j)
                        {
                            Vector2 dir = spline.Nodes[j] - spline.Nodes[i];
                            float dist = dir.magnitude;
                            if (dist < minNodeDist)
                            {
                                spline.Nodes[j] = spline.Nodes[j] + dir * dist * 0.5f;
                            }
                        }
                    }
                }
            }
        }
    }
}
