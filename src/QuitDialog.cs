/*
 * Quit confirmation; OnQuit exits the application and OnCancel only closes the dialog.
 */
using UnityEngine;

public class QuitDialog : Dialog
{
    public void OnQuit()
    {
        Application.Quit();
    }

    public void OnCancel()
    {
        CloseDialog();
    }
}
