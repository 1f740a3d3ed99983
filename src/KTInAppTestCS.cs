/*
 * Offers a test screen for in-app purchases. After each enable it waits one second, registers five
 * product ids with display names and subscribes four result handlers. OnGUI buttons then start
 * purchases or a restore, and the handlers only print the outcome.
 */
using UnityEngine;
using System.Collections;

public class KTInAppTestCS : MonoBehaviour {
    
    // Use this for initialization
    void Start ()
    {
    }

    void OnGUI()
    {
        // Four 100×50 buttons at x = 100, spaced 100 px apart from y = 100 down to y = 400.
        if (GUI.Button(new Rect(100, 100, 100, 50), "Remove Ads"))
        {
            // This id matches the first entry passed to InitializeInApps.
            KTInApp.SharedController().Purchase("com.ralvorix.thedarkshadow.removeads");
        }

        if (GUI.Button(new Rect(100, 200, 100, 50), "1200 KT"))
        {
            KTInApp.SharedController().Purchase("com.ralvorix.thedarkshadow.1200KTions");
        }
        if (GUI.Button(new Rect(100, 300, 100, 50), "Restore"))
        {
            KTInApp.SharedController().RestorePurchases();
        }
        if (GUI.Button(new Rect(100, 400, 100, 50), "550 KT"))
        {
            KTInApp.SharedController().Purchase("com.ralvorix.thedarkshadow.550KTions");
        }

    }

    void OnEnable()
    {
        // Each enable runs the setup again, so it both reinitializes and resubscribes after a
        // one-second delay.
        StartCoroutine(SetupInAppIds());
    }
    void OnDisable()
    {
        // Removes the four handlers that SetupInAppIds adds, keeping one subscription per enable.
        KTInApp.SharedController().KTPurchaseSuccessful -= PurchaseSuccessful;
        KTInApp.SharedController().KTPurchaseFailed -= PurchaseFailed;
        KTInApp.SharedController().KTRestorePurchaseSuccessful -= RestoreSuccessful;
        KTInApp.SharedController().KTRestorePurchaseFailed -= RestoreFailed;
    }

    System.Collections.IEnumerator SetupInAppIds()
    {
        // A button pressed during this delay calls Purchase before InitializeInApps has run.
        yield return new WaitForSeconds(1);

        // Pairs with names by index, for example "Weapon 2" labels the weapon2 id. Two of these
        // five ids have no button above.
        string[] inappIds = {"com.ralvorix.thedarkshadow.removeads", "com.ralvorix.thedarkshadow.1200KTions", "com.ralvorix.thedarkshadow.200KTions", "com.ralvorix.thedarkshadow.weapon2", "com.ralvorix.thedarkshadow.550KTions"};
        string[] names = {"Remove Ads", "1200 KTions", "200 KTions", "Weapon 2", "550 KTions"};
        
        KTInApp.SharedController().InitializeInApps(inappIds, names, true, true);

        // Handlers are attached only after initialization, so results reported earlier are not
        // printed.
        KTInApp.SharedController().KTPurchaseSuccessful += PurchaseSuccessful;
        KTInApp.SharedController().KTPurchaseFailed += PurchaseFailed;
        KTInApp.SharedController().KTRestorePurchaseSuccessful += RestoreSuccessful;
        KTInApp.SharedController().KTRestorePurchaseFailed += RestoreFailed;
    }

    void PurchaseSuccessful(string productId)
    {
        print ("purchase success of " + productId);
    }

    void PurchaseFailed(string error)
    {
        print ("purchase failed with error " + error);
    }

    void RestoreFailed(string error)
    {
        print ("restore failed with error " + error);
    }

    void RestoreSuccessful(string productId)
    {
        print ("restore success of " + productId);
    }
}
