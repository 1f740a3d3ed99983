// Stands in for the KT native iOS alert view plug-in: showing prints an [alert] line, and the
// host answers it with Answer(button), which reports (tag, button) to AlertViewReturned.
using System;

public class KTAlertView
{
	public delegate void AlertViewDelegate(int tag, int clickedIndex);

	public static readonly KTAlertView sharedInstance = new KTAlertView();

	public event AlertViewDelegate AlertViewReturned;

	int lastTag;

	public void ShowAlertViewCS(string title, string message, string cancel, string[] buttons, int tag)
	{
		lastTag = tag;
		string line = "[alert] " + Esc(title) + " | " + Esc(message) + " | 0:" + Esc(cancel);
		for (int i = 0; buttons != null && i < buttons.Length; i++)
			line += " " + (i + 1) + ":" + Esc(buttons[i]);
		Console.WriteLine(line);
	}

	// Host hook: the user taps button N (0 is cancel) of the last alert shown.
	public void Answer(int button)
	{
		if (AlertViewReturned != null) AlertViewReturned(lastTag, button);
	}

	static string Esc(string s)
	{
		return (s ?? "").Replace("\n", "\\n");
	}
}
