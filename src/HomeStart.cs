/*
 * Starts the home screen: after Dalay seconds it dispatches the home_load binding, and while it
 * exists it answers the back button at lower priority by opening the quit dialog in place of the
 * current one.
 */
using UnityEngine;

public class HomeStart : MonoBehaviour
{
    public float Dalay = 1.0f;

    private void Start()
    {
        Timer.Schedule(this, Dalay, () => { CommandBinder.DispatchBinding("home_load"); });

        AppFacade.Instance.GetKeyEventManager().AddBackPressListener(KeyEventManager.Priority.lower, onBackPressed);
    }

    private void OnDestroy()
    {
        // Removed with the same priority it was added with, pairing the registration in Start.
        AppFacade.Instance.GetKeyEventManager().RemoveBackPressListener(KeyEventManager.Priority.lower, onBackPressed);
    }

    bool onBackPressed()
    {
        UiManager.Instance.ShowDialog(DialogType.QuitDialog, DialogShow.REPLACE_CURRENT);
        return true;
    }
}
