/*
 * Menu button whose Select and Unselect only call MenuButton's empty base methods.
 */
using UnityEngine;

public class MB_SelectLevel : MenuButton {

    public override void Select()
    {
        base.Select ();
    }

    public override void Unselect()
    {
        base.Unselect();
    }
}
