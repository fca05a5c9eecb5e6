/*
 * An input-blocking image with a counter: each Enable shows it, and it hides only when Disable
 * brings the counter to zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForbidenCtrlCover : MonoBehaviour {
	public Image selfImage;
	private int stackTime = 1;

	public void Enable(){
		selfImage.enabled = true;
		stackTime++;
	}

	public void Disable(){
		stackTime--;
		if (stackTime <= 0) {
			stackTime = 0;
			selfImage.enabled = false;
		}
	}

	public bool IsEnable(){
		return selfImage.enabled;
	}
}
