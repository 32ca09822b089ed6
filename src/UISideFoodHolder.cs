/*
 * Manages the side-food buttons found among its children. Each button adds the side food at its
 * position through the level generator. The other methods set sprites, hints and active state for
 * all buttons or for the first few.
 */
using UnityEngine;

public class UISideFoodHolder : MonoBehaviour 
{
    private UIButtonHolder[] m_sidefeed;

    private void Awake()
    {
        m_sidefeed = GetComponentsInChildren<UIButtonHolder>();
        for (int i = 0; i < m_sidefeed.Length; i++)
        {
            // Copying the loop variable gives each listener its own index, matching the child
            // order from GetComponentsInChildren.
            int index = i;
            m_sidefeed[i].btn.onClick.AddListener(() => Singleton<LevelGenerator>.Instance.AddSideFood(index));
        }
    }

    public void SetHoldersSprites(Sprite sprite)
    {
        for(int i = 0; i < m_sidefeed.Length; i++) 
        {
            m_sidefeed[i].SetIngredientSprite(sprite);
        }
    }

    public void SetButtonsSprites(Sprite[] sprites)
    {
        for(int i = 0; i < m_sidefeed.Length; i++) 
        {
            // sprites needs at least one entry per button.
            m_sidefeed[i].SetButtonSprite(sprites[i]);
        }
    }

    public void InitFeed(int nmbFeed)
    {
        for(int i = 0; i < nmbFeed; i++)
        {
            m_sidefeed[i].SetFood();
        }
    }

    public void ShowHint(int child, bool show)
    {
        m_sidefeed[child].ShowHint(show);
    }

    public void ResetHints()
    {
        for(int i = 0; i < m_sidefeed.Length; i++) 
        {
            m_sidefeed[i].ShowHint(false);
        }
    }

    public void SetButtonsActive(int unlocked, bool active)
    {
        // unlocked must not exceed the number of buttons; buttons past it are left as they are.
        for(int i = 0; i < unlocked; i++) 
        {
            m_sidefeed[i].SetButtonActive(active);
        }
    }

    public void SetButtonsActive(bool active)
    {
        SetButtonsActive(m_sidefeed.Length, active);
    }

    public void PlayWrongIngredient(int child)
    {
        m_sidefeed[child].PlayWrongIngredient();
    }
}
