// Stand-in for the Firebase Analytics plugin: records every event it gets (while enabled) in Events and prints it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public static class FirebaseAnalytics
{
	public static readonly List<(string Name, Dictionary<string, object> Parameters)> Events = new List<(string Name, Dictionary<string, object> Parameters)>();
	static bool enabled = true;

	public static void Init() { Console.WriteLine("analytics: init"); }

	public static void SetEnabled(bool value) { enabled = value; }

	/// <summary>
	/// Here the event is only kept in Events and printed; nothing is sent to an analytics service.
	/// </summary>
	public static void LogEvent(string name, Dictionary<string, object> parameters)
	{
		if (!enabled) return;
		var copy = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
		Events.Add((name, copy));
		var line = new StringBuilder("analytics: ").Append(name);
		foreach (var p in copy) line.Append(' ').Append(p.Key).Append('=').Append(Convert.ToString(p.Value, CultureInfo.InvariantCulture));
		Console.WriteLine(line.ToString());
	}
}
