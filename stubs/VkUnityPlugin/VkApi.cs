// Stand-in for the VK plugin (com.playGenesis.VkUnityPlugin: VkApi, VKRequest, VKUser, VKToken):
// a sign-in stand-in. Login and Logout finish on a later frame (LoggedIn / LoggedOut) as one
// account, "VK Player" (id 1000), who has 25 friends (ids 1001..1025, all invitable). Call answers
// on a later frame, in VK's JSON shape, the methods the game sends: users.get, friends.get,
// groups.join, wall.post, apps.sendRequest, groups.getMembers, apps.getFriendsList; an unknown
// method, an empty group id or a call while signed out gets an error. Each user carries the photo
// fields the request's "fields" names, each a file:// URL of the blank vk_avatar.png next to the
// program. The sign-in ends when Engine.Reset starts the app anew.
using System;
using System.Collections.Generic;
using System.IO;
using StandIns;
using Json = DALTETEC_MiniJSON.Json;

namespace com.playGenesis.VkUnityPlugin
{
	public class VKToken
	{
		public string user_id = "";
		public string access_token = "";
	}

	public class VKError
	{
		public int error_code;
		public string error_msg;
	}

	public class VKRequest
	{
		public string url;
		public Action<VKRequest> CallBackFunction;
		public string response;
		public VKError error;
	}

	public class VKUser
	{
		public long id;
		public string first_name;
		public string last_name;
		public string photo_50;
		public string photo_100;
		public string photo_200;
		public string photo_200_orig;

		public static VKUser Deserialize(object user)
		{
			var d = user as Dictionary<string, object>;
			if (d == null)
				return null;
			Func<string, string> text = key => d.ContainsKey(key) ? d[key] as string : null;
			return new VKUser
			{
				id = d.ContainsKey("id") ? Convert.ToInt64(d["id"]) : 0,
				first_name = text("first_name"),
				last_name = text("last_name"),
				photo_50 = text("photo_50"),
				photo_100 = text("photo_100"),
				photo_200 = text("photo_200"),
				photo_200_orig = text("photo_200_orig")
			};
		}
	}

	public class VkApi
	{
		const long AccountId = 1000;
		const int FriendCount = 25;
		static VkApi s_instance;
		static int s_posts, s_requests;
		static readonly string s_pictureUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "vk_avatar.png")).AbsoluteUri;

		public static VkApi VkApiInstance { get { return s_instance ?? (s_instance = new VkApi()); } }

		public static VKToken CurrentToken { get; private set; } = new VKToken();

		public event Action LoggedIn;
		public event Action LoggedOut;

		public bool IsUserLoggedIn { get { return CurrentToken.access_token != ""; } }

		internal static void ForgetSession()
		{
			CurrentToken = new VKToken();
			s_instance = null;
		}

		public void Login()
		{
			SdkFrames.Later(0f, () =>
			{
				CurrentToken = new VKToken { user_id = AccountId.ToString(), access_token = "standin-vk-token" };
				LoggedIn?.Invoke();
			});
		}

		public void Logout()
		{
			SdkFrames.Later(0f, () =>
			{
				CurrentToken = new VKToken();
				LoggedOut?.Invoke();
			});
		}

		public void Call(VKRequest request)
		{
			SdkFrames.Later(0.2f, () =>
			{
				Answer(request);
				request.CallBackFunction?.Invoke(request);
			});
		}

		static Dictionary<string, object> User(long id, string fields)
		{
			var user = id == AccountId
				? new Dictionary<string, object> { { "id", id }, { "first_name", "VK" }, { "last_name", "Player" } }
				: new Dictionary<string, object> { { "id", id }, { "first_name", "Friend" }, { "last_name", (id - AccountId).ToString() } };
			foreach (string field in fields.Split(','))
			{
				if (field.StartsWith("photo_"))
					user[field] = s_pictureUrl;
			}
			return user;
		}

		// Users with the named fields, or their ids alone when no fields are named.
		static List<object> Friends(string fields)
		{
			var list = new List<object>();
			for (long id = AccountId + 1; id <= AccountId + FriendCount; id++)
				list.Add(fields == "" ? (object)id : User(id, fields));
			return list;
		}

		static Dictionary<string, object> Items(List<object> items)
		{
			return new Dictionary<string, object> { { "count", (long)items.Count }, { "items", items } };
		}

		static void Answer(VKRequest request)
		{
			var parts = (request.url ?? "").Split(new[] { '?' }, 2);
			var args = new Dictionary<string, string>();
			if (parts.Length > 1)
			{
				foreach (var pair in parts[1].Split('&'))
				{
					var kv = pair.Split(new[] { '=' }, 2);
					args[kv[0]] = kv.Length > 1 ? kv[1] : "";
				}
			}
			Func<string, string> arg = key => args.ContainsKey(key) ? args[key] : "";

			if (!VkApiInstance.IsUserLoggedIn)
			{
				Fail(request, 5, "User authorization failed: no access_token passed.");
				return;
			}
			object response;
			switch (parts[0])
			{
				case "users.get":
					long id;
					if (!long.TryParse(arg("user_ids"), out id))
						id = AccountId;
					if (id != AccountId && (id <= AccountId || id > AccountId + FriendCount))
					{
						Fail(request, 113, "Invalid user id");
						return;
					}
					response = new List<object> { User(id, arg("fields")) };
					break;
				case "friends.get":
				case "apps.getFriendsList":
					response = Items(Friends(arg("fields")));
					break;
				case "groups.getMembers":
				case "groups.join":
					if (arg("group_id") == "")
					{
						Fail(request, 100, "One of the parameters specified was missing or invalid: group_id is undefined");
						return;
					}
					response = parts[0] == "groups.join" ? (object)1L : Items(Friends(arg("fields")));
					break;
				case "wall.post":
					response = new Dictionary<string, object> { { "post_id", (long)++s_posts } };
					break;
				case "apps.sendRequest":
					response = (long)++s_requests;
					break;
				default:
					Fail(request, 3, "Unknown method passed");
					return;
			}
			request.error = null;
			request.response = Json.Serialize(new Dictionary<string, object> { { "response", response } });
		}

		static void Fail(VKRequest request, int code, string message)
		{
			request.error = new VKError { error_code = code, error_msg = message };
			request.response = Json.Serialize(new Dictionary<string, object>
			{
				{ "error", new Dictionary<string, object> { { "error_code", code }, { "error_msg", message } } }
			});
		}
	}
}
