// Stand-in for the Facebook SDK (Facebook.Unity): a sign-in stand-in. Init completes on a later
// frame; login succeeds (a later frame) as one stand-in account whose name is the environment
// variable FACEBOOK_ACCOUNT_NAME (default "Facebook Player"), granting the permissions asked for;
// API "/me" answers that name and id, "/me/picture" a blank 128x128 texture, any other path an
// error; ShareLink answers a post id; LogOut ends the session; Canvas.Pay answers unpaid. The
// session ends when Engine.Reset starts the app anew.
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface IShareResult : IResult
	{
	}

	public interface IPayResult : IResult
	{
	}

	internal class Result : ILoginResult, IGraphResult, IShareResult, IPayResult
	{
		internal Result(string raw, string error = null)
		{
			RawResult = raw;
			Error = error;
			ResultDictionary = DALTETEC_MiniJSON.Json.Deserialize(raw ?? "") as Dictionary<string, object>;
		}

		public string Error { get; private set; }
		/// <summary>
		/// Always false here, so no result reports a cancel; the Facebook SDK sets it when the user
		/// backs out of a dialog.
		/// </summary>
		public bool Cancelled { get { return false; } }
		public string RawResult { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public Texture2D Texture { get; internal set; }
	}

	public class AccessToken
	{
		internal AccessToken(string userId, IEnumerable<string> permissions)
		{
			UserId = userId;
			Permissions = permissions;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
	}

	public static class FB
	{
		const string UserId = "100000000000001";
		static int s_posts;

		static string AccountName
		{
			get { return Environment.GetEnvironmentVariable("FACEBOOK_ACCOUNT_NAME") ?? "Facebook Player"; }
		}

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		internal static void ForgetSession()
		{
			IsInitialized = false;
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>
		/// onHideUnity is never called here; the SDK calls it when its own UI hides or shows Unity.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			SdkFrames.Later(0f, () =>
			{
				IsInitialized = true;
				onInitComplete?.Invoke();
			});
		}

		/// <summary>
		/// Empty here; the SDK logs an app activation event.
		/// </summary>
		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(permissions, callback);
		}

		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			SdkFrames.Later(0f, () =>
			{
				var granted = new List<string>(permissions);
				if (AccessToken.CurrentAccessToken != null)
					granted.AddRange(AccessToken.CurrentAccessToken.Permissions);
				AccessToken.CurrentAccessToken = new AccessToken(UserId, granted);
				callback?.Invoke(new Result("{\"user_id\":\"" + UserId + "\"}"));
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>
		/// The method argument is ignored, so a POST or DELETE gets the same answer as a GET.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			SdkFrames.Later(0f, () =>
			{
				Result result;
				if (!IsLoggedIn)
					result = new Result(null, "An active access token must be used to query information about the current user.");
				else if (query == "/me")
					result = new Result(DALTETEC_MiniJSON.Json.Serialize(new Dictionary<string, object> { { "name", AccountName }, { "id", UserId } }));
				else if (query == "/me/picture")
					result = new Result("") { Texture = new Texture2D(128, 128) { name = "facebook_avatar" } };
				else
					result = new Result(null, "Unknown path components: " + query);
				callback?.Invoke(result);
			});
		}

		/// <summary>
		/// No argument is used and no login is checked; the count in the post id only grows and is
		/// not reset with the session.
		/// </summary>
		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			SdkFrames.Later(0f, () =>
			{
				s_posts++;
				callback?.Invoke(new Result("{\"postId\":\"" + UserId + "_" + s_posts + "\"}"));
			});
		}

		public static class Canvas
		{
			public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax, string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback)
			{
				SdkFrames.Later(0f, () => callback?.Invoke(new Result(null, "Payment not made: the stand-in billing pays nothing (" + product + ")")));
			}
		}
	}
}
