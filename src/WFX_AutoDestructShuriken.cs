/*
 * Polls the attached particle system and, once it and its children are finished, either
 * deactivates or destroys the GameObject.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        // The check restarts on every enable, so a deactivated object that is reused gets watched
        // again.
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        while(true) {
            yield return new WaitForSeconds(0.5f);
            // IsAlive(true) also counts child particle systems, so the object stays until every
            // child has finished.
            if(!particleSystem.IsAlive(true)) {
                if(OnlyDeactivate) { 
                    gameObject.SetActive(false);
                }
                else
                    GameObject.Destroy(gameObject);

                // Ends the loop so the coroutine stops after the single deactivate or destroy.
                break;
           }
       }
    }
}
