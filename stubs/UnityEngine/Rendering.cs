// Stand-in for Unity's rendering, audio and animation components: the fields and calls exist and
// keep their values; nothing is drawn or played. Animator records the triggers it is given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>())
                    if (c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// This stub returns the position unchanged, where Unity projects a screen point through
        /// the camera into world space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingLayerID;
        public int sortingOrder;
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public struct SortingLayer
    {
        static readonly List<string> s_Names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            // Any name not yet known is added here and gets the next index. In Unity, sorting
            // layers are defined in the project settings, and this call does not add them.
            if (!s_Names.Contains(name)) s_Names.Add(name);
            return s_Names.IndexOf(name);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public bool IsName(string name) { return m_Name == name; }
    }

    public class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order (nothing is animated).</summary>
        public readonly List<string> Triggers = new List<string>();
        static readonly Dictionary<int, string> s_Hashes = new Dictionary<int, string>();
        public float speed = 1f;

        public static int StringToHash(string name)
        {
            // The value is .NET's string hash, not Unity's, so it need not match the ids Unity
            // gives.
            int hash = name.GetHashCode();
            s_Hashes[hash] = name;
            return hash;
        }

        public void SetTrigger(string name) { Triggers.Add(name); }

        public void SetTrigger(int id)
        {
            string name;
            Triggers.Add(s_Hashes.TryGetValue(id, out name) ? name : id.ToString());
        }

        public void SetBool(string name, bool value) { }
        public void SetFloat(string name, float value) { }
        public void Play(string stateName) { Triggers.Add(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Triggers.Add(stateName); }

        /// <summary>No animation runs, so the state machine stays in its idle state.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = "Idle" }; }
    }

    public class Motion : Object { }

    public class AnimationClip : Motion
    {
        public float length = 0.5f;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() : this(new Keyframe[0]) { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public float Evaluate(float time)
        {
            // This stub interpolates in straight lines between keys, where Unity curves through
            // each key's tangents.
            if (keys == null || keys.Length == 0) return time;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1];
                    var b = keys[i];
                    var span = b.time - a.time;
                    return span <= 0 ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return keys[keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>Every clip played, in order (nothing is heard).</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public void Play()
        {
            // No clip ends here, so isPlaying stays true until Stop or Pause.
            isPlaying = true;
            Played.Add(clip);
        }

        public void PlayOneShot(AudioClip c) { Played.Add(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Played.Add(c); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
