// Stand-in for DOTween Pro's DOTweenPath component (a path tween set up in the inspector). The
// game only holds a reference to one; it keeps no path and plays nothing.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour { }
}
