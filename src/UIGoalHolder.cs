/*
 * Holds the main goal text and plays named states on its Animator, which must be on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGoalHolder : MonoBehaviour 
{
    public Text txtMainGoal;
    private Animator m_anim;

    private void Awake()
    {
        m_anim = GetComponent<Animator>();
    }

    internal void Play(string anim)
    {
        m_anim.Play(anim);
    }

    internal void SetMainText(string message)
    {
        txtMainGoal.text = message;
    }
}
