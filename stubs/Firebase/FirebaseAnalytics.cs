// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics, Parameter): each event is
// written to the log and kept, as the same line ("name key=value ..."), in FirebaseAnalytics.Events
// for a test to read. The list empties when Engine.Reset starts the app anew.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string m_text;

		public Parameter(string name, string value) { m_text = name + "=" + value; }

		public Parameter(string name, long value) { m_text = name + "=" + value; }

		public Parameter(string name, double value) { m_text = name + "=" + value.ToString(CultureInfo.InvariantCulture); }
	}

	public static class FirebaseAnalytics
	{
		// Test hook (not Firebase API): the events logged this session.
		public static readonly List<string> Events = new List<string>();

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			var line = name;
			foreach (var p in parameters)
				line += " " + p.m_text;
			Events.Add(line);
			Debug.Log("FIREBASE STAND-IN: " + line);
		}
	}
}
