/*
 * Copies a PlayerData's sprite, color and name into whichever of the three UI targets are
 * assigned, skipping any left empty.
 */
using UnityEngine;
using UnityEngine.UI;
public class AvatarItem : MonoBehaviour
{
    public Image avatarImg;
    public Image frameImg;
    public Text nameTxt;

    public void Set(PlayerData data)
    {
        if (avatarImg) avatarImg.sprite = data.avatarSp;
        if (frameImg) frameImg.color = data.color;
        if (nameTxt) nameTxt.text = Util.String.Cutter(data.name, 8);
    }
}
