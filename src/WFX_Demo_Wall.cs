/*
 * Spawns a particle from the linked demo where a click hits this object's collider, turning its
 * forward axis toward the surface normal.
 */
using UnityEngine;

public class WFX_Demo_Wall : MonoBehaviour
{
    public WFX_Demo demo;

    void OnMouseDown ()
    {
        RaycastHit hit = new RaycastHit();
        // Only this object's own collider is tested, up to 9999 units, so a click that misses it
        // spawns nothing.
        if (!collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999f))
            return;
        GameObject go = demo.spawnParticle();
        go.transform.position = hit.point;
        go.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
    }
}
