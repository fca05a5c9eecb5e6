/*
 * Base for the hint buttons. A subclass's GetHintName selects which ClassicGame unlock check and
 * unlock level apply to the locked label. ChangeLockStatus switches the animator state and the
 * button's interactivity together.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintBase : MonoBehaviour {
	public Animator ani;
	public Text unlockLevel;

    /// <summary>
    /// Stays false until a subclass sets it; FingerHint sets it when its hint animation starts.
    /// </summary>
    protected bool hintFinishedGreatOrEqualOnce;

    public virtual string GetHintName() {
        return "NoName";
    }

	public void InitUserGuideUI(){
		if (GetHintName().Equals ("hint1")) {
			if (!PlayMaster.instance.classicGame.Hint1UnLocked ()) {
				SetUnlockLevelText ();
			}
		}
		if (GetHintName().Equals ("hint2")) {
			if (!PlayMaster.instance.classicGame.Hint2Unlocked ()) {
				SetUnlockLevelText ();
			}
		}
		if (GetHintName().Equals ("hint3")) {
			if (!PlayMaster.instance.classicGame.Hint3Unlocked ()) {
				SetUnlockLevelText ();
			}
		}
		if (GetHintName().Equals ("hint4")) {
			if (!PlayMaster.instance.classicGame.Hint4Unlocked ()) {
				SetUnlockLevelText ();
			}
		}
	}

	void SetUnlockLevelText(){
		// The level shown is one above GetHintUnlocklevel; for example, 4 displays "5
		// Level\nUnlock".
		unlockLevel.text = string.Format ("{0} Level\nUnlock", PlayMaster.instance.classicGame.GetHintUnlocklevel(GetHintName()) + 1);
	}

	public virtual void ChangeLockStatus(bool unlockedArg){
		if (unlockedArg) {
			ani.SetTrigger("normal");
			GetComponent<Button> ().interactable = true;
		}
		else {
			ani.SetTrigger("lock");
			GetComponent<Button> ().interactable = false;
		}

	}

	public virtual void FinishOnceHint(){
		PlayMaster.instance.userGuide.StopUserGuideMode ();
	}
}
