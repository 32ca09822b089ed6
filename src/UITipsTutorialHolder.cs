/*
 * Plays named states on the tips tutorial Animator on this object.
 */
using UnityEngine;

public class UITipsTutorialHolder : MonoBehaviour 
{
    private Animator m_anim;

    private void Awake()
    {
        m_anim = GetComponent<Animator>();
    }

    internal void Play(string anim)
    {
        m_anim.Play(anim);
    }
}
