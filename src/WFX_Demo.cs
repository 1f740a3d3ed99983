using UnityEngine;

public class WFX_Demo : MonoBehaviour
{
    public GameObject particle;

    public GameObject spawnParticle()
    {
        // A new copy of the particle prefab each call; the wall places it at the hit point.
        return (GameObject)Instantiate(particle);
    }
}
