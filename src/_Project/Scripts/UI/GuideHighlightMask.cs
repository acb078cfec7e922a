/*
 * Draws an overlay over its whole rect with a four-sided hole over a target UI element. SetTarget
 * sizes and places the child Border over the target, or sizes it from a "width,height" string.
 * _RefreshView then converts the Border's four corner children into this graphic's local space and
 * stores them. OnPopulateMesh builds a frame of eight triangles between the outer rect and those
 * corners. A null target zeroes the corners, and the mesh then falls back to the base graphic.
 * camera is only assigned in Start, and SetTarget uses it whenever a target is given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuideHighlightMask : MaskableGraphic
{
    [SerializeField]
    private RectTransform mTarget;
	public void SetTarget(RectTransform target, CameraType cameraType, string param)
    {
        // Lets this call run exactly one _RefreshView, which clears the flag again.
        mCanRefresh = true;
        mTarget = target;
		if (null == mTarget)
		{
			_RefreshView();
			return;
		}
		if (!string.IsNullOrEmpty(param))
		{
			int width, height;
			string[] param_array = param.Split(',');
			// param needs at least two comma-separated integers, e.g. "200,80" gives a 200x80
			// border; anything unparsable leaves the border size unchanged.
			if (param_array.Length >= 2 && int.TryParse(param_array[0], out width) && int.TryParse(param_array[1], out height))
			{
				mBorder.sizeDelta = new Vector2(width, height);
			}
		}
		else
		{
			mBorder.sizeDelta = mTarget.rect.size;
		}
		
		var worldPos = mTarget.position;
		// The round trip through screen space puts the Border at the target's screen position as
		// seen by this camera.
		Vector2 screenPos = camera.WorldToScreenPoint(worldPos);
		mBorder.position = camera.ScreenToWorldPoint(screenPos);
		// Zeroing local z keeps the Border in this graphic's plane, so its corners project
		// correctly.
		mBorder.localPosition = new Vector3(mBorder.localPosition.x, mBorder.localPosition.y);
		mBorder.rotation = mTarget.rotation;

		_RefreshView();
    }

    private void _SetTarget(Vector2 lt, Vector2 rt, Vector2 rb, Vector2 lb)
    {
        // Unchanged corners skip SetAllDirty, avoiding a needless mesh rebuild.
        if (lt == mLeftTop && rt == mRightTop && rb == mRightBottom && lb == mLeftBottom)
        {
            return;
        }
        mLeftTop = lt;
        mRightTop = rt;
        mRightBottom = rb;
        mLeftBottom = lb;
        SetAllDirty();
    }

    private void _RefreshView()
    {
        if (!mCanRefresh)
        {
            return;
        }
        mCanRefresh = false;
        if (null == mTarget)
        {
            _SetTarget(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero);
            SetAllDirty();
            return;
        }
        // Corner children map by index: 0 left-top, 1 right-top, 2 right-bottom, 3 left-bottom,
        // matching _SetTarget's parameter order.
        var screenPos = camera.WorldToScreenPoint(mBorderVertexs[0].position);
        Vector2 viewPos0, viewPos1, viewPos2, viewPos3;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPos, camera, out viewPos0);
        screenPos = camera.WorldToScreenPoint(mBorderVertexs[1].position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPos, camera, out viewPos1);
        screenPos = camera.WorldToScreenPoint(mBorderVertexs[2].position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPos, camera, out viewPos2);
        screenPos = camera.WorldToScreenPoint(mBorderVertexs[3].position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPos, camera, out viewPos3);
        _SetTarget(viewPos0, viewPos1, viewPos2, viewPos3);
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // All-zero corners mean no target, so the base draws the plain rect.
        if (mLeftTop == Vector2.zero && mRightTop == Vector2.zero && mRightBottom == Vector2.zero && mLeftBottom == Vector2.zero)
        {
            base.OnPopulateMesh(vh);
            return;
        }
        vh.Clear();
        var vert = UIVertex.simpleVert;
        vert.color = color;
        var pivot = rectTransform.pivot;
        var rect = rectTransform.rect;
        // Outer edges come from the pivot, e.g. pivot 0.5 and width 1920 give left -960 and right
        // 960.
        float left = -pivot.x * rect.width;
        float bottom = -pivot.y * rect.height;
        float right = (1.0f - pivot.x) * rect.width;
        float top = (1.0f - pivot.y) * rect.height;
        vert.position = new Vector3(left, top);
        vh.AddVert(vert);
        vert.position = new Vector3(right, top);
        vh.AddVert(vert);
        vert.position = new Vector3(right, bottom);
        vh.AddVert(vert);
        vert.position = new Vector3(left, bottom);
        vh.AddVert(vert);

        vert.position = mLeftTop;
        vh.AddVert(vert);
        vert.position = mRightTop;
        vh.AddVert(vert);
        vert.position = mRightBottom;
        vh.AddVert(vert);
        vert.position =  mLeftBottom;
        vh.AddVert(vert);

        // Vertices 0-3 are the outer corners and 4-7 the hole corners in the same order. Each pair
        // of triangles fills one side band, e.g. 4,0,1 and 4,1,5 fill the top band, and the hole
        // stays uncovered.
        vh.AddTriangle(4, 0, 1);
        vh.AddTriangle(4, 1, 5);
        vh.AddTriangle(5, 1, 2);
        vh.AddTriangle(5, 2, 6);
        vh.AddTriangle(6, 2, 3);
        vh.AddTriangle(6, 3, 7);
        vh.AddTriangle(7, 3, 0);
        vh.AddTriangle(7, 0, 4);
    }

    protected override void Start()
    {
        base.Start();
        camera = SingletonMono<Game>.Instance.ui.camera;
    }

    protected override void Awake()
    {
        base.Awake();
        mCacheTrans = GetComponent<RectTransform>();
        mBorder = gameObject.transform.Find("Border").GetComponent<RectTransform>();
        for (int i = 0; i < mBorderVertexs.Length; i++)
        {
            mBorderVertexs[i] = mBorder.Find(i + "").GetComponent<RectTransform>();
        }
    }

    private Transform mCacheTrans;
    private RectTransform mBorder;
    /// <summary>
    /// Children of Border named "0" to "3", found in Awake.
    /// </summary>
    private RectTransform[] mBorderVertexs = new RectTransform[4];
    private Vector2 mLeftTop = Vector2.zero;
    private Vector2 mRightTop = Vector2.zero;
    private Vector2 mLeftBottom = Vector2.zero;
    private Vector2 mRightBottom = Vector2.zero;
    private Camera camera;

    private bool mCanRefresh = true;
}
