/*
 * Signs in to Facebook or VK through MainScene's pop-ups, then checks labels, the avatar animator,
 * opened URLs and the managers' IsLoggedIn. Network answers arrive later, so each click that calls
 * a network is followed by a Wait before asserting. Some tests call SharePost on the managers
 * directly and record the callback's success flag.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Facebook and VK from MainScene's social pop-ups: sign-in and sign-out, the avatar, the like page,
/// the VK friends list and invites, the VK groups, sharing, and the Facebook Pay example screen.
/// </summary>
[Collection("Game")]
public class SocialTests
{
	static FacebookManager Facebook
	{
		get { return Singleton<FacebookManager>.Instance; }
	}

	static VkontakteManager Vk
	{
		get { return Singleton<VkontakteManager>.Instance; }
	}

	static string Label(Host host, string path)
	{
		return host.Find<Text>(path).text;
	}

	/// <summary>
	/// The network name picks both buttons; Facebook gives MainMenu/btnFacebook and then
	/// FacebookPopup/btnLogin.
	/// </summary>
	static Host LogIn(string network)
	{
		Host host = Host.Start(language: "en");
		Assert.True(host.Click("MainMenu/btn" + network));
		Assert.True(host.Click(network + "Popup/btnLogin"));
		host.Wait(1f);
		return host;
	}

	#region FACEBOOK
	[Fact]
	public void FacebookLoginShowsNameAndAvatarLikeOpensThePageLogoutHidesThem()
	{
		Host host = LogIn("Facebook");

		// Once logged in, the login button reads Log out and the avatar animates in with the
		// player's name and picture.
		Assert.Equal("Log out", Label(host, "FacebookPopup/btnLogin/Text"));
		Assert.Equal("Facebook Player", Label(host, "SocialAvatar/txtUserName"));
		Assert.NotNull(host.Find<Image>("SocialAvatar/imgAvatar").sprite);
		Assert.Equal("Show", host.Find<Animator>("SocialAvatar").CurrentState);

		Assert.True(host.Click("FacebookPopup/btnLike"));
		Assert.Equal(Singleton<DataLoader>.Instance.GarlevanData.FACEBOOK_DEV_GROUP_URL, Application.LastOpenedURL);

		// The same button signs out, which hides the avatar and clears the name.
		Assert.True(host.Click("FacebookPopup/btnLogin"));
		host.Wait(1f);
		Assert.False(Facebook.IsLoggedIn);
		Assert.Equal("Log in", Label(host, "FacebookPopup/btnLogin/Text"));
		Assert.Equal("Hide", host.Find<Animator>("SocialAvatar").CurrentState);
		Assert.Equal("", Label(host, "SocialAvatar/txtUserName"));
	}

	[Fact]
	public void FacebookLoginOfflineShowsNoInternetAndStaysSignedOut()
	{
		Host host = Host.Start(language: "en");
		// With the network off, login shows the localized no-internet message and leaves the
		// player signed out.
		host.Execute("network off");

		host.Click("MainMenu/btnFacebook");
		host.Click("FacebookPopup/btnLogin");
		host.Wait(1f);

		Assert.Equal(Localizator.Get("message_no_internet"), Label(host, "MessagePopup/txtMessage"));
		Assert.False(Facebook.IsLoggedIn);
	}

	[Fact]
	public void SigningInToOneNetworkSignsOutOfTheOther()
	{
		Host host = LogIn("Facebook");
		// The Facebook pop-up is closed and its animation waited out before VK is opened. Signing
		// in to either network leaves the other signed out.
		host.Click("FacebookPopup/btnExit");
		host.Wait(1.5f);

		host.Click("MainMenu/btnVkontakte");
		host.Click("VkontaktePopup/btnLogin");
		host.Wait(1f);
		Assert.False(Facebook.IsLoggedIn);
		Assert.True(Vk.IsLoggedIn);

		host.Click("VkontaktePopup/btnExit");
		host.Wait(1.5f);
		host.Click("MainMenu/btnFacebook");
		host.Click("FacebookPopup/btnLogin");
		host.Wait(1f);
		Assert.True(Facebook.IsLoggedIn);
		Assert.False(Vk.IsLoggedIn);
	}

	[Fact]
	public void FacebookShareAfterReadOnlyLoginGetsPublishPermissionAndPosts()
	{
		Host host = LogIn("Facebook");
		bool? shared = null;

		// The login asked only for reading, so the share must gain publish_actions before it
		// succeeds; the avatar name stays.
		Facebook.SharePost("I cooked ten burgers!", (success, response) => shared = success);
		host.Wait(1f);

		Assert.True(shared);
		Assert.Contains("publish_actions", Facebook.AccessToken.Permissions);
		Assert.Equal("Facebook Player", Label(host, "SocialAvatar/txtUserName"));
	}

	[Fact]
	public void PayExampleScreenPaysTheTypedProductAndShowsTheUnpaidAnswer()
	{
		Host host = Host.Start();

		// The Pay example screen is driven by type and gui commands. With no payment, its answer
		// line in Show starts with Error Response and names the typed product.
		host.Execute("type Product: coins_01");
		host.Execute("gui Call Pay");
		host.Wait(0.5f);

		string answer = host.Show().Split('\n').Single(l => l.StartsWith("gui: ") && l.Contains("Response"));
		Assert.StartsWith("gui: Error Response: ", answer);
		Assert.Contains("coins_01", answer);
	}
	#endregion

	#region VKONTAKTE
	[Fact]
	public void VkLoginListsTwentyOfTwentyFiveFriendsInvitesOneAndLogsOut()
	{
		Host host = LogIn("Vkontakte");
		Assert.Equal("Log out", Label(host, "VkontaktePopup/btnLogin/Text"));
		Assert.Equal("VK Player", Label(host, "SocialAvatar/txtUserName"));
		Assert.NotNull(host.Find<Image>("SocialAvatar/imgAvatar").sprite);

		Assert.True(host.Click("VkontaktePopup/btnInviteFriends"));
		host.Wait(1f);
		// The names are counted as distinct, so duplicated rows would fail; exactly 20 are
		// expected.
		var rows = host.Find<UIVKFriendsPopup>().Content.GetComponentsInChildren<UISocialFriend>();
		Assert.Equal(20, rows.Select(r => r.txtFriendName.text).Distinct().Count());

		// Find takes the first friend row, which the test treats as rows[0]; its name must appear
		// in the message, and its invited mark must turn on.
		Assert.True(host.Click("UIFriend(Clone)/btnInvite"));
		host.Wait(1f);
		Assert.Equal("Invitation sent", Label(host, "MessagePopup/txtHeader"));
		Assert.Equal(rows[0].txtFriendName.text + " has been invited to play.", Label(host, "MessagePopup/txtMessage"));
		Assert.True(rows[0].imgInvited.enabled);

		host.Click("MessagePopup/btnOk");
		host.Click("UIVKFriendsPopup/btnClose");
		Assert.True(host.Click("VkontaktePopup/btnLogin"));
		host.Wait(1f);
		Assert.False(Vk.IsLoggedIn);
		Assert.Equal("Log in", Label(host, "VkontaktePopup/btnLogin/Text"));
	}

	[Fact]
	public void ReopeningTheFriendsListBeforeItLoadsStillShowsTwentyRows()
	{
		Host host = LogIn("Vkontakte");

		// Closing and reopening before the list loads must not double the rows, so there are still
		// 20 children.
		host.Click("VkontaktePopup/btnInviteFriends");
		host.Click("UIVKFriendsPopup/btnClose");
		host.Click("VkontaktePopup/btnInviteFriends");
		host.Wait(1f);

		Assert.Equal(20, host.Find<UIVKFriendsPopup>().Content.childCount);
	}

	[Fact]
	public void InviteRefusedByVkShowsTheErrorAndOffersTheButtonAgain()
	{
		Host host = LogIn("Vkontakte");
		host.Click("VkontaktePopup/btnInviteFriends");
		host.Wait(1f);
		// Signing out after the list loaded makes the invite fail. The row keeps its invite button
		// and gets no invited mark, and every button in the list is clickable again.
		host.Click("VkontaktePopup/btnLogin");
		host.Wait(1f);

		Assert.True(host.Click("UIFriend(Clone)/btnInvite"));
		host.Wait(1f);

		Assert.Equal("Invitation failed", Label(host, "MessagePopup/txtHeader"));
		var row = host.Find<UISocialFriend>();
		Assert.True(row.btnInvite.gameObject.activeSelf);
		Assert.False(row.imgInvited.enabled);
		Assert.True(host.Find<UIVKFriendsPopup>().Content.GetComponentsInChildren<Button>().All(b => b.interactable));
	}

	[Fact]
	public void JoiningTheGroupsNeedsAVkLoginThenBothSucceed()
	{
		Host host = Host.Start(language: "en");
		host.Click("MainMenu/btnVkontakte");
		// Before login, a group button shows Not logged in. After login each button is disabled
		// while its request runs and enabled again once the Thank you! pop-up opens.
		host.Click("VkontaktePopup/btnJoinGroupGarlevan");
		Assert.Equal("Not logged in", Label(host, "MessagePopup/txtHeader"));
		host.Click("MessagePopup/btnOk");

		host.Click("VkontaktePopup/btnLogin");
		host.Wait(1f);
		foreach (string group in new[] { "btnJoinGroupGarlevan", "btnJoinGroupVK" })
		{
			Assert.True(host.Click("VkontaktePopup/" + group));
			Assert.False(host.Find<Button>("VkontaktePopup/" + group).interactable);
			host.Wait(1f);
			Assert.True(host.Find<Animator>("MessagePopup").GetBool("IsOpen"));
			Assert.Equal("Thank you!", Label(host, "MessagePopup/txtHeader"));
			Assert.True(host.Find<Button>("VkontaktePopup/" + group).interactable);
			host.Click("MessagePopup/btnOk");
		}
	}

	[Fact]
	public void VkShareNeedsALoginThenPostsToTheWall()
	{
		Host host = Host.Start(language: "en");
		var results = new System.Collections.Generic.List<bool>();

		// The share before login fails and the one after login succeeds, so the callbacks record
		// false, then true.
		Vk.SharePost("I cooked ten burgers!", (success, message) => results.Add(success));
		host.Click("MainMenu/btnVkontakte");
		host.Click("VkontaktePopup/btnLogin");
		host.Wait(1f);
		Vk.SharePost("I cooked ten burgers!", (success, message) => results.Add(success));
		host.Wait(1f);

		Assert.Equal(new[] { false, true }, results);
	}
	#endregion
}
