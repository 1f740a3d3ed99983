/*
 * The start button hides this window and the loading label on GameController.
 */
using UnityEngine;

public class MissionStartWindow : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel messageLabel;

	// Use this for initialization
	void Start ()
	{
	}

	public void StartButtonPressed() {
		gameObject.SetActive(false);
		GameController.SharedController().loadingLabel.gameObject.SetActive(false);
	}
}
