/*
 * Disables every child renderer and the collider once the object has been out of every camera's
 * view for half a second. It turns them back on as soon as the object becomes visible again.
 */
using UnityEngine;
using System.Collections;

public class EnableDisable : MonoBehaviour
{
    bool isVisible = true;

    void Start()
    {
    
    }

    void OnBecameVisible()
    {
        ChangeVisibility( true );
    }

    void OnBecameInvisible()
    {
        StartCoroutine( ConfirmChangeVisibility() );
    }
    
    IEnumerator ConfirmChangeVisibility()
    {
        yield return new WaitForSeconds( 0.5f );
        // Rechecking after the wait skips hiding when the object only left view briefly.
        if( !renderer.isVisible )
        {
            ChangeVisibility( false );   
        }
    }

    void ChangeVisibility( bool visible )
    {

        if (isVisible != visible)
        {
            isVisible = visible;

            foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
            {
                r.enabled = visible;
            }
            
             collider.enabled = visible;

        }

        // Keeping this renderer enabled lets Unity keep reporting OnBecameVisible after the rest
        // are hidden.
        renderer.enabled = true; // Always renderer
    }
}
