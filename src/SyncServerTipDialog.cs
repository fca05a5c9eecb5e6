/*
 * Confirms the progress choice made in the comparison dialog, which passes a bool as Data: true
 * means use the server progress, false keeps local. OK either rebuilds the level state from the
 * server level or sends the keep-local request, then closes. Cancel returns to the comparison
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SyncServerTipDialog : Dialog
{
    public Button OkButton;
    public Button CancelButton;

    public Text TitleText;
    public Text ButtonText;

    private bool m_IsUseFbProgress = false;

    protected override void Start()
    {
        base.Start();

        OkButton.onClick.AddListener(OnOk);
        CancelButton.onClick.AddListener(OnCancle);

        // Data must be a bool; a null or any other type makes the cast throw.
        m_IsUseFbProgress = (bool)Data;
        if (m_IsUseFbProgress)
        {
            TitleText.text = Language.Get("ProgressSync_UseFB");
            ButtonText.text = Language.Get("ProgressSync_UseFB_Btn");
        }
        else
        {
            TitleText.text = Language.Get("ProgressSync_UseLocal");
            ButtonText.text = Language.Get("ProgressSync_UseLocal_Btn");
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        OkButton.onClick.RemoveListener(OnOk);
        CancelButton.onClick.RemoveListener(OnCancle);
    }

	public void OnOk()
    {
        if (m_IsUseFbProgress)
        {
            var serverData = AppFacade.Instance.GetDataManager().ServerSyncData;
            // Local level save data is cleared first, and then the unlock level is recomputed from
            // the server's level.
            AppFacade.Instance.GetDataManager().LevelData.ClearLevelSaveData();
            AppFacade.Instance.GetDataManager().LevelData.CalculateAccordUnlockAbsLevel(serverData.level);
            // Only in the Main scene is Home loaded, and in Single mode it replaces every open
            // scene; in other scenes nothing is reloaded.
            if( UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main")
            {
                AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Home", UnityEngine.SceneManagement.LoadSceneMode.Single);
            }
        }
        else
        {
            Request.OpUseLocalLevel();
        }

        CloseDialog();
    }

    public void OnCancle()
    {
        // Reopens the comparison dialog in place of this one, so the player can choose again.
        UiManager.Instance.ShowDialog(DialogType.SyncServerProgressDialog, DialogShow.REPLACE_CURRENT);
    }
}
