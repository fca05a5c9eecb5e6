/*
 * One entry of the online background list: the image shown from the 1-based absolute level
 * "level" on.
 */
public class OnlineBackgroundData
{
    public int level;

    public string url;
}
