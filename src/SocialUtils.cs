/*
 * Defines a serializable friend record and static helpers that read VK API results. The helpers
 * pick a user's photo URL and test whether an id occurs in a parsed JSON list. They also unwrap
 * MiniJSON-parsed responses to either the list under response.items or a bare response list.
 * Missing keys are logged and yield null.
 */
using System;
using System.Collections.Generic;
using com.playGenesis.VkUnityPlugin;
using UnityEngine;

[Serializable]
public class SocialFriend
{
    public string Id;
    public string Name;
    public Sprite Picture;
    public string PictureURL;
}

public class SocialUtils
{
	#region VK APi parse methods
	/// <summary>
	/// Prefers the smallest photo: photo_50, then photo_100, photo_200, then photo_200_orig, and
	/// returns an empty string when none is set.
	/// </summary>
	public static string VKGetUserUrl(com.playGenesis.VkUnityPlugin.VKUser user)
	{
		if (!string.IsNullOrEmpty(user.photo_50))
		{
			return user.photo_50;
		}
		if (!string.IsNullOrEmpty(user.photo_100))
		{
			return user.photo_100;
		}
		if (!string.IsNullOrEmpty(user.photo_200))
		{
			return user.photo_200;
		}
		if (!string.IsNullOrEmpty(user.photo_200_orig))
		{
			return user.photo_200_orig;
		}
		return string.Empty;
	}

	public static bool InList(List<object> list, long id)
	{
		for (int i = 0; i < list.Count; i++)
		{
			// Each element is converted to a 32-bit int before it is compared with the long id.
			int itemId = Convert.ToInt32(list[i]);
			if (itemId == id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Expects the shape { response: { items: [...] } }. Returns null when the text is not a JSON
	/// object or either key is missing.
	/// </summary>
	public static List<object> VKDeserializeResponse(VKRequest request)
	{
		var respDict = MiniJSON.Json.Deserialize(request.response) as Dictionary<string, object>;
		if (respDict == null)
		{
			return null;
		}

		if (!respDict.ContainsKey("response"))
		{
			Debug.LogError("VK: Response does not contains /response/");
			return null;
		}

		var resp = (Dictionary<string, object>)respDict["response"];
		if (resp == null)
		{
			return null;
		}

		if (!resp.ContainsKey("items"))
		{
			Debug.LogError("VK: Response does not contains /items/");
			return null;
		}
		
		return (List<object>)resp["items"];
	}

	/// <summary>
	/// Unlike VKDeserializeResponse, expects the top-level response value itself to be the list,
	/// and returns null if it is not.
	/// </summary>
	public static List<object> VKDeserializeAppFriendsResponse(string response)
	{
		var usersDict = MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		if (usersDict == null)
		{
			Debug.LogError("VK get App Friends: app users not found!");
			return null;
		}

		if (!usersDict.ContainsKey("response"))
		{
			Debug.LogError("VK get App Friends: response is null!");
			return null;
		}

		var usersList = usersDict["response"] as List<object>;
		if (usersList == null)
		{
			Debug.LogError("VK get App Friends: cant cast list!");
			return null;
		}
		return usersList;
	}
	#endregion
}
