/*
 * Purchase success popup. Start formats Gift_Earned_Des with Data cast to int, skipping this when
 * no text is assigned. Claim hides the button, closes and raises PiggyBankFinish.
 */
using EventUtil;
using UnityEngine;
using UnityEngine.UI;

public class ShopAccountSuccessDialog : Dialog
{
	public Text TextDescription;
	public GameObject ButtonClaim;

    protected override void Start()
    {

		base.Start();
		if (TextDescription == null)
		{
			return;
		}
		//coinNum set to textfield
		TextDescription.text = string.Format(Language.Get("Gift_Earned_Des"), (int)Data);

	}

	public void Claim()
	{
		ButtonClaim.SetActive(false);
		CloseDialog();
		EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
	}

      
}
