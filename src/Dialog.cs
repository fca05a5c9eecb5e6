/*
 * Provides the base for popup dialogs plus DialogParams, a typed key-value bag for passing extras.
 * Dialog registers a high-priority back-press handler in Start and removes it in OnDestroy. Show
 * can play an animation that blocks back presses for half a second. Closing is a two-step
 * handshake: CloseDialog marks the dialog as closing and asks UiManager to close the current
 * dialog, and Close then plays the hide animation, fires onDialogClosed and destroys the object.
 * isShowing, isAnimPlaying and isClosing carry the state these steps share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Keeps one lazily created dictionary per value type, so one key can hold a string and an int
/// independently. Put methods return this for chaining and throw on a key already stored for that
/// type; get methods return the given default when the key or the whole dictionary is missing.
/// </summary>
public class DialogParams
{
    Dictionary<string, object> externObject;
    Dictionary<string, string> externString;
    Dictionary<string, int> externInt;
    Dictionary<string, float> externFloat;
    Dictionary<string, bool> externBool;

    public DialogParams putExtraString(string key, string value)
    {
        if (externString == null) externString = new Dictionary<string, string>();
        externString.Add(key, value);

        return this;
    }

    public DialogParams putExtraObject(string key, object value)
    {
        if (externObject == null) externObject = new Dictionary<string, object>();
        externObject.Add(key, value);

        return this;
    }

    public DialogParams putExtraFloat(string key, float value)
    {
        if (externFloat == null) externFloat = new Dictionary<string, float>();
        externFloat.Add(key, value);

        return this;
    }

    public DialogParams putExtraInt(string key, int value)
    {
        if (externInt == null) externInt = new Dictionary<string, int>();
        externInt.Add(key, value);

        return this;
    }

    public DialogParams putExtraBool(string key, bool value)
    {
        if (externBool == null) externBool = new Dictionary<string, bool>();
        externBool.Add(key, value);

        return this;
    }

    public string getExtraString(string key, string defValue = null)
    {
        if (externString == null || !externString.ContainsKey(key)) return defValue;
        return externString[key];
    }

    public int getExtraInt(string key, int defValue = 0)
    {
        if (externInt == null || !externInt.ContainsKey(key)) return defValue;
        return externInt[key];
    }

    public bool getExtraBool(string key, bool defValue = false)
    {
        if (externBool == null || !externBool.ContainsKey(key)) return defValue;
        return externBool[key];
    }


    public float getExtraFloat(string key, float defValue = 0)
    {
        if (externFloat == null || !externFloat.ContainsKey(key)) return defValue;
        return externFloat[key];
    }

    public object getExtraObject(string key, object defValue = null)
    {
        if (externObject == null || !externObject.ContainsKey(key)) return defValue;
        return externObject[key];
    }
}


public class Dialog : MonoBehaviour
{
    [Header("Dialog基类数据")]
    public Animator anim;
    public AnimationClip hidingAnimation;
    public Action<Dialog> onDialogOpened;               // 界面打开回调
    public Action<Dialog> onDialogClosed;               // 界面关闭回调

    private bool isShowing;                             // 界面是否正在显示
    private bool isAnimPlaying;                         // 动画播放中
    private bool isClosing;                             // 关闭已经过CloseDialog
    private AnimatorStateInfo info;                     // 当前动画

    public bool canClose = true;                        // 预防有些界面会BUG部分点击事件没有被拦截

    protected object Data { get; set; }                     // 界面传递数据

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        // A Canvas must be on this object; the main camera is assigned only when one exists.
        if (Camera.main)
        {
            GetComponent<Canvas>().worldCamera = Camera.main;
        }
        // On tablets the scaler matches height fully (value 1) instead of width.
        if (Utils.IsPad())
        {
            CanvasScaler scaler = GetComponent<CanvasScaler>();
            if (scaler)
            {
                scaler.matchWidthOrHeight = 1;
            }
        }

        AppFacade.Instance.GetKeyEventManager().AddBackPressListener(KeyEventManager.Priority.high, onBackPressed);
    }

    protected virtual void OnDestroy() {
        AppFacade.Instance.GetKeyEventManager().RemoveBackPressListener(KeyEventManager.Priority.high, onBackPressed);
    }

    private bool onBackPressed()
    {
        // Returning true consumes the press, so it is swallowed while the show animation runs or
        // the dialog is visible; with canClose false, the press is consumed without closing.
        if (isAnimPlaying) return true;     // 过场动画不允许
        if (isShowing)
        {
            if (canClose)
            {
                CloseByBackPress();
            }
            return true;
        }
        return false;
    }

    public void SetParam(object param)
    {
        Data = param;
    }

    protected virtual void Update()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        isShowing = true;

        // isAnimPlaying is cleared by a fixed 0.5-second timer, not by the end of the animation.
        if (anim != null)
        {
            isAnimPlaying = true;
            anim.SetTrigger("show");

            Timer.Schedule(this, 0.5f, () =>
            {
                // 过场动画播放完成
                isAnimPlaying = false;
            });
        }

        if (onDialogOpened != null)
            onDialogOpened(this);
    }
    /// <summary>
    ///仅内部实现 
    /// UiManager reaches it by SendMessage; a close that did not come through CloseDialog runs the
    /// (overridden) CloseDialog first, whose base call comes back here.
    /// </summary>
    private void Close()
    {
        // A repeated call after closing has started returns here, because isShowing is already
        // false.
        if (!isShowing)
            return;
        if (!isClosing)
        {
            isClosing = true;
            CloseDialog();
            return;
        }

        isShowing = false;

        if (anim != null && hidingAnimation != null)
        {
            anim.SetTrigger("hide");
            // The object is destroyed after the hide clip's length; without an animator or a clip,
            // it is destroyed at once.
            Timer.Schedule(this, hidingAnimation.length, DoClose);
        }
        else
        {
            DoClose();
        }

        // onDialogClosed fires immediately, which is before the delayed destroy when a hide
        // animation plays.
        if (onDialogClosed != null)
            onDialogClosed(this);
        Sound.instance.Play(Sound.Others.Close);
    }
    /// <summary>
    /// Every close runs it once: the first call asks UiManager to close the current dialog, a call
    /// made while closing (from Close, or a repeated one) closes this dialog directly.
    /// </summary>
    public virtual void CloseDialog()
    {
        if (isClosing)
        {
            Close();
            return;
        }
        isClosing = true;
        UiManager.Instance.CloseCurrentDialog();
    }
    protected virtual void CloseByBackPress()
    {
        CloseDialog();
    }
    protected void DoClose()
    {
        if (anim != null)
            anim.transform.localScale = Vector3.one;
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
    /// <summary>
    /// Hides without closing: isClosing is left alone and the object is not destroyed, so a later
    /// Show can reuse it.
    /// </summary>
    public virtual void Hide()
    {
        gameObject.SetActive(false);
        isShowing = false;
    }

    /// <summary>
    /// 是否处于闲置状态
    /// </summary>
    /// <returns></returns>
    public bool IsIdle()
    {
        // Only layer 0 is checked; a dialog without an animator always counts as idle.
        if (anim != null)
        {
            info = anim.GetCurrentAnimatorStateInfo(0);
            return info.IsName("Idle");
        }
        return true;
    }
}
