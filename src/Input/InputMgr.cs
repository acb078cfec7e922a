/*
 * Builds an on-screen joystick in code and keeps it for other code to read. Init moves
 * ETCInput.instance under the canvas's parent, creates a transparent background with a thumb child
 * under the canvas, attaches an ETCJoystick to the background and makes it dynamic.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputMgr : MonoBehaviour {
    public ETCJoystick joystick { get; private set; }
    public void Init(Config config) {
        ETCInput.instance.transform.SetParent(config.canvas.transform.parent);
        joystick = CreateEJ(config);
        joystick.joystickType = ETCJoystick.JoystickType.Dynamic;
    }
    ETCJoystick CreateEJ(Config config) {
        #region 创建静态加载图片
        // Alpha 0 keeps both images invisible while they still have a sprite.
        var color = new Color(0, 0, 0, 0);
        // Texture2D.whiteTexture is 4 by 4, so this rect covers the whole texture, with the pivot
        // at its centre.
        var backImg = Sprite.Create(Texture2D.whiteTexture, new Rect(0, 0, 4, 4), Vector2.one * .5f);
        backImg.name = "white";
        #endregion
        #region 背景图
        GameObject back = new GameObject("joystrick");
        // Passing false keeps the new object's local values instead of its world position.
        back.transform.SetParent(config.canvas.transform, false);
        Image backImage = back.AddComponent<Image>();
        backImage.color = color;
        backImage.sprite = backImg;
        back.AddComponent<CanvasGroup>();
        #endregion
        #region 手柄
        GameObject thumb = new GameObject("thumb");
        thumb.transform.SetParent(back.transform, false);
        Image thumbImage = thumb.AddComponent<Image>();
        thumbImage.color = color;
        thumbImage.sprite = backImg;
        ETCJoystick ej = back.AddComponent<ETCJoystick>();
        // Adding the Image gave thumb a RectTransform, so this lookup finds one.
        ej.thumb = thumb.GetComponent<RectTransform>();
        #endregion
        return ej;
    }

    void InitEJ(ETCJoystick ej) {
        #region Event
        // Each event gets a fresh handler instance, leaving every event with no listeners.
        ej.onMoveStart = new ETCJoystick.OnMoveStartHandler();
        ej.onMove = new ETCJoystick.OnMoveHandler();
        ej.onMoveSpeed = new ETCJoystick.OnMoveSpeedHandler();
        ej.onMoveEnd = new ETCJoystick.OnMoveEndHandler();
        ej.onTouchStart = new ETCJoystick.OnTouchStartHandler();
        ej.onTouchUp = new ETCJoystick.OnTouchUpHandler();
        ej.OnDownUp = new ETCJoystick.OnDownUpHandler();
        ej.OnDownDown = new ETCJoystick.OnDownDownHandler();
        ej.OnDownLeft = new ETCJoystick.OnDownLeftHandler();
        ej.OnDownRight = new ETCJoystick.OnDownRightHandler();
        ej.OnPressUp = new ETCJoystick.OnDownUpHandler();
        ej.OnPressDown = new ETCJoystick.OnDownDownHandler();
        ej.OnPressLeft = new ETCJoystick.OnDownLeftHandler();
        ej.OnPressRight = new ETCJoystick.OnDownRightHandler();
        #endregion
    }

    /// <summary>
    /// canvas must be set, as Init and CreateEJ use its transform.
    /// </summary>
    public class Config {
        public Canvas canvas;
        public int size = 200;
    }
}
