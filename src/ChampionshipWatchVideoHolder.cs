/*
 * Offers a reward video in a two-button panel. Show activates the object, wires Yes and No, and
 * plays the arrival clip. Either button plays the departure clip and tells the caller through the
 * callback whether a reward was earned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChampionshipWatchVideoHolder : MonoBehaviour
{
    public Button btnYes;
    public Button btnNo;

    private Animator m_anim;

    public void Show(System.Action<bool> callback)
    {
        gameObject.SetActive(true);
        if (m_anim == null)
        {
            m_anim = GetComponent<Animator>();
        }

        // Old listeners are cleared first, so calling Show again does not stack handlers and fire
        // the callback more than once.
        btnYes.onClick.RemoveAllListeners();
        btnYes.onClick.AddListener(() => 
        {
            Singleton<AdsManager>.Instance.ShowRewardVideo(success => 
            {
                PlayClose();

                if (callback != null)
                {
                    callback(success);
                }

                // The analytics event is sent after the callback, and only when the video
                // succeeded.
                if (success)
                {
                    Singleton<AnalyticsManager>.Instance.EventFire(new VideoRewardEvent { Reward = VideoRewardEvent.eRewardType.Championship_Waiting_Judges });
                }
            });
        });
        btnNo.onClick.RemoveAllListeners();
        btnNo.onClick.AddListener(() => 
        {
            PlayClose();

            if (callback != null)
            {
                callback(false);
            }
        });

        PlayShow();
    }

    private void PlayShow()
    {
        m_anim.Play("WatchVideoArriving");    
    }

    private void PlayClose()
    {
        m_anim.Play("WatchVideoDeparting");
    }
}
