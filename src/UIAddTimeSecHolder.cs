/*
 * Thin wrapper for the floating time-bonus label: it caches the Animator in Awake and lets callers
 * set the text, its color, its outline color and the animation state to play.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAddTimeSecHolder : MonoBehaviour
{
    public Text txtPlus10;
    private Animator m_anim;

    private void Awake()
    {
        m_anim = GetComponent<Animator>();
    }

    internal void SetText(string txt)
    {
        txtPlus10.text = txt;
    }

    internal void Play(string anim)
    {
        m_anim.Play(anim);
    }

    internal void SetEffectColor(Color col)
    {
        Outline o = txtPlus10.GetComponent<Outline>();
        o.effectColor = col;
    }

    internal void SetTextColor(Color col)
    {
        txtPlus10.color = col;
    }
}
