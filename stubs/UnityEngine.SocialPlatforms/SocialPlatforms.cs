// Stand-in for Unity's UnityEngine.SocialPlatforms namespace, which the game imports without
// using any of its types; this placeholder only makes the namespace exist.
namespace UnityEngine.SocialPlatforms
{
    internal static class NamespacePlaceholder { }
}
