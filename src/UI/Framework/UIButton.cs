/*
 * Button subclass that gives each button one click handler and reports every click globally. Init
 * must run first; it stores the UI root, the default style and a global onBtnClick hook. AddClick
 * stores the callback, an optional caller and a style, and builds one Event whose owner is found
 * by walking up toward the root. On each click, OnAddClick emits that Event to listeners added
 * with On or Listen, then runs the button's own callback, then passes the button and style to
 * onBtnClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIButton : Button
{
    private const string EVENT = "ON_CLICK";
    
    /// <summary>
    /// Shared by all buttons; every button's clicks are emitted under the single EVENT name.
    /// </summary>
    public static EventCenter<Event> ec = new EventCenter<Event>();

    private static Action<UIButton, int> onBtnClick;
    private static Transform UIRoot;
    private static int defaultStyle;

    /// <summary>
    /// Static scratch stack for GetUIOwner, shared by all buttons and cleared at the start of each
    /// lookup.
    /// </summary>
    private static Stack<Transform> stack = new Stack<Transform>();


    private UnityEngine.Events.UnityAction _callback;
    private Event _e;
    private int _style;


    public class Event
    {
        public UIButton btn;
        public object caller;
        public GameObject uiOwner;
    }


    public static void On(Action<Event> cb)
    {
        ec.On(EVENT, cb);
    }


    public static void Off(Action<Event> cb)
    {
        ec.Off(EVENT, cb);
    }


    public static void Listen(bool isOn, Action<Event> cb)
    {
        ec.Listen(isOn, EVENT, cb);
    }


    /// <summary>
    /// UIRoot: UI根目录
    /// </summary>
    public static void Init(Transform UIRoot, int defaultStyle, Action<UIButton, int> onBtnClick)
    {
        UIButton.UIRoot = UIRoot;
        UIButton.onBtnClick = onBtnClick;
        UIButton.defaultStyle = defaultStyle;
    }

    public void AddClick(UnityEngine.Events.UnityAction callback)
    {
        AddClick(callback, null, defaultStyle);
    }

    public void AddClick(UnityEngine.Events.UnityAction callback, int style)
    {
        AddClick(callback, null, style);
    }

    public void AddClick(UnityEngine.Events.UnityAction callback, object caller)
    {
        AddClick(callback, caller, defaultStyle);
    }
    public void AddClick(UnityEngine.Events.UnityAction callback, int style, object caller)
    {
        AddClick(callback, caller, style);
    }
    public void AddClick(UnityEngine.Events.UnityAction callback, object caller, int style)
    {
        // Only the first AddClick takes effect; later calls log a warning and are ignored until
        // RemoveClick clears the callback.
        if (_callback != null)
        {
            Debug.LogWarning("[UIButton] not support AddClick over once now.");
            return;
        }

        // The owner is resolved once here, so moving the button under another panel later keeps
        // the old owner.
        _e = new Event
        {
            btn = this,
            caller = caller,
            uiOwner = GetUIOwner()
        };
        _style = style;
        _callback = callback;
        onClick.AddListener(OnAddClick);
    }


    public void RemoveClick()
    {
        _callback = null;
        onClick.RemoveAllListeners();
    }


    /// <summary>
    /// Ignores its argument and removes every listener, the same as RemoveClick().
    /// </summary>
    public void RemoveClick(UnityEngine.Events.UnityAction callback)
    {
        _callback = null;
        onClick.RemoveAllListeners();
    }


    private GameObject GetUIOwner()
    {
        // Before Init, or after the root is destroyed, there is no owner.
        if (!UIRoot)
        {
            return null;
        }

        var root = transform;
        stack.Clear();
        // Climbs toward UIRoot and pushes each ancestor below it; reaching the scene top without
        // finding the root gives no owner.
        while (true)
        {
            root = root.parent;
            if (!root)
            {
                return null;
            }
            if (root == UIRoot)
            {
                break;
            }
            stack.Push(root);
        }
        // Fewer than two ancestors below the root means the button is too shallow to have an
        // owner.
        if (stack.Count < 2)
        {
            return null;
        }
        // For UIRoot/Layer/Panel/Btn, the stack holds Panel with Layer on top; Layer is popped and
        // discarded, and Panel is returned.
        stack.Pop();
        return stack.Pop().gameObject;
    }


    //外部不应调用该函数
    private void OnAddClick()
    {
        ec.Emit(EVENT, _e);
        _callback?.Invoke();
        // Called without a null check, so Init must have run before any click.
        onBtnClick(this, _style);
    }


    /// <summary>
    /// Runs the same three click steps from code, bypassing the Button's onClick.
    /// </summary>
    public void EnumTouch()
    {
        OnAddClick();
    }
}
