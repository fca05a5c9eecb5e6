/*
 * Keeps a text element in step with the currency balance: the value is set directly on start, then
 * counted up or down with a tween on each balance change until the object is destroyed, when it
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CurrencyBallance : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        UpdateBalance(false);
        AppFacade.Instance.GetDataManager().CurrencyData.OnBalanceChanged += OnBalanceChanged;
    }
    private void UpdateBalance(bool showAnim)
    {
        int newValue = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;

        if (showAnim)
        {
            Text text = gameObject.GetComponent<Text>();
            if (text != null)
            {

                // The text on screen is read back as the starting number, so it must hold a plain
                // integer or the parse throws.
                int oldBalance = int.Parse(text.text);

                // Tweens a local copy from the old value to the new one over 0.8 seconds and
                // rewrites the text on each update; for example, going from 100 to 150 counts
                // through the values in between.
                DOTween.To(() => { return oldBalance; }, (x => oldBalance = x), newValue, 0.8f).OnUpdate(() =>
                {
                    text.text = oldBalance.ToString();
                });
            }
        } else
        {
            PluginExtension.SetText(this.gameObject, newValue.ToString());
        }
        
    }

    private void OnBalanceChanged (int value)
    {
        UpdateBalance(true);
    }

    private void OnDestroy()
    {
        AppFacade.Instance.GetDataManager().CurrencyData.OnBalanceChanged -= OnBalanceChanged;
    }

}
