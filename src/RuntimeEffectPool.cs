/*
 * Pools of the level screen's short effects. Awake builds one pool per effect prefab; a pool
 * creates a copy under this object when it has none spare. Allocate hands out an inactive object,
 * which the caller places and activates; Recycle deactivates it and keeps it for the next use.
 */
using UnityEngine;

/// <summary>
/// Every pooled object is instantiated as a child of this component's transform, so destroying this
/// object also destroys every effect it created. Other scripts reach the pools through the static
/// instance, which only becomes usable once Awake has run.
/// </summary>
public class RuntimeEffectPool : MonoBehaviour
{
    /// <summary>
    /// Awake sets this, and OnDestroy clears it only if it still points at this component. It is
    /// null before the first Awake and after the owner is destroyed.
    /// </summary>
    public static RuntimeEffectPool instance;

    public GameObject CorrectEffectPrefab;
    public GameObject NewBonuswordEffectPrefab;
    public GameObject NewBonuswordHitEffectPrefab;
    public GameObject FingerHintIdlePrefab;
    public GameObject FingerHintClickPrefab;
    public GameObject NormalHintSelfPrefab;
    public GameObject NormalHintFlyPrefab;
    public GameObject NormalHintHitPrefab;
    public GameObject WordHintScanPrefab;
    /// <summary>
    /// This is typed as Animator, so its pool hands out the Animator component itself rather than
    /// its GameObject.
    /// </summary>
    public Animator SuperHintAnimationPrefab;

    public SimpleObjectPool<GameObject> CorrectEffectPool { get; private set; }
    public SimpleObjectPool<GameObject> NewBonuswordEffectPool { get; private set; }
    public SimpleObjectPool<GameObject> NewBonuswordHitEffectPool { get; private set; }
    public SimpleObjectPool<GameObject> FingerHintIdlePool { get; private set; }
    public SimpleObjectPool<GameObject> FingerHintClickPool { get; private set; }
    public SimpleObjectPool<GameObject> NormalHintSelfPool { get; private set; }
    public SimpleObjectPool<GameObject> NormalHintFlyPool { get; private set; }
    public SimpleObjectPool<GameObject> NormalHintHitPool { get; private set; }
    public SimpleObjectPool<GameObject> WordHintScanPool { get; private set; }
    public SimpleObjectPool<Animator> SuperHintAnimationPool { get; private set; }

    void Awake()
    {
        instance = this;

        CorrectEffectPool = CreatePool(CorrectEffectPrefab);
        NewBonuswordEffectPool = CreatePool(NewBonuswordEffectPrefab);
        NewBonuswordHitEffectPool = CreatePool(NewBonuswordHitEffectPrefab);
        FingerHintIdlePool = CreatePool(FingerHintIdlePrefab);
        FingerHintClickPool = CreatePool(FingerHintClickPrefab);
        NormalHintSelfPool = CreatePool(NormalHintSelfPrefab);
        NormalHintFlyPool = CreatePool(NormalHintFlyPrefab);
        NormalHintHitPool = CreatePool(NormalHintHitPrefab);
        WordHintScanPool = CreatePool(WordHintScanPrefab);
        // CreatePool only builds GameObject pools, so the Animator pool repeats the same steps
        // here. It switches the Animator's GameObject on and off rather than the component.
        SuperHintAnimationPool = new SimpleObjectPool<Animator>(() =>
        {
            Animator ani = Instantiate(SuperHintAnimationPrefab, transform);
            ani.gameObject.SetActive(false);
            return ani;
        }, ani => ani.gameObject.SetActive(false));
    }

    void OnDestroy()
    {
        // The guard stops an older, replaced pool that is destroyed late from clearing the
        // reference to the newer one.
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// The factory parents each new copy under this transform and switches it off, so a fresh copy
    /// starts inactive like a recycled one. The second delegate switches an object off when it is
    /// handed back.
    /// </summary>
    private SimpleObjectPool<GameObject> CreatePool(GameObject prefab)
    {
        return new SimpleObjectPool<GameObject>(() =>
        {
            GameObject go = Instantiate(prefab, transform);
            go.SetActive(false);
            return go;
        }, go => go.SetActive(false));
    }
}
