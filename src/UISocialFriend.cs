/*
 * Renders one friend row in the VK friends popup. Init binds a SocialFriend, resets the invite
 * controls and starts downloading the friend's picture. Clicking invite shows a loader, passes
 * this row to the popup's DisableButtons, and asks the VK manager to send the invite. The reply
 * re-enables the buttons, marks the row as invited or restores the button, and has the popup show
 * a result message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.playGenesis.VkUnityPlugin;
using UnityEngine.Networking;

public class UISocialFriend : MonoBehaviour
{
    public Button btnInvite;
    public Image imgInvited;
    public Text btnText;
    public Text txtFriendName;
    public Image imgAvatar;
    public GameObject InviteLoader;

    //MANAGERS
    private VkontakteManager m_vkManager;
    private UIVKFriendsPopup m_friendsPopup;

    public SocialFriend SocialFriend { get; private set; }

    /// <summary>
    /// Init can run again on a reused row. The runtime listeners are cleared before adding, so
    /// repeated calls do not stack OnClickInvite.
    /// </summary>
    public void Init(UIVKFriendsPopup mngr, SocialFriend friend)
    {
        Debug.Log("UISOCIAL FRIEND: Init!");
        
        m_friendsPopup = mngr;
        if (m_vkManager == null)
        {
            m_vkManager = Singleton<VkontakteManager>.Instance;
        }

        imgInvited.enabled = false;
        btnText.enabled = true;
        InviteLoader.SetActive(false);
        btnInvite.gameObject.SetActive(true);

        SocialFriend = friend;
        txtFriendName.text = friend.Name;
        btnInvite.onClick.RemoveAllListeners();
        btnInvite.onClick.AddListener(OnClickInvite);

        // Each Init starts a new download; an earlier one still running can finish afterwards and
        // set its own picture.
        StartCoroutine(DownloadUserPicture());
    }

	//////////////////////////////////////////////////////////////////
	////////////////... INVITE ////////////////////////////////////////
	//////////////////////////////////////////////////////////////////

	#region Invite
	private void OnClickInvite()
    {
        InviteLoader.SetActive(true);
        btnInvite.gameObject.SetActive(false);
        m_friendsPopup.DisableButtons(this);

        m_vkManager.InviteFriend(SocialFriend, (bool success, string message) => 
        {
            InviteLoader.SetActive(false);
            m_friendsPopup.EnableButtons();

            if (success)
            {
                imgInvited.enabled = true;
                btnText.enabled = false;
            }
            else
            {
                // On failure only the invite button comes back; the invited mark stays hidden.
                btnInvite.gameObject.SetActive(true);
            }

            m_friendsPopup.ShowMessagePopup(SocialFriend.Name, success, message);
        });
    }

    public void EnableButton()
    {
        btnInvite.interactable = true;
    }

    public void DisableButton()
    {
        btnInvite.interactable = false;
    }
    #endregion

    private IEnumerator DownloadUserPicture()
    {
        Debug.Log("DownloadFriendsPictures Start!");
        if (SocialFriend == null)
        {
            yield break;
        }

        string url = SocialFriend.PictureURL;
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }

        // The coroutine waits here until the download finishes. On error it logs and keeps the
        // current sprite.
        WWW wwwRequest = new WWW(url);
        yield return wwwRequest;

        Sprite picture = null;
        if (wwwRequest.error != null)
        {
            Debug.Log(wwwRequest.error);
            wwwRequest.Dispose();
            yield break;
        }
        else
        {
            // textureNonReadable gives a texture whose pixels scripts cannot read, which is enough
            // for display in the Image.
            Texture2D tex = wwwRequest.textureNonReadable;
            if (tex != null)
            {
                picture = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
        }

        if (picture != null)
		{
            imgAvatar.sprite = picture;
		}

        wwwRequest.Dispose();
    }

	/// <summary>
	/// Destroys whatever sprite and texture the avatar image holds when the row goes away,
	/// including a downloaded one.
	/// </summary>
	private void OnDestroy()
	{
        if (imgAvatar.sprite != null)
		{
            Destroy(imgAvatar.sprite.texture);
            Destroy(imgAvatar.sprite);
		}
	}
}
