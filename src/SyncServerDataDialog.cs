/*
 * Shows the server save and the local progress side by side so the player can choose one. Both
 * buttons replace this dialog with the same confirmation dialog, passing true for the server
 * progress and false for local as that dialog's Data.
 */
using UnityEngine;
using UnityEngine.UI;

public class SyncServerDataDialog : Dialog
{
    public Button UseFbButton;
    public Button UseLocalButton;

    public Text ServerTimeText;
    public Text LocalTimeText;

    public Text ServerLevelText;
    public Text LocalLevelText;

    protected override void Start()
    {
        base.Start();

        UseFbButton.onClick.AddListener(OnUseFbButton);
        UseLocalButton.onClick.AddListener(OnUseLocalButton);

        var serverData = AppFacade.Instance.GetDataManager().ServerSyncData;
        // The server side shows its stored last_time as a day/month/year date and its level
        // unchanged.
        ServerTimeText.text = Utils.GetDateTime(serverData.last_time).ToString("dd/MM/yyyy");
        ServerLevelText.text = serverData.level.ToString();

        // The local side shows today's UTC date, not a stored save time.
        LocalTimeText.text = System.DateTime.UtcNow.ToString("dd/MM/yyyy");
        // Shown as unlockAbsLevel + 1, e.g. 41 shows 42.
        LocalLevelText.text = (AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel + 1).ToString();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Removes the listeners added in Start.
        UseFbButton.onClick.RemoveListener(OnUseFbButton);
        UseLocalButton.onClick.RemoveListener(OnUseLocalButton);
    }

    public void OnUseFbButton()
    {
        UiManager.Instance.ShowDialog(DialogType.SyncServerTipsDialog, DialogShow.REPLACE_CURRENT, true);
    }

    public void OnUseLocalButton()
    {
        UiManager.Instance.ShowDialog(DialogType.SyncServerTipsDialog, DialogShow.REPLACE_CURRENT, false);
    }
}
