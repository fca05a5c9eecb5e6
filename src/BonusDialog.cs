/*
 * Dialog that shows bonus progress as a current/max fraction in text and as the fill amount of a
 * progress bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusDialog : Dialog
{
	[SerializeField]
	private Image progressBar;
	[SerializeField]
	private Text precenText;
    protected override void Start()
    {
        base.Start();
		
		precenText.text = string.Format ("{0}/{1}", AppFacade.Instance.GetDataManager().bonusData.Bonusprogress_currentNum, AppFacade.Instance.GetDataManager().bonusData.Progress_MaxNum);
		// Both values are cast to float so the division keeps its fraction; for example, 3 of 10
		// gives a fill of 0.3.
		progressBar.fillAmount = (float) AppFacade.Instance.GetDataManager ().bonusData.Bonusprogress_currentNum / (float)AppFacade.Instance.GetDataManager().bonusData.Progress_MaxNum;
    }
}
