/*
 * Makes the attached light flicker by toggling its enabled state and holding each state for at
 * least time seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour
{
    private float timer;
    public float time = 0.05f;


    void Start()
    {
        timer = time;
        StartCoroutine("Flicker");
    }

    IEnumerator Flicker()
    {
        while (true)
        {
            light.enabled = !light.enabled;
            // The delay is counted down with per-frame deltaTime, so each state lasts at least one
            // frame even when time is zero.
            do
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            while (timer > 0);
            // Any overshoot past zero is dropped, so each hold starts again from the full time.
            timer = time;
        }
    }
}
