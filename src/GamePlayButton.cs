/*
 * Play button that plays a click sound and the main music, then shows the coming-soon dialog when
 * all levels are finished and otherwise loads the Main scene; in both cases it reports the click.
 */
using UnityEngine;
public class GamePlayButton : BaseButton
{
    protected override void OnClick()
    {
        base.OnClick();

        Sound.instance.Play(Sound.Others.SoundButton, 1.0f);
		Music.instance.Play(Music.Type.Main_0);

        if (AppFacade.Instance.GetDataManager().LevelData.FinishAllLevels())
        {
            UiManager.Instance.ShowDialog(DialogType.CommingSoonDialog, DialogShow.STACK_CURRENT, null);
        }
        else
        {
            AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Main", UnityEngine.SceneManagement.LoadSceneMode.Single);
        }

        //Report
        ReportDataManager.PlayClickPlayButton();
    }
}
