/*
 * A combo popup image: SetData sets its sprite, and Show activates it and hides it again after one
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Combo : MonoBehaviour
{
    public Image selfImage;
    public Animator selfAni;

    private ComboManager comboManager;
    public void Init(ComboManager comboManager)
    {
        this.comboManager = comboManager;
    }

    public void SetData(Sprite sprite)
    {
        selfImage.sprite = sprite;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        StartCoroutine(DelayDestroy());
    }

    /// <summary>
    /// The object is deactivated, not destroyed, so Show can use it again.
    /// </summary>
    IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }

}
