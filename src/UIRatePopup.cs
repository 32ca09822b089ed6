/*
 * Rate-me popup. The three dismiss buttons close it and send an analytics event, and No thanks and
 * Later also request an interstitial ad. Each star button takes its rating from its own name. The
 * first star click marks the user as rated, saves progress, logs the rating and starts a coroutine
 * that lights the stars, opens the store page for a rating of 4 or 5, and closes the popup after
 * half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRatePopup : Menu
{
    public Button btnExit, btnNoThanks, btnLater;
    public GameObject StarsHolder;
    private Button[] m_btnStars;

    protected override void Awake()
    {
        base.Awake();
        btnExit.onClick.AddListener(OnClickExit);
        btnLater.onClick.AddListener(OnClickLater);
        btnNoThanks.onClick.AddListener(OnClickNoThanks);
        // Passing true includes inactive star buttons. The array follows hierarchy order, and
        // ActivateStars relies on that order when it lights the first N entries.
        m_btnStars = StarsHolder.GetComponentsInChildren<Button>(true);
        for (int i = 0; i < m_btnStars.Length; i++)
        {
            // The rating is whatever follows the first six characters of the button name: a name
            // whose text after those six is "3" gives 3. A failed parse leaves 0, for which
            // ActivateStars does nothing.
            string starName = m_btnStars[i].name.Substring(6);
            // A fresh local on each iteration, so each delegate captures its own rating.
            int star = 0;
            int.TryParse(starName, out star);
            m_btnStars[i].onClick.AddListener(delegate ()
            {
                RateClicked(star);
            });
        }
    }

    void OnClickNoThanks()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ClosePopUp(this);
        Singleton<AnalyticsManager>.Instance.EventFire(new RateMeClickEvent() { ClickType = RateMeClickEvent.eClickType.NoThanks});
        Singleton<AdsManager>.Instance.ShowInterstitial();
    }

    void OnClickLater()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ClosePopUp(this);
        Singleton<AnalyticsManager>.Instance.EventFire(new RateMeClickEvent() { ClickType = RateMeClickEvent.eClickType.Later });
        Singleton<AdsManager>.Instance.ShowInterstitial();
    }

    void OnClickExit()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ClosePopUp(this);
        Singleton<AnalyticsManager>.Instance.EventFire(new RateMeClickEvent() { ClickType = RateMeClickEvent.eClickType.Exit });
    }

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.RatePopup;
        base.Init(mngr);
    }
    /// <summary>
    /// Set by the first rating and never cleared, so later star clicks on this instance are
    /// ignored.
    /// </summary>
    private bool rateClicked = false;
    internal void RateClicked(int number)
    {
        if (rateClicked == false)
        {
            rateClicked = true;

            Singleton<DataLoader>.Instance.UserProgress.AlreadyRated = true;
            Singleton<DataLoader>.Instance.SaveUserProgress();

            StartCoroutine(ActivateStars(number));

            Singleton<AnalyticsManager>.Instance.EventFire(new RateMeClickEvent() { ClickType = RateMeClickEvent.eClickType.Estimate, Stars = number });
        }
            
    }

    IEnumerator ActivateStars(int number)
    {
        switch (number)
        {
            case 1:
            case 2:
            case 3:
                for (int i = 0; i < number; i++)
                    m_btnStars[i].GetComponentInChildren<Image>().enabled = true;

                yield return new WaitForSeconds(0.5f);
                m_mngr.ClosePopUp(eMenu.RatePopup);
                break;

            case 4:
            case 5:
                for (int i = 0; i < number; i++)
                    m_btnStars[i].GetComponentInChildren<Image>().enabled = true;

                Application.OpenURL(Singleton<DataLoader>.Instance.GarlevanData.StoreAppURL);
                yield return new WaitForSeconds(0.5f);
                m_mngr.ClosePopUp(eMenu.RatePopup);
                yield return new WaitForSeconds(0.5f);

                break;
        }
    }
}
