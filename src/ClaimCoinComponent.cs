/*
 * Spawns a coin particle effect at a start point, sends it toward the coin counter's image and
 * plays a collect sound. The two public coroutines differ only in how long they wait afterwards,
 * 0.5 seconds or 3 seconds, so a caller that yields on one resumes after that delay. Each one
 * looks up the counter in the scene every time it is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClaimCoinComponent : MonoBehaviour {
    public GameObject CoinCollect;
    
    public IEnumerator PlayCoinAnimation( Transform coinsStartTrans)
    {

		// The target is the coin image of the CoinEntrance found in the scene, so one must exist
		// when this runs.
		CoinEntrance coinEntrance = GameObject.FindObjectOfType<CoinEntrance>();
        Transform rubyBalance = coinEntrance.coinImage;
        yield return PlayCoinAnimationNew(coinsStartTrans,rubyBalance);


    }
	private IEnumerator PlayCoinAnimationNew(Transform coinsStartTrans, Transform rubyBalance)
	{
		// The CoinCollect prefab must carry a ParticleTarget component; its target and position
		// are set on the copy before it is activated, so the effect starts in the right place.
		GameObject gameObj = GameObject.Instantiate(CoinCollect);
		gameObj.GetComponent<ParticleTarget>().targetTransform = rubyBalance;
		gameObj.transform.position = coinsStartTrans.position;
		gameObj.SetActive(true);
		Sound.instance.Play(Sound.Others.CoinCollect, 1.0f);
        yield return new WaitForSeconds(0.5f);
    }

    public IEnumerator LevelWinPlayCoinAnimation(Transform coinsStartTrans)
    {
        CoinEntrance coinEntrance = GameObject.FindObjectOfType<CoinEntrance>();
        Transform rubyBalance = coinEntrance.coinImage;
        yield return LevelWinPlayCoinAnimationNew(coinsStartTrans, rubyBalance);
    }
    private IEnumerator LevelWinPlayCoinAnimationNew(Transform coinsStartTrans, Transform rubyBalance)
    {
        GameObject gameObj = GameObject.Instantiate(CoinCollect);
        gameObj.GetComponent<ParticleTarget>().targetTransform = rubyBalance;
        gameObj.transform.position = coinsStartTrans.position;
        gameObj.SetActive(true);
        Sound.instance.Play(Sound.Others.CoinCollect, 1.0f);
        yield return new WaitForSeconds(3f);
    }
}
