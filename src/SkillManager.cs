/*
 * Wires the four hint buttons to the game and keeps their lock state in step with it. After Init,
 * every hint purchase event triggers a refresh that asks the game whether each hint is unlocked.
 */
using EventUtil;
using UnityEngine;

public class SkillManager : MonoBehaviour
{
    public NormalHint normalHint;
    public FingerHint fingerHint;
    public WordHint wordHint;
    public SuperHint superHint;

    public void Init(ClassicGame classicGame)
    {
        normalHint.Init(classicGame);
        fingerHint.Init(classicGame);
        wordHint.Init(classicGame);
        superHint.Init(classicGame);

        RefreshHintStatus();
        EventDispatcher.AddEventListener<int, int, int, int>(GlobalEvents.PurchaseHint, OnPurchaseHint);
    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener<int, int, int, int>(GlobalEvents.PurchaseHint, OnPurchaseHint);
    }

    // A bought hint unlocks its button (UserGuideData.PurchaseUnlockH1..4).
    void OnPurchaseHint(int normalHint, int fingerHint, int wordHint, int superHint)
    {
        // The purchased counts are ignored; all four lock states are read again from the game.
        RefreshHintStatus();
    }

    public void RefreshHintStatus()
    {
        normalHint.ChangeLockStatus(PlayMaster.instance.classicGame.Hint1UnLocked());
        fingerHint.ChangeLockStatus(PlayMaster.instance.classicGame.Hint2Unlocked());
        wordHint.ChangeLockStatus(PlayMaster.instance.classicGame.Hint3Unlocked());
        superHint.ChangeLockStatus(PlayMaster.instance.classicGame.Hint4Unlocked());
    }
}
