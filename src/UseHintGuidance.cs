/*
 * Runs the normal hint skill guide. StartGuid saves the icon's parent and sibling index, gives the
 * icon to PlayMaster's prior UI group and plays the unlock trigger. After the clip, the hand
 * points at the icon and normalHint gets ChangeLockStatus(true) and SetOnceFree. CloseBaseBoard
 * hides the panel and the hand and restores the icon.
 */
using UnityEngine;
using System.Collections;

public class UseHintGuidance : NoviceGuide {
	public Transform extraWordIconTrans;
	public Transform fakeExtraWordIconTrans;
	public Transform imageContent;

	public Animator ani;
	public AnimationClip animationClip;

	Transform MovesWithCollectParent;
	int MovesWithCollectSibing;

	public void StartGuid() {
		// 存下原始parent
		MovesWithCollectParent = extraWordIconTrans.parent;
		MovesWithCollectSibing = extraWordIconTrans.GetSiblingIndex();
		// 把hint放到指定group
		PlayMaster.instance.JoinPriorUIGroup (extraWordIconTrans);
		StartCoroutine(ShowAnim());
	}

	IEnumerator ShowAnim() {
		ani.enabled = true;
		ani.SetTrigger("unlock");
		// The hand and the skill change wait for the whole unlock clip.
		yield return new WaitForSeconds(animationClip.length);
		PlayMaster.instance.userGuide.ShowHideHand (extraWordIconTrans);
		PlayMaster.instance.classicGame.skillManager.normalHint.ChangeLockStatus (true);
		PlayMaster.instance.classicGame.skillManager.normalHint.SetOnceFree ();
	}

	public override void CloseBaseBoard() {
		base.CloseBaseBoard ();
		PlayMaster.instance.userGuide.ShowHideHand (null);
		if (extraWordIconTrans != null) {
			extraWordIconTrans.SetParent (MovesWithCollectParent);
			extraWordIconTrans.SetSiblingIndex (MovesWithCollectSibing);
		}
	}
}
