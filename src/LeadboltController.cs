/*
 * Gives static C# entry points to ad functions that are linked into the iOS player through
 * __Internal. Each public method forwards its arguments unchanged to the matching native function,
 * but only when running as the iPhone player. On any other platform, including the editor, every
 * call does nothing and returns. The class keeps no state, so calls need no instance.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class LeadboltController : MonoBehaviour {
	
	//externs for the createAd function for iOS
	[DllImport("__Internal")]	
	private static extern void _adCreateAdWithSectionId(string sectId); 
	
	/// <summary>
	/// This and the following externs all bind to native symbols by name, so each name must match a
	/// function linked into the iOS build.
	/// </summary>
	[DllImport("__Internal")]	
	private static extern void _adSetLocationControl(string newMode);
	
	[DllImport("__Internal")]	
	private static extern void _adSetLandscapeMode(string newMode);
	
	[DllImport("__Internal")]	
	private static extern void _adSetAdditionalDockingMargin(int margin);
	
	[DllImport("__Internal")]	
	private static extern void _adLoadAd();
	
	[DllImport("__Internal")]
	private static extern void _adLoadAudioAd();
	
	[DllImport("__Internal")]
	private static extern void _adLoadAudioTrack(int interval);
		
	[DllImport("__Internal")]	
	private static extern void _adLoadStartAd(string reEngageId, string audioId); 
	
	[DllImport("__Internal")]	
	private static extern void _adDestroyAd(); 
	
	[DllImport("__Internal")]	
	private static extern void _adLoadReEngagement();
	
	[DllImport("__Internal")]	
	private static extern void _adReEngagementLoaded();
	
	[DllImport("__Internal")]	
	private static extern void _adLoadAdToCache();
	
	[DllImport("__Internal")]	
	private static extern void _adLoadAudioAdToCache();
	
	[DllImport("__Internal")]	
	private static extern void _adShakeMotionStarted();
	
	[DllImport("__Internal")]	
	private static extern void _adShakeMotionEnded();
	
	
	
	public static void createAdWithSectionId(string sectId)
	{
		// The guard keeps the extern out of reach where the __Internal symbols are not linked,
		// because calling it there would throw.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adCreateAdWithSectionId(sectId);
		}
	}
	
	/// <summary>
	/// The argument is passed to the native function as its newMode string, despite the parameter's
	/// name.
	/// </summary>
	public static void setLocationControl(string sectId)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adSetLocationControl(sectId);
		}
	}
	
	/// <summary>
	/// As with location control, the string arrives natively as newMode.
	/// </summary>
	public static void setLandscapeMode(string sectId)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adSetLandscapeMode(sectId);
		}
	}
	
	/// <summary>
	/// The margin is passed through as an int without range checks.
	/// </summary>
	public static void setAdditionalDockingMargin(int margin)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adSetAdditionalDockingMargin(margin);
		}
	}
	
	public static void loadAd()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adLoadAd();
		}
	}
	
	public static void loadAudioAd()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adLoadAudioAd();
		}
	}
	
	/// <summary>
	/// The interval is passed on unchanged, with no check for zero or negative values.
	/// </summary>
	public static void loadAudioTrack(int interval)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adLoadAudioTrack(interval);
		}
	}
	
	/// <summary>
	/// Both ids are forwarded in this order, re-engagement first and audio second.
	/// </summary>
	public static void loadStartAd(string reEngageId, string audioId)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adLoadStartAd(reEngageId, audioId);
		}
	}
	
	public static void destroyAd()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adDestroyAd();
		}
	}
	
	public static void loadReEngagement()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adLoadReEngagement();
		}
	}
	
	/// <summary>
	/// Has no arguments and no return value, so nothing comes back to C# from this call.
	/// </summary>
	public static void reEngagementLoaded()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adReEngagementLoaded();
		}
	}
	
	public static void loadAdToCache()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adLoadAdToCache();
		}
	}
	
	public static void loadAudioAdToCache()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adLoadAudioAdToCache();
		}
	}
	
	/// <summary>
	/// Starts a pair with shakeMotionEnded, each forwarding one shake event with no data.
	/// </summary>
	public static void shakeMotionStarted()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adShakeMotionStarted();
		}
	}
	
	public static void shakeMotionEnded()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_adShakeMotionEnded();
		}
	}
	
}
