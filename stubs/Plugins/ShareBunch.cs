// Stands in for the ShareBunch Android sharing plug-in: sharing text prints a [share] line.
using System;

public class ShareBunch
{
	static readonly ShareBunch instance = new ShareBunch();

	public static ShareBunch GetInstance()
	{
		return instance;
	}

	public void ShareText(string text)
	{
		Console.WriteLine("[share] " + text);
	}
}
