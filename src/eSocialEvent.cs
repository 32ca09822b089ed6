namespace SocialApi
{
	/// <summary>
	/// The two VK groups the player can join from the VK popup.
	/// </summary>
	public enum eSocialEvent
	{
		JOIN_GROUP_VK,
		JOIN_GROUP_VK_GAMES
	}
}
