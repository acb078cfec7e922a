/*
 * Places a per-boat locator on the play HUD each frame. When the boat falls inside the shared
 * bounds, the in-view marker (lii) is shown above the boat's body. Otherwise the edge arrow (loi)
 * is clamped to the nearest point of the bounds and rotated toward the boat. InitBounds must run
 * before any Update because it sets the shared bounds, the 3D UI root and the camera.
 * PlayPage.Swap2D chooses between working in screen coordinates and in root3d's local space.
 */
using UnityEngine;

public class LocateAllItem : MonoBehaviour, IRecycable
{
    static Bounds bounds;
    static RectTransform root3d;
    static Camera carema3dUi;

    public LocateInItem lii;
    public LocateItem loi;
    Boat _boat;
    Vector3 _pScreen;

    public static void InitBounds(RectTransform rt)
    {
        if (PlayPage.Swap2D)
        {
            // In 2D mode the bounds are centered on rt's position. In 3D mode they are centered on
            // zero to match the local coordinates GetLocalPos returns. In both modes the box has
            // zero depth and the rect's size.
            bounds = new Bounds(rt.position, new Vector3(rt.rect.width, rt.rect.height, 0));
        }
        else
        {
            bounds = new Bounds(Vector3.zero, new Vector3(rt.rect.width, rt.rect.height, 0));
        }
        root3d = Game.IN.ui3d.root;
        carema3dUi = Game.IN.ui3d.camera;
    }

    public void Set(Boat boat)
    {
        this._boat = boat;

        loi.Set(boat);
        lii.Set(boat);
    }
    void Update()
    {
        if (PlayPage.Swap2D)
        {
            Update2d();
        }
        else
        {
            Update3d();

        }
    }
    void Update2d()
    {
        _pScreen = Camera.main.WorldToScreenPoint(_boat.transform.position);
        // z is zeroed so Contains tests only x and y against the zero-depth box.
        _pScreen.z = 0;
        if (bounds.Contains(_pScreen))
        {
            loi.gameObject.SetActive(false);
            lii.gameObject.SetActive(true);

            // The marker follows the body plus UpOffsetV3, which LocateInItem.CalGlobalOfs
            // computes, rather than the boat root.
            _pScreen = Camera.main.WorldToScreenPoint(_boat.body.transform.position + LocateInItem.UpOffsetV3);
            _pScreen.z = 0;

            lii.transform.position = _pScreen;
            lii.transform.localScale = LocateInItem.SizeOffsetV3;
        }
        else
        {
            lii.gameObject.SetActive(false);
            loi.gameObject.SetActive(true);

            _pScreen = bounds.ClosestPoint(_pScreen);
            _pScreen.z = 0;
            loi.transform.position = _pScreen;

            Vector3 diff = _pScreen - bounds.center;
            var angle = Vector2.Angle(diff, Vector2.up);
            // Vector2.Angle is unsigned (0 to 180), so boats on the right get a negative z angle.
            // Example: a clamped point straight right of center gives 90, then -90.
            if (diff.x > 0) angle = -angle;
            loi.Set(angle);
        }
    }
    void Update3d()
    {
        var v2 = GetLocalPos(_boat.transform.position);
        if (bounds.Contains(v2))
        {
            loi.gameObject.SetActive(false);
            lii.gameObject.SetActive(true);

            lii.transform.localPosition = GetLocalPos(_boat.body.transform.position + LocateInItem.UpOffsetV3);
            lii.transform.localScale = LocateInItem.SizeOffsetV3;
        }
        else
        {
            lii.gameObject.SetActive(false);
            loi.gameObject.SetActive(true);

            v2 = bounds.ClosestPoint(v2);
            loi.transform.localPosition = v2;

            // bounds.center is cast to Vector2 so both operands are 2D before subtracting.
            Vector3 diff = v2 - (Vector2)(bounds.center);
            var angle = Vector2.Angle(diff, Vector2.up);
            if (diff.x > 0) angle = -angle;
            loi.Set(angle);
        }
    }

    Vector2 GetLocalPos(Vector3 wPos)
    {
        var pScreen = Camera.main.WorldToScreenPoint(wPos);
        Vector2 local;
        // Converts the screen point into root3d's local space through the 3D UI camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(root3d, pScreen, carema3dUi, out local);
        return local;
    }
    void SetPos(Transform tsf, Vector3 screenPos)
    {
        Vector2 posInCanvas;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(root3d, screenPos, carema3dUi, out posInCanvas);
        tsf.localPosition = posInCanvas;
    }

    public void OnRecycle()
    {
        // Set must be called again before this item is updated after reuse.
        _boat = null;
    }
}
