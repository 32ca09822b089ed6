/*
 * Correct/incorrect indicator. SetCorrectImage picks one of two sprites from the flag and then
 * plays the CorrectArrival animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICorrectHolder : MonoBehaviour
{
    public Sprite spriteCorrect, spriteIncorrect;
    public Image imgBackGlow;
    public Image imgCorrect;

    private Animator m_anim;

    private void Awake()
    {
        m_anim = GetComponent<Animator>();
    }

    public void SetCorrectImage(bool correct)
    {
        imgCorrect.sprite = (correct) ? spriteCorrect : spriteIncorrect;
        PlayCorrect();
    }

    public void PlayCorrect()
    {
        m_anim.Play("CorrectArrival");
    }
}
