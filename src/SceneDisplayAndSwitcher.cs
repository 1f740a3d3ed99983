/*
 * Draws a small box in the top-left corner with the configured scene name and Previous and Next
 * buttons that load scenes by build index.
 */
using UnityEngine;


/// Class:		SceneDisplayAndSwitcher
/// <summary>
/// This is a demo of how you can switch between scenes.  It is not meant for production
/// or to be used directly in the actual game.  I use it to draw a quick GUI box in the
/// left hand corner of my mock-up scene to allow me to switch between scenes.
/// </summary>
public class SceneDisplayAndSwitcher : MonoBehaviour {

	/// <summary>
	/// These build indices are loaded by the buttons and can be changed per scene in the inspector.
	/// </summary>
	public int PreviousScene = 0;
	public string SceneDisplayName = "Scene01";
	public int NextScene = 2;
	
	/// <summary>
	/// OnGUI can run several times per frame, but GUI.Button returns true only on the click event,
	/// so each click loads its scene once.
	/// </summary>
	private void OnGUI() {
		GUI.Box( new Rect( 10,10,200,75 ), "Current Scene:\n" + SceneDisplayName );
		
		if( GUI.Button( new Rect( 20,55,80,20 ), "Previous" ) )
			Application.LoadLevel( PreviousScene );
		
		if( GUI.Button( new Rect( 120,55,80,20 ), "Next" ) )
			Application.LoadLevel( NextScene );
	}

}
