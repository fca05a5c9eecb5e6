/*
 * Holds the coin counter. In the Home scene it gets its own canvas on the HighestUI sorting layer
 * and a raycaster, so it draws above other UI and still receives clicks. HideSelfDelay later moves
 * it back into the base UI group.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CoinEntrance : MonoBehaviour
{
    public Transform coinImage;
    void Start()
    {
        if (AppFacade.Instance.GetSceneLoadManager().GetActiveSceneName() == "Home")
        {
            Canvas canvas =  gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerID = SortingLayer.NameToID("HighestUI");
            canvas.sortingOrder = 2;
            
            gameObject.AddComponent<GraphicRaycaster>();
        }
    }

    void Update()
    {

    }

    public void HideSelfDelay(float time)
    {
        StartCoroutine(HideSelfDelayCor(time));



    }
    /// <summary>
    /// After the delay it looks up a CoinEntrance again rather than using this instance, and it
    /// does nothing when there is no play session.
    /// </summary>
    IEnumerator HideSelfDelayCor(float time)
    {
        yield return new WaitForSeconds(time);

        CoinEntrance coinEntrance = GameObject.FindObjectOfType<CoinEntrance>();

        if (PlayMaster.instance != null)
        {
            PlayMaster.instance.JoinBaseUIGroup(coinEntrance.transform);
        }
    }
}
