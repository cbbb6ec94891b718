/*
 * Turns a Line's Bezier path into a looping function of t for the GraphRenderer on the same
 * object. Start flattens the path and stamps each point with its fraction of the total arc length;
 * F shifts t by elapsed time, wraps it, and interpolates between the two waypoints around it, so
 * samples spread along t flow along the path at a steady speed.
 */
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(GraphRenderer))]
public class GraphLine : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        graph = GetComponent<GraphRenderer>();
        if (line == null)
        {
            line = GetComponent<Line>();
            if (line == null)
            {
                // Falls back to the parent's Line.
                line = transform.parent.GetComponent<Line>();
            }
        }

        if (line == null)
        {
            Debug.LogWarning("GraphLine missing line to graph. Disabling.", this);
            enabled = false;
        }

    }

    void Start()
    {
        List<Vector2> points = Line.BezierToSegmented(line.path, line.bezierCurveResolution);
        float totalLength = 0.0f;
        Vector2 previous = points[0];
        for (int i = 1; i < points.Count; i++)
        {
            Vector3 current = points[i];
            totalLength += Vector2.Distance(previous, current);
            previous = current;
        }


        waypoints = new Waypoint[points.Count];
        float currentLength = 0.0f;
        previous = points[0];
        float t = 0.0f;
        waypoints[0] = new Waypoint(t, previous);
        for (int i = 1; i < points.Count; i++)
        {
            Vector2 current = points[i];
            currentLength += Vector2.Distance(previous, current);
            // Arc-length parameter in [0,1]: points (0,0), (3,0), (3,4) give segment lengths 3 and
            // 4, so t is 0, 3/7 and 1.
            t = currentLength / totalLength;
            waypoints[i] = new Waypoint(t, current);
            previous = current;
        }

        // The renderer draws nothing until this assignment.
        graph.GraphFunction = F;
    }

    private Vector3 F(float t)
    {
        t += Time.timeSinceLevelLoad * speed;
        // Keeps only the fractional part so the motion loops.
        t -= Mathf.Floor(t);

        int i = 0;
        Waypoint a, b;
        b = a = waypoints[0];
        // Linear scan that ends because t < 1 and the last waypoint has t = 1. With the example
        // above, t = 0.5 falls between 3/7 and 1, fraction 0.125, point (3, 0.5).
        while (b.t < t)
        {
            i++;
            a = b;
            b = waypoints[i];
        }

        float fraction = Mathf.InverseLerp(a.t, b.t, t);

        return Vector2.Lerp(a.point, b.point, fraction);

    }

    public Line line;
    private GraphRenderer graph;
    private Waypoint[] waypoints;

    public float speed = 0.01f;
}

struct Waypoint
{
    public Waypoint(float t, Vector2 point)
    {
        this.t = t;
        this.point = point;
    }

    public float t;
    public Vector2 point;
}
