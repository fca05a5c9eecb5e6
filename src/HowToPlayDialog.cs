/*
 * Adds nothing to the base Dialog lifecycle; both overrides only call the base.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayDialog : Dialog {

    protected override void Start()
    {
        base.Start();
       
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
