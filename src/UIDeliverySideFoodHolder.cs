/*
 * Applies the same index-based slot control as the ingredient row to the side-food images:
 * SetImage and PlayAnimation each touch one slot, and Reset blanks all of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDeliverySideFoodHolder : MonoBehaviour
{
    public Image[] images;

    // Sets the image to child
    public void SetImage(int child, Sprite sprite)
    {
        // child must lie between 0 and images.Length - 1; any other value throws
        // IndexOutOfRangeException.
        images[child].sprite = sprite;
    }

    // Plays specified animation to child
    public void PlayAnimation(int child, string anim)
    {
        images[child].GetComponent<Animator>().Play(anim);
    }

    public void Reset(Sprite empty)
    {
        for (int i = 0; i < images.Length; i++)
        {
            images[i].sprite = empty;
            images[i].GetComponent<Animator>().Play("New State");
        }
    }
}
