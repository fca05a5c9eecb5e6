/*
 * Base for clickable UI elements: every pointer click plays the default button sound, and
 * subclasses add their own behaviour by overriding OnClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseButton : MonoBehaviour, IPointerClickHandler {

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }
    protected virtual void OnClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
    }

}
