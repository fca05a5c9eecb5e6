/// <summary>
/// Pairs an IronSourceData payload with an integer response code.
/// </summary>
public class IronSourceEntity
{
    public IronSourceData data;


    public int code;
}
