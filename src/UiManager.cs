/*
 * Keeps one UI controller that lasts across scenes. It creates dialogs from prefabs indexed by
 * DialogType and orders them in m_Dialogs, whose head is the dialog reshown when the current one
 * closes. ShowDialog places a dialog according to DialogShow, and CloseCurrentDialog closes it and
 * reshows the list head. A per-scene cache holds dialog types until ShowDialogFromCacheDictionary
 * is called for that scene. It also controls one message dialog and a loading indicator, and
 * Release, called on every scene load, drops the dialog references.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Purpose of UIManager is to have centralized control of the UI.
/// </summary>
public class UiManager : MonoBehaviour
{
    /// <summary>
    /// The only instance of UIManager in the scene.
    /// </summary>
    private static UiManager m_Instance;

    /// <summary>
    /// Reference to MessageDialog (notice dialog) in the scene.
    /// </summary>
    public MessageDialog MessageDialog;
    public GameObject LoadingObject;

    /// <summary>
    /// The current open dialog. Null if there is no open dialog.
    /// </summary>
    private Dialog m_CurrentDialog;

    /// <summary>
    /// Record current activing Dialogs
    /// </summary>
    private LinkedList<Dialog> m_Dialogs = new LinkedList<Dialog>();
    /// <summary>
    /// Prefabs indexed by the numeric value of DialogType; entries must follow the enum order.
    /// </summary>
    [HideInInspector]
    public GameObject[] BaseDialogs;
    /// <summary>
    /// Dialog types waiting per scene name; duplicates are allowed, and a list that becomes empty
    /// removes its key.
    /// </summary>
    private Dictionary<String, List<DialogType>> m_CacheDialogList = new Dictionary<String, List<DialogType>>();

    /// <summary>
    /// Gets the instance of UIManager.
    /// </summary>
    public static UiManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    private void Awake()
    {
        m_Instance = this;
        // The object survives scene loads, which is why the dialog references are cleared through
        // Release.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Show Dialog and control dialogs
    /// </summary>
    public Dialog ShowDialog(DialogType type, DialogShow option = DialogShow.REPLACE_CURRENT, object param = null)
    {
        BetaLog.Log.InfoFormat("ShowDialog({0})", type.ToString());
        // A type whose number is outside BaseDialogs throws here.
        var uiDialogAsset = BaseDialogs[(int)type];
        if (uiDialogAsset == null)
        {
            BetaLog.Log.Error("No dialog prefab exist");
            return null;
        }
        // A new instance is created on every call; an open dialog of the same type is not reused.
        var uiDialogGameObject = GameObject.Instantiate(uiDialogAsset);
        if (uiDialogGameObject == null)
        {
            BetaLog.Log.Error("Dialog gameobject Instantiate error");
            return null;
        }
        Dialog uiDialog = uiDialogGameObject.GetComponent<Dialog>();
        // When the prefab has no Dialog component, null is returned and the new object stays in
        // the scene.
        if (uiDialog != null)
        {
            // The parameter is applied before the dialog is placed or shown.
            uiDialog.SetParam(param);
            ShowDialog(uiDialog, option);
        }
        return uiDialog;
    }

    /// <summary>
    /// 显示Dialog并控制多个Dialog
    /// </summary>
    public void ShowDialog(Dialog uiDialog, DialogShow option = DialogShow.REPLACE_CURRENT)
    {
        if (uiDialog == null)
        {
            return;
        }
        if (m_CurrentDialog != null)
        {
            switch (option)
            {
                //替换当前显示的Dialog
                case DialogShow.REPLACE_CURRENT:
                    // The new dialog takes the current one's place in the list; if the current one
                    // is not in the list, the new one is not added.
                    ReplaceCurrentDialog(m_CurrentDialog, uiDialog);
                    // Close current dialog.
                    m_CurrentDialog.gameObject.SendMessage("Close");

                    m_CurrentDialog = uiDialog;
                    m_CurrentDialog.Show();
                    break;
                //加入队列等待显示
                case DialogShow.QUEUE:
                    // Appended hidden at the tail: with A current and list [A], queuing C gives
                    // [A, C], and closing A shows C.
                    uiDialog.Hide();
                    m_Dialogs.AddLast(uiDialog);
                    break;
                //显示在前一个Dialog之前
                case DialogShow.SHOW_PREVIOUS:
                    // Leaves the list untouched; CloseCurrentDialog uses this to reshow the list
                    // head, which is already in the list.
                    m_CurrentDialog = uiDialog;
                    m_CurrentDialog.Show();
                    break;
                //覆盖当前显示的Dialog
                case DialogShow.OVER_CURRENT:
                    // Pushed to the head while the previous dialog stays visible beneath it and
                    // remains in the list.
                    m_Dialogs.AddFirst(uiDialog);
                    m_CurrentDialog = uiDialog;
                    m_CurrentDialog.Show();
                    break;
                //隐藏当前显示的Dialog
                case DialogShow.STACK_CURRENT:
                    // Example: with A current and list [A], stacking B hides A and gives [B, A];
                    // closing B removes it and reshows A.
                    m_CurrentDialog.Hide();
                    m_Dialogs.AddFirst(uiDialog);
                    m_CurrentDialog = uiDialog;
                    m_CurrentDialog.Show();
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (option)
            {
                // With nothing open, every placing option shows the dialog at once and pushes it
                // to the head, so the first QUEUE call shows immediately.
                case DialogShow.REPLACE_CURRENT:
                case DialogShow.QUEUE:
                case DialogShow.OVER_CURRENT:
                case DialogShow.STACK_CURRENT:
                    m_CurrentDialog = uiDialog;
                    m_CurrentDialog.Show();
                    m_Dialogs.AddFirst(uiDialog);
                    break;
                case DialogShow.SHOW_PREVIOUS:
                    m_CurrentDialog = uiDialog;
                    m_CurrentDialog.Show();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Called from current dialog for closing itself.
    /// </summary>
    public void CloseCurrentDialog()
    {
        if (m_CurrentDialog != null)
        {
            // Remove current dialog from dialog list.
            RemoveDialogFromList(m_CurrentDialog);

            // Close current dialog.
            m_CurrentDialog.gameObject.SendMessage("Close");
            // Cleared before reshowing so ShowDialog takes its no-current branch, where
            // SHOW_PREVIOUS only makes the head current and shows it.
            m_CurrentDialog = null;

            // If there is any dialog in list, show the first one.
            if (m_Dialogs.Count > 0)
            {
                ShowDialog(m_Dialogs.First.Value, DialogShow.SHOW_PREVIOUS);
            }
        }
    }


    private void RemoveDialogFromList(Dialog dialog)
    {
        if (m_Dialogs.Contains(dialog))
        {
            m_Dialogs.Remove(dialog);
        }
    }

    /// <summary>
    /// 替换对话框栈中的Dialog
    /// </summary>
    private void ReplaceCurrentDialog(Dialog preDialog, Dialog postDialog)
    {
        // Find returns the first node holding preDialog; inserting after it and then removing it
        // keeps the new dialog at the same position.
        var curDialogNode = m_Dialogs.Find(preDialog);
        if (curDialogNode != null)
        {
            m_Dialogs.AddAfter(curDialogNode, postDialog);
            m_Dialogs.Remove(curDialogNode);
        }
    }

    /// <summary>
    /// Called from outside classes to set a callback function to current dialog so that it will call
    /// the callback function when it is going to be closed.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void SetCurrentDialogCloseCallback(Action<Dialog> callback)
    {
        if (m_CurrentDialog != null)
        {
            // Handlers accumulate: every call adds one more to the same dialog.
            m_CurrentDialog.onDialogClosed += callback;
        }
    }

    /// <summary>
    /// Shows the message box.
    /// </summary>
    /// <param name="message">Message.</param>
    public void ShowMessage(string message)
    {
        // The object is activated before ShowMessage is called on it.
        MessageDialog.gameObject.SetActive(true);
        MessageDialog.ShowMessage(message);
    }

    public void CloseMessage()
    {
        StartCoroutine(CloseMessageInTime());
    }

    private IEnumerator CloseMessageInTime(float time = 2.0f)
    {
        // Polls every 0.1 s for time seconds, 20 ticks by default, and deactivates the message
        // whenever it is active, so it hides at the first tick and stays hidden for the rest of
        // the window.
        for (int i = 0; i < time * 10; i++)
        {
            yield return new WaitForSeconds(0.1f);
            if (MessageDialog.gameObject.activeSelf)
            {
                MessageDialog.gameObject.SetActive(false);
            }
        }
    }

    public void StartLoading()
    {
        LoadingObject.SetActive(true);
        // Also hands StopLoading to TimersManager, so the indicator can be hidden without an
        // explicit StopLoading call.
        TimersManager.SetTimer(this, 5.0f, 1, StopLoading);
    }

    public void StopLoading()
    {
        LoadingObject.SetActive(false);
    }

    /// <summary>
    /// 缓存对话框
    /// </summary>
    public void AddDialogToCacheDictionary(String sceneName, DialogType dialogType)
    {
        if (m_CacheDialogList.ContainsKey(sceneName))
        {
            List<DialogType> dialogList = m_CacheDialogList[sceneName];
            // Duplicates are kept, so a type added twice is shown twice.
            dialogList.Add(dialogType);
            m_CacheDialogList[sceneName] = dialogList;
        }
        else
        {
            List<DialogType> dialogList = new List<DialogType>();
            dialogList.Add(dialogType);
            m_CacheDialogList.Add(sceneName, dialogList);
        }
    }

    /// <summary>
    /// 从对话框缓存中移出指定Dialog
    /// </summary>
    public void RemoveDialogFromCacheDictionary(String sceneName, DialogType dialogType)
    {
        if (m_CacheDialogList.ContainsKey(sceneName))
        {
            List<DialogType> dialogList = m_CacheDialogList[sceneName];
            if (dialogList.Contains(dialogType))
            {
                // Removes only the first matching entry.
                dialogList.Remove(dialogType);
            }
            if (dialogList.Count == 0)
            {
                m_CacheDialogList.Remove(sceneName);
            }
            else
            {
                m_CacheDialogList[sceneName] = dialogList;
            }
        }
    }

    /// <summary>
    /// 显示场景对应的Dialog 并清除对话框 保留前一个场景时显示的Dialog
    /// </summary>
    public void ShowDialogFromCacheDictionary(String sceneName)
    {
        if (m_CacheDialogList.ContainsKey(sceneName))
        {
            List<DialogType> dialogList = m_CacheDialogList[sceneName];
            for (int i = 0; i < dialogList.Count; i++)
            {
                // Queued in list order; with no dialog open, the first shows at once and the rest
                // follow it as each one closes.
                ShowDialog(dialogList[i], DialogShow.QUEUE);
            }
            // The entry is removed so these dialogs are shown only once.
            m_CacheDialogList.Remove(sceneName);
        }
    }

    public void Release()
    {
        // Drops references only; open dialogs are neither closed nor destroyed here.
        m_CurrentDialog = null;
        m_Dialogs.Clear();
    }
}
