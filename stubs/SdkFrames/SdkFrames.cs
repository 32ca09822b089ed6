// Not an SDK API: the clock the stand-in SDKs share. A kept GameObject ("SDK stand-ins", no
// components but this one) runs their queued answers on a later frame. When Engine.Reset destroys
// it (a new start of the app), every stand-in SDK forgets its session: queued answers, the Fyber
// start, the Facebook and VK sign-ins, the billing's next-purchase-pays flag and receipts, and the
// analytics event lists.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIns
{
	internal static class SdkFrames
	{
		static SdkRunner s_runner;
		internal static int s_frame;
		internal static readonly List<(int frame, float due, Action action)> s_queue = new List<(int, float, Action)>();

		// Runs action on a later frame, once at least `seconds` of game time have passed.
		internal static void Later(float seconds, Action action)
		{
			Ensure();
			s_queue.Add((s_frame, Time.time + seconds, action));
		}

		internal static void Ensure()
		{
			if (s_runner != null)
				return;
			var go = new GameObject("SDK stand-ins");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_runner = go.AddComponent<SdkRunner>();
		}

		internal static void ForgetSession()
		{
			s_queue.Clear();
			FyberPlugin.Fyber.ForgetSession();
			Facebook.Unity.FB.ForgetSession();
			com.playGenesis.VkUnityPlugin.VkApi.ForgetSession();
			UnityEngine.Purchasing.UnityPurchasing.ForgetSession();
			Firebase.Analytics.FirebaseAnalytics.Events.Clear();
			AppMetrica.Events.Clear();
			DevToDev.Analytics.Events.Clear();
		}
	}

	internal class SdkRunner : MonoBehaviour
	{
		void Update()
		{
			SdkFrames.s_frame++;
			var queue = SdkFrames.s_queue;
			for (int i = 0; i < queue.Count; i++)
			{
				var item = queue[i];
				if (item.frame >= SdkFrames.s_frame || item.due > Time.time + 1e-4f)
					continue;
				queue.RemoveAt(i--);
				try
				{
					item.action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		void OnDestroy()
		{
			SdkFrames.ForgetSession();
		}
	}
}
