/*
 * Toast message: each call cancels the previous message's pending fade, fades the new one in over
 * 0.2 s, keeps it for 2 s, fades it out over 1 s and then deactivates the object.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : MonoBehaviour {
    public Image BgImage;
    public Text MsgText;
    public CanvasGroup CanvasGroup;

    private Coroutine m_CurCoroutine;
    private Tweener m_CuTweener;

    public void ShowMessage(string message)
    {
        if (m_CurCoroutine != null)
        {
            StopCoroutine(m_CurCoroutine);
        }
        if (m_CuTweener!= null)
        {
            m_CuTweener.Kill();
        }
        CanvasGroup.alpha = 0f;
        MsgText.text = message;
        // The background width follows the text plus 30, so a text 200 wide gives a 230 by 90 box.
        BgImage.GetComponent<RectTransform>().sizeDelta = new Vector2(MsgText.preferredWidth + 30, 90);
        CanvasGroup.DOFade(1, 0.2f);
        m_CurCoroutine = StartCoroutine(FadeOutUi());
    }

    private IEnumerator FadeOutUi()
    {
        yield return new WaitForSeconds(2f);
        m_CuTweener = CanvasGroup.DOFade(0, 1f).OnComplete(OnFadeOut);
    }
    private void OnFadeOut()
    {
        gameObject.SetActive(false);
    }
}
