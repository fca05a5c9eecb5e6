// Stand-in for DOTween's DG.Tweening.Plugins.Options namespace, which the game imports without
// using any of its types; this placeholder only makes the namespace exist.
namespace DG.Tweening.Plugins.Options
{
    internal static class NamespacePlaceholder { }
}
