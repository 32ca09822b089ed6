/*
 * Submit button for the current meal. A click plays the button sound and asks the level generator
 * to submit, and Play runs named states on this object's Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISubmitHolder : MonoBehaviour 
{
    public Button btnSubmit;

    private Animator m_anim;

    private void Awake()
    {
        btnSubmit.onClick.AddListener(OnClickSubmit);
        m_anim = GetComponent<Animator>();
    }

    private void OnClickSubmit()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Singleton<LevelGenerator>.Instance.SubmitMeal();
    }

    internal void Play(string anim)
    {
        m_anim.Play(anim);
    }
}
