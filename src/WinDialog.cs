/*
 * Wires both contents back to this dialog, shows the win content with the gift content hidden, and
 * later swaps to the gift content through a delayed coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class WinDialog : MonoBehaviour
{
    public LevelWinContent winContent;
    public LevelRewardGiftContent giftContent;

    void Start()
    {
    }

    void OnDestroy()
    {
    }

    public void Show()
    {
        winContent.WinDialog = this;
        giftContent.WinDialog = this;
        // Hiding the gift first keeps an earlier reward panel from staying visible when the dialog
        // reopens.
        giftContent.Hide();
        gameObject.SetActive(true);
        winContent.Show();
        UiManager.Instance.CloseMessage();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowGiftContent(LevelRewardData rewardData)
    {
        // The coroutine runs on this GameObject, so calling Hide before it finishes stops the
        // delayed close.
        StartCoroutine(showGift(rewardData));
    }

    IEnumerator showGift(LevelRewardData rewardData)
    {
        // The win content closes only when Show returns true; otherwise the coroutine ends at
        // once.
        if (giftContent.Show(rewardData))
        {
            yield return new WaitForSeconds(0.9f);
            winContent.Close();
        }
    }
}
