// Stand-in for the AppMetrica SDK (AppMetrica.Instance.ReportEvent): each event is written to the
// log and kept, as the same line ("name key=value ..."), in AppMetrica.Events for a test to read.
// The list empties when Engine.Reset starts the app anew.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica
{
	// Test hook (not AppMetrica API): the events reported this session.
	public static readonly List<string> Events = new List<string>();

	public static AppMetrica Instance { get; } = new AppMetrica();

	public void ReportEvent(string message, IDictionary<string, object> parameters)
	{
		var line = message;
		if (parameters != null)
		{
			foreach (var p in parameters)
				line += " " + p.Key + "=" + Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture);
		}
		Events.Add(line);
		Debug.Log("APPMETRICA STAND-IN: " + line);
	}
}
