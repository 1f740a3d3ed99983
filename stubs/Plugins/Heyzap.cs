// Stands in for the Heyzap ads SDK: a fetch makes an ad available, showing prints an [ad] line,
// and a shown incentivized ad reports show, complete and hide to its display listener.
using System;
using System.Collections.Generic;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	public static void start(string publisherId, int options)
	{
	}
}

public static class HZInterstitialAd
{
	public static void fetch(string tag)
	{
	}

	public static void show(string tag)
	{
		Console.WriteLine("[ad] heyzap interstitial");
	}
}

public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string adState, string adTag);

	static AdDisplayListener listener;
	static readonly HashSet<string> available = new HashSet<string>();

	public static void setDisplayListener(AdDisplayListener l)
	{
		listener = l;
	}

	public static bool isAvailable(string tag)
	{
		return available.Contains(tag);
	}

	public static void fetch(string tag)
	{
		available.Add(tag);
		Tell("available", tag);
	}

	public static void show(string tag)
	{
		if (!available.Remove(tag))
		{
			Tell("failed", tag);
			return;
		}
		Console.WriteLine("[ad] heyzap incentivized video");
		Tell("show", tag);
		Tell("incentivized_result_complete", tag);
		Tell("hide", tag);
	}

	// Host hook: forget fetched ads and the listener (each test starts fresh).
	public static void ResetForHost()
	{
		available.Clear();
		listener = null;
	}

	static void Tell(string state, string tag)
	{
		if (listener != null) listener(state, tag);
	}
}
