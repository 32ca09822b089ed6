/*
 * Row of ingredient images addressed by index, whose Animators are driven by state name. Reset
 * puts every slot back to the given empty sprite and to the animator state named New State.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDeliveryHolder : MonoBehaviour
{
    public Image[] ingredients;

    // Sets the image to child
    public void SetImage(int child, Sprite sprite)
    {
        ingredients[child].sprite = sprite;
    }

    // Plays specified animation to child
    public void PlayAnimation(int child, string anim)
    {
        ingredients[child].GetComponent<Animator>().Play(anim);
    }

    public void Reset(Sprite empty)
    {
        for (int i = 0; i < ingredients.Length; i++)
        {
            ingredients[i].sprite = empty;
            ingredients[i].GetComponent<Animator>().Play("New State");
        }
    }
}
