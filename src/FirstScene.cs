/*
 * Loads the main menu scene a tenth of a second after the intro scene starts.
 */
using UnityEngine;
using System.Collections;

public class FirstScene : MonoBehaviour
{
	void Start() 
	{
		StartCoroutine( ShowMainMenu() );
	}

    IEnumerator ShowMainMenu()
    {
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel("MainMenuScene");
    }
}
