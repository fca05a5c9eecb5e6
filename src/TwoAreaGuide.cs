/*
 * Guides the two-area level. The second game area is lifted into PlayMaster's prior UI group and
 * its background is slowed while the guide image shows. Closing sets that background back to
 * normal and returns the area to its saved parent and index. InitData must run before StartGuid or
 * CloseBaseBoard, because both read gameAreas.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TwoAreaGuide : NoviceGuide {
	public Transform extraWordIconTrans;
	public Transform fakeExtraWordIconTrans;
	public GameObject imageContent; //引导图片

	Transform MovesWithCollectParent;
	int MovesWithCollectSibing;

	List<GameArea> gameAreas;

	public void InitData(List<GameArea> gas) {
		gameAreas = gas;
	}

	public void StartGuid() {
		// With one area or none, nothing is moved and only the image is shown.
		if (gameAreas.Count > 1) {
			GameArea area2 = gameAreas [1];
			// 存下原始parent
			MovesWithCollectParent = area2.transform.parent;
			MovesWithCollectSibing = area2.transform.GetSiblingIndex();
			// 把GameArea放到指定group
			PlayMaster.instance.JoinPriorUIGroup (area2.transform);
		}

		ShowBackGroundAnimation();
	}

	//引导点击按钮
	public void GetIt() {
		Sound.instance.PlayButton (Sound.Button.Default);
		// Requesting None closes this panel through UserGuid, which calls CloseBaseBoard here and
		// also releases the forbidden cover and the mask.
		PlayMaster.instance.userGuide.InitUserGuide (UserGuid.GuideType.None);
		PlayMaster.instance.classicGame.GroupGuideClicked = true;
	}

	public override void CloseBaseBoard() {
		base.CloseBaseBoard ();
		if (gameAreas.Count > 1) {
			GameArea area2 = gameAreas [1];
			area2.backgroundAni.SetTrigger ("normal");
		}
		if (gameAreas.Count > 1) {
			GameArea area2 = gameAreas [1];
			area2.transform.parent = MovesWithCollectParent;
			area2.transform.SetSiblingIndex (MovesWithCollectSibing);
		}

	}

	void ShowBackGroundAnimation() {
		if (gameAreas.Count > 1) {
			GameArea area2 = gameAreas [1];
			area2.backgroundAni.SetTrigger ("slow");
		}
		imageContent.SetActive (true);
	}

}
