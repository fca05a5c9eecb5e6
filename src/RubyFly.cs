/*
 * Removes its object after a delay, first fading the sprite out over 0.1 s, so it disappears about
 * time + 0.1 s after DelayDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RubyFly : MonoBehaviour
{
    public SpriteRenderer _sprite;
    public void DelayDestroy(float time)
    {
        StartCoroutine(DelayDestroyCor(time));
    }
    IEnumerator DelayDestroyCor(float time)
    {
        yield return new WaitForSeconds(time);
        _sprite.DOFade(0, 0.1f).OnComplete(() =>
        {
            Destroy(gameObject);
        });

    }
}
