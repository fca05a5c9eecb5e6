/*
 * Drives a paged how-to-play panel. It tracks the current page index, colours one indicator image
 * per page and enables the previous and next buttons to match. Page changes arrive from the
 * PageView through its OnPageChanged callback, or from NextPage and PreviousPage, which update the
 * indicators at once and then ask the PageView to animate. Start builds the indicator list from
 * the content's direct children that carry an Image, so the number of pages is taken as that
 * list's length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayNavigation : MonoBehaviour
{
    public int index;
    [SerializeField]
    private Transform content;
    [SerializeField]
    private Button[] buttons;
    public Image[] images;
    [SerializeField]
    private PageView pageView;
    private Color disableColor;
    private Color enableColor;
    private float aniDuration = 0.3f;
    private List<Image> ImageNavigation = new List<Image>();
    private Color buttonEnableColor = new Color(0.6431373f, 0.42352942f, 0.8392157f, 1);
    private Color buttonDisableColor = new Color(0.6392157f, 0.6392157f, 0.6392157f, 0.5019608f);

    private void Start()
    {
        disableColor = new Color(0.74509805f, 0.6862745f, 0.84705883f, 1);
        enableColor = new Color(0.3647059f, 0.19607843f, 0.654902f, 1);
        // Registered here and cleared in OnDestroy, so the PageView stops calling into this object
        // once it is destroyed.
        this.pageView.OnPageChanged = new System.Action<int>(this.pageChanged);
        for (var i = 0; i < content.transform.childCount; i++)
        {
            
            var root = content.transform.GetChild(i).GetComponent<Image>();
            
            if (root)
            {
                ImageNavigation.Add(root);
            }
        }
        

    }

    void pageChanged(int index){
        this.index = index;
        SetImageIndexOn(index);
    }

    IEnumerator InitSelf()
    {
        yield return new WaitForSeconds(0.01f);
        pageView.gameObject.SetActive(true);
        this.pageView.pageTo(0);
    }
    void SetImageIndexOn(int index)
    {
        for (int i = 0; i < ImageNavigation.Count; i++)
        {
            ImageNavigation[i].color = disableColor;
        }
        // An index at or past the indicator count leaves every indicator dimmed and the buttons
        // unchanged.
        if (ImageNavigation.Count > index)
        {
            ImageNavigation[index].color = enableColor;
            if (index == 0)
            {
                SetButtonsStates(false, true);
            }
            else if (index == ImageNavigation.Count - 1)
            {
                SetButtonsStates(true, false);
            }
            else
            {
                SetButtonsStates(true, true);            
            }
        }
    }

    /// <summary>
    /// buttons[0] acts as the previous button and buttons[1] as the next button, so the array needs
    /// at least two entries.
    /// </summary>
    void SetButtonsStates(bool leftOn, bool rightOn)
    {
        buttons[0].interactable = leftOn;
        buttons[1].interactable = rightOn;
        if (rightOn)
        {
            buttons[1].image.color = buttonEnableColor; 
        }
        else
        {
            buttons[1].image.color = buttonDisableColor;            
        }

        if (leftOn)
        {
            buttons[0].image.color = buttonEnableColor; 
        }
        else
        {
            buttons[0].image.color = buttonDisableColor;           
            
        }
    }
    public void onClick(){
        this.pageView.pageTo(0);
    }
    void OnDestroy(){
        this.pageView.OnPageChanged = null;
    }

    public void NextPage()
    {
        // Clamped to the last page. For example, with 4 indicators and index 3, i stays 3 and the
        // view animates to the same page again.
        int i = this.index + 1;
        if (i > ImageNavigation.Count - 1)
        {
            i = ImageNavigation.Count - 1;
        }
        this.pageChanged(i);
        this.pageView.PageToAnimation(i, aniDuration);
    }

    public void PreviousPage()
    {
        int i = this.index - 1;
        if (i < 0)
        {
            i = 0;
        }
        this.pageChanged(i);
        this.pageView.PageToAnimation(i, aniDuration);
    }
    
}
