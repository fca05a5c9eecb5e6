/*
 * Hooks the Button on the same object, if there is one, so each click plays the chosen sound
 * effect at full volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {
    public Sound.Others type;
    void Start()
    {
        var button = GetComponent<Button>();
        if (button)
        {
            button.onClick.AddListener(Click);
        }
    }

    public void Click()
    {
        Sound.instance.Play(type, 1.0f);
    }
}
