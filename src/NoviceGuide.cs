/*
 * Base class for the guide panels. Closing plays the board's close trigger and deactivates the
 * object once the hiding clip has ended; a pause flag is exposed for subclasses.
 */
using UnityEngine;

public class NoviceGuide : MonoBehaviour {
	public Animator BaseBoardAni;
	public AnimationClip hidingAnimation;

	bool isPausing = false;
	public bool IsPausing{
		get{ return isPausing; }
	}
	public virtual void CloseBaseBoard() {
		BaseBoardAni.SetTrigger("close");
		Timer.Schedule (this, hidingAnimation.length, delegate() {
			gameObject.SetActive(false);
		});
	}

	public virtual void PauseGuide(){
		isPausing = true;
	}

	public virtual void ContinueGuide(){
		isPausing = false;
	}
}
