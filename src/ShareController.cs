/*
 * Keeps the first instance as a static singleton and forwards share messages, with its
 * GameObject's name, to the native showShareView only when running on the iOS player.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ShareController : MonoBehaviour
{
	private static ShareController sharedInstance;

	/// <summary>
	/// __Internal binds to native code linked into the iOS player.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void showShareView (string gameobjectName, string message);

	void Awake ()
	{
		if (sharedInstance == null) {
			sharedInstance = this;
		}
	}

	void Start ()
	{
	}

	public static ShareController SharedController ()
	{
		return sharedInstance;
	}

	public void ShowView (string message)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			showShareView (gameObject.name, message);
		}
	}
}
