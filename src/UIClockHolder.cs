/*
 * Clock widget wrapper that plays named Animator states, changes the animation speed and switches
 * off the middle smoke particle object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIClockHolder : MonoBehaviour
{
    public GameObject SmokeParticleMidle;
    
    private Animator m_anim;

    private void Awake()
    {
        m_anim = GetComponent<Animator>();
    }

    internal void Play(string anim)
    {
        m_anim.Play(anim);
    }

    internal void SetSpeed(float speed)
    {
        m_anim.speed = speed;
    }

    internal void HideSmoke()
    {
        SmokeParticleMidle.SetActive(false);
    }
}
