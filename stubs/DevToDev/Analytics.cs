// Stand-in for the devtodev SDK (DevToDev.Analytics, CustomEventParams): each event is written to
// the log and kept, as the same line ("name key=value ..."), in Analytics.Events for a test to
// read. The list empties when Engine.Reset starts the app anew.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace DevToDev
{
	public class CustomEventParams
	{
		internal string m_text = "";

		public void AddParam(string key, string value) { m_text += " " + key + "=" + value; }

		public void AddParam(string key, long value) { m_text += " " + key + "=" + value; }

		public void AddParam(string key, double value) { m_text += " " + key + "=" + value.ToString(CultureInfo.InvariantCulture); }
	}

	public static class Analytics
	{
		// Test hook (not devtodev API): the events sent this session.
		public static readonly List<string> Events = new List<string>();

		public static void RealPayment(string transactionId, float inAppPrice, string inAppName, string inAppCurrencyISOCode)
		{
			Send("RealPayment transaction_id=" + transactionId + " price=" + inAppPrice.ToString(CultureInfo.InvariantCulture)
				+ " product_name=" + inAppName + " currency=" + inAppCurrencyISOCode);
		}

		public static void CustomEvent(string eventName, CustomEventParams eventParams)
		{
			Send(eventName + (eventParams == null ? "" : eventParams.m_text));
		}

		static void Send(string line)
		{
			Events.Add(line);
			Debug.Log("DEVTODEV STAND-IN: " + line);
		}
	}
}
