/*
 * Button that prompts for a Facebook login and reports where it was clicked. It hides itself if a
 * user is already logged in at start, or when the login success event arrives later.
 */
using UnityEngine.UI;
public class FbLoginButton : BaseButton
{
    public Text RewardCoins;
    public string position;
    void Start()
    {
        if (FacebookManager.FbIsLoggedIn)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // The reward shown is a fixed 500 coins, written as x500.
            RewardCoins.text = "x" + 500.ToString();
        }

        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.FaceBookLoginedSuccessful, OnLoginSuccessful);
    }

    void OnLoginSuccessful()
    {
        gameObject.SetActive(false);
    }
    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.FaceBookLoginedSuccessful, OnLoginSuccessful);
    }
    protected override void OnClick()
    {
        base.OnClick();
        FacebookManager.PromptForLogin(null);
        ReportDataManager.FB_button_click(position);
    }
}
