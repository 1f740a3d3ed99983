/*
 * Rotates the particle renderer's mesh toward the rendering camera before each draw. Awake clones
 * the mesh and keeps its original vertices, and OnWillRenderObject rebuilds the rotated vertices
 * from those originals every time.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour
{
    Mesh mesh;
    Vector3[] vertices;
    Vector3[] rvertices;

    void Awake()
    {
        //Mesh Cloning
        mesh = (Mesh)Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
        // Assigning the clone back means the per-frame vertex edits change only this renderer's
        // copy, not the shared mesh asset.
        GetComponent<ParticleSystemRenderer>().mesh = mesh;

        //Initialize arrays
        vertices = new Vector3[mesh.vertices.Length];
        // These stay the unrotated source positions, so each frame rotates from them and rotations
        // never accumulate.
        for (int i = 0; i < vertices.Length; i++)
            vertices[i] = mesh.vertices[i];
        rvertices = new Vector3[vertices.Length];
    }


    void OnWillRenderObject()
    {
        //Prevent errors
        if (mesh == null || Camera.current == null)
            return;

        //Make rotation matrix
        Quaternion m = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
        Quaternion invertRotation = Quaternion.Inverse(transform.rotation);
        // Camera rotation is applied first, then the object's own rotation is undone, so the
        // object's rotation later cancels out.
        for (int i = 0; i < rvertices.Length; i++)
        {
            rvertices[i] = (m * vertices[i]);//camera's rotation (to set particles always oriented toward camera)
            rvertices[i] = (invertRotation * rvertices[i]);//to cancel the particle system transform rotation
        }

        //Set new rotated vertex for our mesh
        mesh.vertices = rvertices;
    }
}
