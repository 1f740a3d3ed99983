/*
 * Shows a three-button alert through KTAlertView on start and logs the tag and clicked index it
 * reports back. The handler is attached half a second after enable and removed on disable.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {
    // Use this for initialization
    void Start () 
    {
        string[] btns = {"Button1", "Button2", "Button3"};
        KTAlertView.sharedInstance.ShowAlertViewCS("Title CS", "Message CS", "Cancel", btns, 10);
    }

    void OnEnable()
    {
        StartCoroutine("RegisterForAlertView");
    }

    void OnDisable()
    {
        StopCoroutine("RegisterForAlertView");
        KTAlertView.sharedInstance.AlertViewReturned -= AlertViewDelegate;
    }

    System.Collections.IEnumerator RegisterForAlertView()
    {
        yield return new WaitForSeconds(0.5f);
        // This runs half a second after enable, so a result reported before then is not logged
        // here.
        KTAlertView.sharedInstance.AlertViewReturned += AlertViewDelegate;
    }

    void AlertViewDelegate(int tag, int clickedIndex)
    {
        print("CS Alertview tag= " + tag + " clicked= " + clickedIndex);
    }

}
