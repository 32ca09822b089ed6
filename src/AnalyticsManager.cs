/*
 * Fans out each analytics event to every component on this GameObject that implements
 * IAnalyticImplementation; the AppMetrica, DevToDev and Firebase classes in this code all
 * implement it. EventFire checks the event's concrete type and calls the matching Send method on
 * each backend in turn. The backend list is collected once in Awake, so EventFire must not run
 * before Awake, and backends attached later are not picked up.
 */
using UnityEngine;


public class AnalyticsManager : Singleton<AnalyticsManager>
{
    IAnalyticImplementation[] m_implList;
    void Awake()
    {
        // GetComponents searches only this GameObject; the order of the returned array is the
        // order in which backends are called.
        m_implList = GetComponents<IAnalyticImplementation>();
    }

    public void EventFire(AnalyticEvent aEvent)
    {
        if (aEvent == null)
            return;
        // Dispatch is by concrete type; a type without a branch here, such as SocialOnLoginEvent,
        // is silently dropped.
        if (aEvent is GameOverEvent)
        {
            for (var i = 0; i < m_implList.Length; i++)
            {
                // A null slot is skipped, so it does not stop delivery to the remaining backends.
                if (m_implList[i] == null)
                    continue;
                // Each backend shown catches its own exceptions, so a failure in one does not stop
                // the loop from reaching the next.
                m_implList[i].SendGameOverEvent(aEvent as GameOverEvent);
            }
        }
        else if (aEvent is VideoRewardEvent)
        {
            for (var i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendVideoRewardEvent(aEvent as VideoRewardEvent);
            }
        }
        else if (aEvent is RealPaymentEvent)
        {
            for (var i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendRealPaymentEvent(aEvent as RealPaymentEvent);
            }
        }
        else if (aEvent is ButtonClickEvent)
        {
            for (var i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendButtonClickEvent(aEvent as ButtonClickEvent);
            }
        }
        else if (aEvent is DailyBonusEvent)
        {
            for (var i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendDailyBonusEvent(aEvent as DailyBonusEvent);
            }
        }
        else if (aEvent is GameStartEvent)
        {
            for (var i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendGameStartEvent(aEvent as GameStartEvent);
            }
        }
        else if (aEvent is ItemUnlockedEvent)
        {
            for (var i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendItemUnlockedEvent(aEvent as ItemUnlockedEvent);
            }
        }
        else if (aEvent is RateMeClickEvent)
        {
            for (var i = 0; i < m_implList.Length; i++)
            {
                if (m_implList[i] == null)
                    continue;
                m_implList[i].SendRateMeClickEvent(aEvent as RateMeClickEvent);
            }
        }
    }
}
