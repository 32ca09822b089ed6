/*
 * Loading screen menu whose Show variant also plays a named state on its animation holder.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingMenu : Menu
{
    public Animator AnimationHolder;

    internal override void Init (MenuManager mngr)
    {
        MenuType = eMenu.LoadingMenu;

        base.Init(mngr);
    }

    internal void Show(string anim)
    {
        base.Show();

        AnimationHolder.Play(anim);
    }
}
