/// <summary>
/// Maps one level id to the name of its background effect.
/// </summary>
public class LocalBackgroundEffectData
{
    public string LevelId;

    public string EffectName;
}
