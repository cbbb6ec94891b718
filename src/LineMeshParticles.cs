/*
 * Makes this object's MeshFilter share the mesh of a Line found among its own children or, failing
 * that, its parent's children.
 */
using UnityEngine;

public class LineMeshParticles : MonoBehaviour
{
    public Line line;

    void Reset()
    {
        if (line == null)
        {
            line = transform.GetComponentInChildren<Line>();
        }

        if (line == null && transform.parent != null)
        {
            line = transform.parent.GetComponentInChildren<Line>();
        }

        if (line == null)
        {
            Debug.LogWarning("No Line connected to LineMeshParticles", this);
            return;
        }

        var filter = GetComponent<MeshFilter>();
        filter.sharedMesh = line.GetComponent<MeshFilter>().sharedMesh;
    }

    void Awake()
    {
        // Runs at play time the same lookup that Reset does when the component is added in the
        // editor.
        Reset();
    }
}
