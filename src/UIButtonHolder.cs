/*
 * Ingredient slot. The holder's own Image shows the ingredient and the child button's Image shows
 * the button face. Helpers toggle the lock icon, the hint arrow and interactability, and play a
 * wrong-ingredient animation with its sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonHolder : MonoBehaviour
{
    public Button btn;
    public Image imgLock, imgArrow;

    private Image m_imgButton;
    private Image m_imgIngredient;
    private Animator m_anim;

    private void Awake()
    {
        m_anim = GetComponent<Animator>();
        m_imgIngredient = GetComponent<Image>();
        m_imgButton = btn.gameObject.GetComponent<Image>();
    }

    public void SetIngredientSprite(Sprite sprite)
    {
        // Both sprite setters fetch the Image again if they are called before Awake has cached it.
        if (m_imgIngredient == null)
        {
            m_imgIngredient = GetComponent<Image>();
        }
        m_imgIngredient.sprite = sprite;
    }

    public void SetFood()
    {
        this.btn.gameObject.SetActive(true);
        // SetFood uses the cached button image without that fallback, so Awake or SetButtonSprite
        // must have run first.
        this.m_imgButton.color = Color.white;
        this.imgLock.gameObject.SetActive(false);
    }

    public void SetButtonSprite(Sprite sprite)
    {
        if (m_imgButton == null)
        {
            m_imgButton = btn.gameObject.GetComponent<Image>();
        }
        m_imgButton.sprite = sprite;
    }

    public void ShowHint(bool show)
    {
        imgArrow.gameObject.SetActive(show);
    }
    
    public void SetButtonActive(bool active)
    {
        btn.interactable = active;
    }

    public void PlayWrongIngredient()
    {
        Singleton<SoundManager>.Instance.Play_WrongIngredient();
        m_anim.Play("IngredientChampionshipWrongIdle");
    }
}
