/*
 * Dialog closed by its got-it button, which also loads the Home scene when the dialog was opened
 * with data.
 */
using UnityEngine;

public class CommingSoonDialog : Dialog
{
    public void ClickGotIt()
    {
        CloseDialog();
        if (Data != null)
        {
            AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Home", UnityEngine.SceneManagement.LoadSceneMode.Single);
        }
    }
}
