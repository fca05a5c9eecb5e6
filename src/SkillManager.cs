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
    }

    public void RefreshHintStatus()
    {
        normalHint.ChangeLockStatus(PlayMaster.instance.classicGame.Hint1UnLocked());
        fingerHint.ChangeLockStatus(PlayMaster.instance.classicGame.Hint2Unlocked());
        wordHint.ChangeLockStatus(PlayMaster.instance.classicGame.Hint3Unlocked());
        superHint.ChangeLockStatus(PlayMaster.instance.classicGame.Hint4Unlocked());
    }
}
