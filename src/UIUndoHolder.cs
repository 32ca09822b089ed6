/*
 * Undo button: a click plays the button sound and asks the level generator to undo the meal.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUndoHolder : MonoBehaviour 
{
    public Button btnUndo;

    private void Awake()
    {
        btnUndo.onClick.AddListener(OnClickUndo);
    }

    private void OnClickUndo()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Singleton<LevelGenerator>.Instance.UndoMeal();
    }
}
