/*
 * An off-screen edge arrow. One Set fills the avatar from boat data, and the other rotates
 * arrowRoot about z by the angle.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocateItem : MonoBehaviour
{
    public AvatarItem avatar;
    public RectTransform arrowRoot;
    public Image arrowImg;


    public Vector3 _vAngle;
    public void Set(Boat boat)
    {
        avatar.Set(boat.data);
    }
    public void Set(float angle)
    {
        _vAngle.z = angle;
        arrowRoot.localEulerAngles = _vAngle;
    }


}
