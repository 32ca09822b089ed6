/*
 * Manages the row of ingredient buttons found among its children. Each button adds the ingredient
 * at its position to the meal through the level generator. The other methods set sprites, hints
 * and active state for all buttons or for the first few.
 */
using UnityEngine;

public class UIIngredientsHolder : MonoBehaviour 
{
    private UIButtonHolder[] m_ingredients;

    private void Awake()
    {
        m_ingredients = GetComponentsInChildren<UIButtonHolder>();
        for (int i = 0; i < m_ingredients.Length; i++)
        {
            // The loop variable is copied so each listener keeps its own index; positions follow
            // the child order returned by GetComponentsInChildren.
            int index = i;
            m_ingredients[i].btn.onClick.AddListener(() => Singleton<LevelGenerator>.Instance.AddIngredient(index));
        }
    }

    public void SetHoldersSprites(Sprite sprite)
    {
        for(int i = 0; i < m_ingredients.Length; i++) 
        {
            m_ingredients[i].SetIngredientSprite(sprite);
        }
    }

    public void SetButtonsSprites(Sprite[] sprites)
    {
        for(int i = 0; i < m_ingredients.Length; i++) 
        {
            // sprites must hold at least as many entries as there are buttons.
            m_ingredients[i].SetButtonSprite(sprites[i]);
        }
    }

    public void InitIngredients(int nmbIngredients)
    {
        for(int i = 0; i < nmbIngredients; i++)
        {
            m_ingredients[i].SetFood();
        }
    }

    public void ShowHint(int child, bool show)
    {
        m_ingredients[child].ShowHint(show);
    }

    public void ResetHints()
    {
        for(int i = 0; i < m_ingredients.Length; i++) 
        {
            m_ingredients[i].ShowHint(false);
        }
    }

    public void SetButtonsActive(int unlocked, bool active)
    {
        // Only the first unlocked buttons change; later ones keep their current state.
        for(int i = 0; i < unlocked; i++) 
        {
            m_ingredients[i].SetButtonActive(active);
        }
    }

    public void SetButtonsActive(bool active)
    {
        SetButtonsActive(m_ingredients.Length, active);
    }

    public void PlayWrongIngredient(int child)
    {
        m_ingredients[child].PlayWrongIngredient();
    }
}
