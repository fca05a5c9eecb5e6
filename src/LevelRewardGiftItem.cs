/*
 * Init picks Show or Hide from the count, and Show activates the object before SetCount writes the
 * label.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class LevelRewardGiftItem : MonoBehaviour {
    public Text countText;
    public Image giftImage;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void SetCount(int count) {
        // With no countText assigned, the label is left unchanged and no error occurs.
        if (countText != null) {
            countText.text = "x" + count;
        }
    }

    public void Show(int count) {
        gameObject.SetActive(true);
        SetCount(count);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Init(int count) {
        // A count of 0 or -3 hides the item, while 2 shows it labelled x2.
        if (count > 0) {
            Show(count);
        } else {
            Hide();
        }
    }
}
